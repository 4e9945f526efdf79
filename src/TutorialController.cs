using UnityEngine;
using Game;
using Data;

public class TutorialController : MonoBehaviour
{


	/// <summary>
	/// Values are sequential from NONE = 0, so inserting a step renumbers every later one.
	/// </summary>
	public enum Step : int
	{
		NONE,

		SelectFarm,     // 點選進入牧場
		SelectChildTag, // 點擊小馬頁籤
		SelectChild1,   // 點選第一隻小馬
		RenameChild1,   // 改名
		FinishFarm,     // 返回首頁

		BackToMainMenu, // 返回首頁
		StartTrain,		// 第一隻小馬1-1
		DragHorseToTrain,


		AfterTrain,		// 接續小馬1-1教學
		ClickHorseToFeed,//餵食 ClickHorseToFeed 的小馬
		ConfirmFeed,
		AfterFeed,
		Feeded,


		GoToRace,		// 出發出發
		BeforeRace,		// 接續出發教學
	}
	/// <summary>
	/// Each flow keeps its own current step; NONE means that flow is not running.
	/// </summary>
	public static Step farmStep = Step.NONE;
	public static Step trainStep = Step.NONE;
	public static Step raceStep = Step.NONE;

	public static void SetupTutorial()
	{
		
	}
}
