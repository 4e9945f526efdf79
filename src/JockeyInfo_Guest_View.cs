/*
 * Fills a popup with one guest jockey's details from the GuestJockeyData passed to Setup. It
 * scales the container in and out over a black fade on the popup layer, and a close button closes
 * it through ViewController.
 */
using Data;
using Game;
using UnityEngine;

public class JockeyInfo_Guest_View : View
{
    public GuestJockeyData data;

    public UIComponent container;
    public UIButton closeButton;
    public TextMesh jockeyName;
    public tk2dSprite image;
    public HorseTrackType trackType;
    public HorseRunType runType;
    public HorseDistanceType distanceType;
    public TextMesh skillLabel;
    public TextMesh costLabel;
    public Transform hexRoot;

    private JockeyHex hex;

    public override void Setup(object obj = null)
    {
        // obj must be GuestJockeyData. Its track, run and distance numbers are cast straight to
        // the enum types.
        this.data = (GuestJockeyData)obj;

        closeButton.Setup(() => ViewController.ClosePopupView(viewIdentifier), string.Empty);

        TextControl.SetText(jockeyName, data.name);
        image.SetSprite(ZALLALOR_Common.GetJockeySpriteName(data));
        trackType.Setup((TrackType)data.track);
        runType.Setup((RunType)data.run);
        distanceType.Setup((DistanceType)data.distance);
        // Each Setup call creates a new JockeyHex under hexRoot.
        hex = ZALLALOR_ResourcesController.Create<JockeyHex>(PrefabID.JockeyHex, hexRoot);
        hex.Setup(data);
        TextControl.SetText(skillLabel, data.skill);
        // Concatenating with an empty string turns the numeric cost into text.
        TextControl.SetText(costLabel, string.Empty + data.cost);
    }

    public override void Show(System.Action onComplete)
    {
        // The fade starts at 0.5, and Dismiss fades it out as the container scales away.
        GameBase.FadeInBlackAtPopupLayer(0.5f);
        container.ScaleIn(onComplete);
    }

    public override void Dismiss(System.Action onComplete = null, ViewIdentifier nextViewID = ViewIdentifier.NULL)
    {
        GameBase.FadeOutBlack();
        container.ScaleOut(onComplete);
    }
}
