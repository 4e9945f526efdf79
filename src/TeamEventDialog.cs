/*
 * Shows team event results. It builds one row per target, stacks the rows upward from rowStartY,
 * and sizes the panel to the row count. Two-player events get race, jockey, MVP and points rows
 * plus an optional winner stamp. Four-player events get per-target EP rows plus an MVP row, with
 * win marks added after the pop-in. Tapping anywhere closes the dialog.
 */
using UnityEngine;
using System.Collections.Generic;
using Data;

public class TeamEventDialog : EventDialogBase {
	/// <summary>
	/// The panel height for n rows is MaxHeight - (7 - n) * Gap, so 7 rows use the full 680 and
	/// each missing row takes away 55.
	/// </summary>
	const float Width = 890f;
	const float MaxHeight = 680f;
	const float Gap = 55f;
	const float rowStartY = 30f;

	public TextMesh subTitleLabel;
	public TextMesh teamScoreLabel;
	public TextMesh myScoreLabel;

	public Transform rowRoot;
	public TeamEventHeader header;
	public TeamEventGroup myGroup;

	public Button wholeScreenButton;
	
	List<TeamEventRow> rowList = new List<TeamEventRow>();

	public Transform team1_2p_WinT;
	public Transform team2_2p_WinT;

	public UIComponent completeSprite;

	public class Parameter {
		public bool showComplete;
		public RaceEventType eventType;
		public RaceEventTeam_Base data;
	}
	Parameter param;
	RaceEventTeam_Base data;

	/// <summary>
	/// These casts assume `data` has the runtime type that matches param.eventType; otherwise they
	/// throw.
	/// </summary>
	RaceEventTeam_2p data2p {
		get { return (RaceEventTeam_2p)this.data; }
	}

	RaceEventTeam_4p data4p {
		get { return (RaceEventTeam_4p)this.data; }
	}

