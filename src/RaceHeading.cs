/*
 * Two race displays. RaceHeading fills a summary header from race data, with the weather taken
 * from runtime data. RaceOption builds a list entry whose height grows with optional remark and
 * event panels. Setup must run before SetupRectT, because SetupRectT reads the event flag that
 * Setup computes.
 */
using UnityEngine;
using System;

public class RaceHeading : UIComponent
{
	public Data.RaceData raceData;
	public TextMesh raceName;
	public RacePlace racePlace;
	public RaceTrackObject raceTrack;
	public TextMesh raceDistance;
	public RaceRank raceIcon;
	public RaceWeather raceWeather;

	public void Setup(Data.RaceData data)
	{
		raceData = data;
		TextControl.SetText(raceName, raceData.name);
		// The numeric type, course and track fields are cast to their enums before each sub-widget
		// is set up.
		raceIcon.Setup((RaceType)data.type);
		racePlace.Setup((RaceCourse)raceData.raceCourse);
		raceTrack.Setup((RaceTrack)raceData.track);
		TextControl.SetText(raceDistance, raceData.distance+Translate.T("keyword.meter"));
		// The weather comes from the game's runtime state, not from the race data.
		raceWeather.Setup(Game.RuntimeData.weather);
	}
}

public class RaceOption : UIComponent
{
	/// <summary>
	/// Base row height; a remark adds 50 and an event adds 90.
	/// </summary>
	public const float PanelH = 100f;
	private const float RestrictPanelH = 50;
	private const float EventPanelH = 90;

	public Data.RaceData data;
	public TextMesh raceNameLabel;
	public tk2dSlicedSprite background;
	public RaceIcon icon;
	public TitleIcon titleIcon;

	public TextMesh rewardLabel;
	public TextMesh rewardNumLabel;

	public Button baseButton;
	public UIButton selectButton;

	public TextMesh apLabel;
	public RacePlace place;
	public RaceTrackObject track;
	public TextMesh distanceLabel;

	public RectTransform backgroundT;
	public RectTransform contentT;
	public Transform remarkPanelT;
	public TextMesh remarkLabel;
	private bool isRemarkEnable;

	public Transform eventPanelT;
	public TextMesh eventLabel;
	private bool isEventEnable;

	public bool omitRemark;
	public bool omitEvent;

	string grassSpriteName = "BG_RaceGrass";
	string dirtSpriteName = "BG_RaceDirt";

	public void Setup(Data.RaceData raceData, Action baseButtonAction, Action selectButtonAction = null)
	{
		data = raceData;
		TextControl.SetText(raceNameLabel, data.name);
		
		// The handler is added with +=, so calling Setup again adds another handler rather than
		// replacing the first.
		baseButton.OnTap += baseButtonAction;
		selectButton.Setup(selectButtonAction, Translate.T("keyword.select"));

		// The AP cost is shown negated, so a cost of 10 appears as "-10".
		TextControl.SetText(apLabel, ""+-1*data.costAP);

		icon.Setup(data);

        switch ((RaceType)data.type)
        {
            case RaceType.G1:
            case RaceType.G2:
            case RaceType.G3:
            case RaceType.New:
            case RaceType.Open:
                titleIcon.Setup((RaceType)data.type);
                // Ranked and listed race types show a title icon, and the name moves 80 units
                // right to make room for it.
                raceNameLabel.transform.SetLocalX(80);
                break;

            default:
                titleIcon.gameObject.SetActive(false);
                raceNameLabel.transform.SetLocalX(0);
                break;
        }

        

		// A track value of 1 gets the grass background; any other value gets dirt.
		if(raceData.track == 1)
		{
			background.SetSprite(grassSpriteName);
		}
		else
		{
			background.SetSprite(dirtSpriteName);
		}

		place.Setup((RaceCourse)data.raceCourse);
		track.Setup((RaceTrack)data.track);
		TextControl.SetText(distanceLabel, data.distance+Translate.T("keyword.meter"));
		// The first-place reward is shown with the translated ten-thousand unit appended.
		TextControl.SetText(rewardNumLabel, data.cashFirst+Translate.T("keyword.tenThousand"));

		// The remark panel needs more than one character and must not be suppressed by omitRemark.
		isRemarkEnable = !string.IsNullOrEmpty(data.remark) && data.remark.Length > 1 && !omitRemark;
		isEventEnable = data.isEvent && !omitEvent;

		if(isRemarkEnable)
		{
			remarkPanelT.gameObject.SetActive(true);
			// With a remark the row is 100 + 50 = 150 tall.
			height = PanelH + RestrictPanelH;
			rectT.sizeDelta = new Vector2(rectT.sizeDelta.x, PanelH + RestrictPanelH);
			backgroundT.sizeDelta = new Vector2(rectT.sizeDelta.x, PanelH + RestrictPanelH);
			TextControl.SetText(remarkLabel, data.remark);
		}
		else
		{
			remarkPanelT.gameObject.SetActive(false);
			height = PanelH;
			rectT.sizeDelta = new Vector2(rectT.sizeDelta.x, PanelH);
			backgroundT.sizeDelta = new Vector2(rectT.sizeDelta.x, PanelH);
		}

		if(isEventEnable)
		{
			eventPanelT.gameObject.SetActive(true);
			height += EventPanelH;
			// The row grows to include the event panel, for example 100 + 50 + 90 = 240, while the
			// background keeps its earlier height of 150 or 100.
			rectT.sizeDelta = new Vector2(rectT.sizeDelta.x, PanelH + (isRemarkEnable?RestrictPanelH:0) + EventPanelH);
			TextControl.SetText(eventLabel, data.eventContent);
		}
		else
		{
			eventPanelT.gameObject.SetActive(false);
		}
	}

	public void ShowSelectButton()
	{
		selectButton.gameObject.SetActive(true);
	}

	public void HideSelectButton()
	{
		selectButton.gameObject.SetActive(false);
	}

	public void SetupRectT()
	{
		// Zeroing the horizontal offsets stretches the row to its parent's full width.
		rectT.offsetMin = new Vector2(0, rectT.offsetMin.y);
		rectT.offsetMax = new Vector2(0, rectT.offsetMax.y);

		backgroundT.offsetMin = new Vector2(0, backgroundT.offsetMin.y);
		backgroundT.offsetMax = new Vector2(0, backgroundT.offsetMax.y);


		// With an event, the content and background are pushed down 90 units from the top, leaving
		// the event panel above them.
		contentT.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, isEventEnable?EventPanelH:0, PanelH);
		
		backgroundT.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, isEventEnable?EventPanelH:0, backgroundT.rect.size.y);
	}

	
}
