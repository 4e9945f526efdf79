/*
 * Sets the icon for the racecourse of a race.
 */
using UnityEngine;

public class RacePlace : UIComponent
{
	public const string HK = "Icon_RaceDetails_HK";
	public const string EN = "Icon_RaceDetails_England";
	public const string JP = "Icon_RaceDetails_Japan";
	public const string ZALLALOR = "Icon_RaceDetails_ZALLALOR";
	public tk2dSprite sprite;

	public void Setup(RaceCourse raceCourse)
	{
		// The OG course uses the ZALLALOR icon; any unlisted course keeps the previous sprite.
		switch(raceCourse)
		{
		case RaceCourse.HK:
			sprite.SetSprite(HK);
			break;
		case RaceCourse.EN:
			sprite.SetSprite(EN);
			break;
		case RaceCourse.JP:
			sprite.SetSprite(JP);
			break;
		case RaceCourse.OG:
			sprite.SetSprite(ZALLALOR);
			break;
		}
	}

	/// <summary>
	/// Unity calls Reset when the component is added or reset in the editor; it fills in the sprite
	/// from the same GameObject only if none is assigned.
	/// </summary>
	public void Reset()
	{
		if(sprite == null)
		{
			sprite = GetComponent<tk2dSprite>();
		}
	}
}