	public override void Setup(object obj, System.Action in_onComplete) {
		base.Setup(obj, in_onComplete);

		wholeScreenButton.OnTap += ControllerClose;
		wholeScreenButton.OnTap += ()=>{
			AudioController.PlaySFX(SFX_ID.UI_Click);
		};

		param = (Parameter)obj;
		data = param.data;

		TextControl.SetText(subTitleLabel, data.eventTitle);

		header.Setup(data.teamName);

		// One row per race comes first, then the jockey, MVP and team EP rows. winTeam and
		// targetName are indexed by the running row count, so both need at least the race count
		// plus 3 entries.
		if (param.eventType == RaceEventType.Team_2P) {
			var race1List = data2p.teamRaceDict[1];
			var race2List = data2p.teamRaceDict[2];

			for (int i = 0; i < race1List.Count; i++) {
				var row = ZALLALOR_ResourcesController.Create<TeamEventRow>(PrefabID.TeamEventRow_2p, rowRoot);
				row.Setup(data2p.winTeam[i], data.targetName[i], race1List[i].ToString(), race2List[i].ToString());
				rowList.Add(row);
			}

			{
				var row = ZALLALOR_ResourcesController.Create<TeamEventRow>(PrefabID.TeamEventRow_2p, rowRoot);
				row.Setup(data2p.winTeam[rowList.Count], data.targetName[rowList.Count], data2p.teamJockeyDict[1].ToString(), data2p.teamJockeyDict[2].ToString());
				rowList.Add(row);
			}

			{
				var row = ZALLALOR_ResourcesController.Create<TeamEventRow>(PrefabID.TeamEventRow_2p, rowRoot);
				row.Setup(data2p.winTeam[rowList.Count], data.targetName[rowList.Count], data2p.teamMVPDict[1][0].ToString(), data2p.teamMVPDict[2][0].ToString());
				rowList.Add(row);
			}

			{
				var row = ZALLALOR_ResourcesController.Create<TeamEventRow>(PrefabID.TeamEventRow_2p, rowRoot);
				row.Setup(data2p.winTeam[rowList.Count], data.targetName[rowList.Count], data2p.teamEP[0] + Translate.T("keyword.teamPointLetter"), data2p.teamEP[1] + Translate.T("keyword.teamPointLetter"));
				rowList.Add(row);
			}

			// Row i gets Y = 30 + 55 * (Count - 1 - i), so the first row is highest. With 4 rows,
			// Y runs 195, 140, 85, 30.
			for (int i = 0; i < rowList.Count; i++) {
				rowList[i].transform.SetLocalY(rowStartY + Gap * (rowList.Count - 1 - i));
			}

			if (param.showComplete) {
				// The full-screen button stays off until the stamp plays, so a tap cannot close
				// the dialog mid-animation. It is re-enabled through
				// Game.GameBase.StartCoroutineAction with 2f.
				wholeScreenButton.enabled = false;
				onAfterShow = () => {
					AudioController.PlaySFX(SFX_ID.UI_PerfectTraining);

					int totalWinTeam = 0;

					int team1WinCount = 0;
					int team2WinCount = 0;
					for (int i = 0; i < data2p.winTeam.Length; i++) {
						if (data2p.winTeam[i] == 1) {
							team1WinCount++;
						}
						else {
							team2WinCount++;
						}
					}
					// The team that won more entries of winTeam gets the stamp. Any entry other
					// than 1 counts for team 2, and a tie also goes to team 2.
					totalWinTeam = team1WinCount > team2WinCount ? 1 : 2;

					if (totalWinTeam == 1) {
						completeSprite = ZALLALOR_ResourcesController.Create<UIComponent>(PrefabID.TeamEventWin, team1_2p_WinT);
					}
					else {
						completeSprite = ZALLALOR_ResourcesController.Create<UIComponent>(PrefabID.TeamEventWin, team2_2p_WinT);
					}

					if (completeSprite != null) {
						completeSprite.transform.SetLocalZ(-60f);
						completeSprite.transform.SetLocalEulerAngleZ(15f);
						completeSprite.ScaleFromTo(3f, 1f, null);
					}

					Game.GameBase.StartCoroutineAction(()=>{
						wholeScreenButton.enabled = true;
					}, 2f);
				};
			}
		}
		else if (param.eventType == RaceEventType.Team_4P) {
			// Indices 0 to 5 use row1 to row6, each with four team EP values. The row's first
			// argument is Common.FindMaxIndex of those values plus one, which turns the zero-based
			// index into numbering from 1. Any later index becomes the MVP row, showing the first
			// MVP of teams 1 to 4.
			for (int i = 0; i < data.targetName.Length; i++) {
				int[] rowEP = new int[0];
				string rate = string.Empty;
				switch (i) {
				case 0:
					rowEP = data4p.row1;
					rate = Translate.T("keyword.timesLetter");
					break;
				case 1:
					rowEP = data4p.row2;
					rate = Translate.T("keyword.timesLetter");
					break;
				case 2:
					rowEP = data4p.row3;
					rate = Translate.T("keyword.timesLetter");
					break;
				case 3:
					rowEP = data4p.row4;
					rate = Translate.T("keyword.timesLetter");
					break;
				case 4:
					rowEP = data4p.row5;
					rate = Translate.T("keyword.timesLetter");
					break;
				case 5:
					rowEP = data4p.row6;
					rate = Translate.T("keyword.timesLetter");
					break;
					
				}

				var row = ZALLALOR_ResourcesController.Create<TeamEventRow>(PrefabID.TeamEventRow_4p, rowRoot);
				if (i < 6) {
					int maxIndex = Common.FindMaxIndex(rowEP);
					row.Setup(maxIndex + 1, data.targetName[i], rowEP[0], rowEP[1], rowEP[2], rowEP[3], rate);
				}
				else {
					row.Setup(0, data.targetName[i], data4p.teamMVPDict[1][0].ToString(), data4p.teamMVPDict[2][0].ToString(), data4p.teamMVPDict[3][0].ToString(), data4p.teamMVPDict[4][0].ToString());

				}
				rowList.Add(row);
			}

			for (int i = 0; i < rowList.Count; i++) {
				rowList[i].transform.SetLocalY(rowStartY + Gap * (rowList.Count - 1 - i));
			}

			// After the pop-in, rows with a positive winTeam entry are marked with that team.
			// rowList must have at least winTeam.Length rows.
			onAfterShow += ()=>{
				for (int i = 0; i < data4p.winTeam.Length; i++) {
					if (data4p.winTeam[i] > 0) {
						rowList[i].SetWin(data4p.winTeam[i]);
					}
				}
			};
		}

		myGroup.Setup(data.myTeam, data.myTeamName);

		TextControl.SetText(teamScoreLabel, "" + data.myTeamEP);
		TextControl.SetText(myScoreLabel, "" + data.myEP);

		int num = data.targetName.Length;
		// For example, 5 targets give a height of 680 - 2 * 55 = 570.
		root.sizeDelta = new Vector2(Width, MaxHeight - (7-num) * Gap);
	}


}
