/*
 * Shows a race's difficulty as a rank sprite under a translated "difficulty" heading; a difficulty
 * value that matches none of the cases leaves the sprite unchanged.
 */
using UnityEngine;

public class RaceIcon : MonoBehaviour
{
	public tk2dSprite sprite;
	public TextMesh headingLabel;
	public TextMesh difficultyLabel;

	private string C_Sprite = "Icon_RankWithoutBG_C";
	private string B_Sprite = "Icon_RankWithoutBG_B";
	private string A_Sprite = "Icon_RankWithoutBG_A";
	private string S_Sprite = "Icon_RankWithoutBG_S";
	private string SS_Sprite = "Icon_RankWithoutBG_SS";
	private string SSS_Sprite = "Icon_RankWithoutBG_SSS";

	public void Setup(Data.RaceData raceData)
	{
		TextControl.SetText(headingLabel, Translate.T("keyword.difficulty"));

		// The numeric difficulty is cast to the enum, and each rank from C to SSS has its own
		// sprite.
		switch((RaceDifficulty)raceData.difficulty)
		{
		case RaceDifficulty.C:
			sprite.SetSprite(C_Sprite);
			break;
		case RaceDifficulty.B:
			sprite.SetSprite(B_Sprite);
			break;
		case RaceDifficulty.A:
			sprite.SetSprite(A_Sprite);
			break;
		case RaceDifficulty.S:
			sprite.SetSprite(S_Sprite);
			break;
		case RaceDifficulty.SS:
			sprite.SetSprite(SS_Sprite);
			break;
		case RaceDifficulty.SSS:
			sprite.SetSprite(SSS_Sprite);
			break;
		}
	}
}
