/*
 * Shows what the player gained from a team event. The content has the EP gained, then a numbered
 * list of the player's team members with positive EP, taken from the MVP lists. It also shows team
 * and personal scores, and any tap closes the dialog.
 */
using UnityEngine;
using Data;

public class TeamEventDialog_Get : EventDialogBase {
	public TextMesh subTitleLabel;
	public TextMesh teamScoreLabel;
	public TextMesh myScoreLabel;
	public TeamEventGroup myGroup;
	public UIScrollText scrollText;

	public Button wholeScreenButton;

	public class Param {
		public RaceEventType eventType;
		public RaceEventTeam_Base data;
	}

	Param param;
	RaceEventTeam_Base data;

	RaceEventTeam_2p data2p {
		get { return (RaceEventTeam_2p)this.data; }
	}

	RaceEventTeam_4p data4p {
		get { return (RaceEventTeam_4p)this.data; }
	}

	/// <summary>
	/// obj must be a TeamEventDialog_Get.Param. Each call adds two more handlers to
	/// wholeScreenButton.
	/// </summary>
	public override void Setup(object obj, System.Action in_onComplete) {
		base.Setup(obj, in_onComplete);

		param = (Param)obj;
		data = param.data;

		wholeScreenButton.OnTap += ControllerClose;
		wholeScreenButton.OnTap += ()=>{
			AudioController.PlaySFX(SFX_ID.UI_Click);
		};

		TextControl.SetText(subTitleLabel, data.eventTitle);

		string content = Translate.T("dialog.event.team.PointEarn", "@num", data.epGain);
		content = content + "\n\n" + Translate.T("dialog.event.team.TopScore") + ":\n";


		// Both branches read teamMVPDict for data.myTeam and differ only in the cast. Entries with
		// zero or negative EP are skipped without taking a number, so EPs of 120, 0 and 80 are
		// listed as 1 and 2.
		if (param.eventType == RaceEventType.Team_2P) {
			int mvpNum = 0;
			for (int i = 0; i < data2p.teamMVPDict[data.myTeam].Count; i++) {
				var mvpData = data2p.teamMVPDict[data.myTeam][i];
				if (mvpData.ep > 0) {
					mvpNum++;
					content = content + Translate.T("dialog.event.team.mvpEntry", "@num1", mvpNum, "@name", mvpData.ownerName, "@num2", mvpData.ep) + "\n";
				}
			}
			// Each entry ends with "\n", and this drops the last character. When no entry
			// qualifies, it removes the newline after the heading's colon instead.
			content = content.Remove(content.Length - 1);
			scrollText.Setup(content, -1f);
		}
		else if (param.eventType == RaceEventType.Team_4P) {
			int mvpNum = 0;
			for (int i = 0; i < data4p.teamMVPDict[data.myTeam].Count; i++) {
				var mvpData = data4p.teamMVPDict[data.myTeam][i];
				if (mvpData.ep > 0) {
					mvpNum++;
					content = content + Translate.T("dialog.event.team.mvpEntry", "@num1", mvpNum, "@name", mvpData.ownerName, "@num2", mvpData.ep) + "\n";
				}
			}
			content = content.Remove(content.Length - 1);
			scrollText.Setup(content, -1f);
		}

		myGroup.Setup(data.myTeam, data.myTeamName);

		TextControl.SetText(teamScoreLabel, "" + data.myTeamEP);
		TextControl.SetText(myScoreLabel, "" + data.myEP);

	}


}
