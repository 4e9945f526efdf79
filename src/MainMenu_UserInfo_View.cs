/*
 * Shows the player's header panel on the main menu: the name or ID, the icon, the experience bar,
 * cash, gold, token, and AP with its recharge countdown. Setup reads the runtime user, fills the
 * widgets once and subscribes UpdateUser to UserControl.UserUpdate, so later changes arrive
 * through that one method. UpdateUser compares each value with a cached copy and redraws or tweens
 * only what changed. While AP is below the maximum, Update calls UpdateTime about once a second.
 * UpdateTime counts down to the next recharge and grants one AP locally when the countdown reaches
 * zero.
 */
using System;
using UnityEngine;

public class MainMenu_UserInfo_View : View
{
	public TextMesh nameLabel;

	public UIButton nameButton;

	public TextMesh cashLabel;

	public UIButton cashButton;

	public TextMesh goldLabel;

	public UIButton goldButton;

	public TextMesh tokenLabel;

	public UIButton tokenButton;

	public UIProgressBar expBar;

	private string shownUserName = string.Empty;

	/// <summary>
	/// These cached values start at -1, so the first UpdateUser call sees a difference and draws
	/// cash, gold, token, exp and AP.
	/// </summary>
	private int cash = -1;

	private int gold = -1;

	private int token = -1;

	private int exp = -1;

	private int ap = -1;

	private int apEx;

	/// <summary>
	/// CalAPTime sets both recharge fields: the seconds left until the next AP point, and the
	/// absolute timestamp when it arrives. UpdateTime recomputes the seconds left from that
	/// timestamp.
	/// </summary>
	private int remainTimeS;

	private int rechargeTimeS;

	public TextMesh timeLabel;

	public TextMesh extraLabel;

	public UIProgressBar apBar;

	private const float updateCDTime = 1f;

	/// <summary>
	/// This holds the seconds until the next UpdateTime call. It starts at zero, so the first
	/// Update ticks at once.
	/// </summary>
	private float rechargeCD;

	/// <summary>
	/// This is true only while AP is below Game.Config.maxAP, and it gates the countdown in Update.
	/// </summary>
	private bool shouldUpdateAP;

	private const float expBarMinLen = 20f;

	private const float expBarMaxLen = 166f;

	private const float staminaBarMinLen = 20f;

	private const float staminaBarMaxLen = 128f;

	public UserIcon userIcon;

	public tk2dSprite metal;

	private Data.User user;

	/// <summary>
	/// It starts at -1, so the first UpdateUser sets up the icon unless the user's icon ID is also
	/// -1.
	/// </summary>
	private float iconID = -1f;

	private bool isShowName = true;

	/// <summary>
	/// Reads Game.RuntimeData.user; the AP branch and the metal are skipped when it is null.
	/// </summary>
	public override void Setup(object obj = null)
	{
		this.user = Game.RuntimeData.user;
		if (this.user != null)
		{
			this.apBar.SetProgress_WithLabel(this.user.AP, Game.Config.maxAP, DirectionAxis.Horizontal);
			this.ap = this.user.AP;
			this.apEx = this.user.APEx;
			TextControl.SetText(this.extraLabel, "+" + this.apEx);
			// The countdown starts only when AP is below the maximum. At the maximum,
			// SetupTextFade decides which label shows.
			if (this.user.AP < Game.Config.maxAP)
			{
				this.shouldUpdateAP = true;
				this.CalAPTime();
			}
			this.UpdateTime();
			this.UpdateUser(this.user);
			this.SetupTextFade();
		}
		// A zero cooldown lets the name/ID toggle respond to every tap.
		this.nameButton.button.cd_time = 0f;
		this.nameButton.Setup(delegate
		{
			this.ChangeNameDisplay(!this.isShowName);
		}, string.Empty);
		this.goldButton.Setup(delegate
		{
			ViewController.Show(ViewIdentifier.Shop_View, null);
		}, string.Empty);
		this.tokenButton.Setup(delegate
		{
			ViewController.Show(ViewIdentifier.Shop_View, null);
		}, string.Empty);
		this.userIcon.button.OnTap += delegate
		{
			AudioController.PlaySFX(SFX_ID.UI_Click, null);
			ViewController.ShowPopupView(ViewIdentifier.UserInfo_View, null);
		};
		// The metal shows only for users with a nonzero lastSeason.
		this.metal.gameObject.SetActive(this.user != null && this.user.lastSeason != 0);
		// From here on, UserControl.UserUpdate drives every refresh through UpdateUser.
		UserControl.UserUpdate += this.UpdateUser;
	}

	public void ChangeNameDisplay(bool toShowName)
	{
		this.isShowName = toShowName;
		if (this.isShowName)
		{
			TextControl.SetText(this.nameLabel, this.user.name);
		}
		else
		{
			TextControl.SetText(this.nameLabel, "ID: " + this.user.userID);
		}
	}

	private float CalAPTime()
	{
		// The time left is the cycle length minus the seconds elapsed since APTime modulo
		// APRecoverTime. With APRecoverTime 300 and 650 s elapsed, 650 % 300 = 50, so 250 s remain
		// and rechargeTimeS becomes now + 250.
		this.remainTimeS = Game.Config.APRecoverTime - ((int)Common.timestamp - this.user.APTime) % Game.Config.APRecoverTime;
		if (this.remainTimeS > 0)
		{
			this.rechargeTimeS = (int)Common.timestamp + this.remainTimeS;
		}
		else
		{
			this.rechargeTimeS = (int)Common.timestamp;
		}
		return (float)this.remainTimeS;
	}

	public void UpdateTime()
	{
		// At full AP the countdown stops. Update won't call this again until Setup or UpdateUser
		// sets shouldUpdateAP.
		if (Game.RuntimeData.user.AP >= Game.Config.maxAP)
		{
			this.shouldUpdateAP = false;
			return;
		}
		this.remainTimeS = this.rechargeTimeS - (int)Common.timestamp;
		this.timeLabel.gameObject.SetActive(true);
		TextControl.SetText(this.timeLabel, Common.TimeText(this.remainTimeS));
		// Once the deadline passes, AP on the runtime user goes up by one. UpdateUser then sees
		// the changed AP and, if AP is still below the maximum, CalAPTime schedules the next
		// deadline.
		if (this.remainTimeS <= 0)
		{
			Game.RuntimeData.user.AP++;
			this.UpdateUser(Game.RuntimeData.user);
			this.SetupTextFade();
		}
	}

	public void UpdateUser(Data.User user)
	{
		// Each block compares against its cache. Repeated calls with unchanged data refresh only
		// the extra-AP label and the fade.
		if (this.shownUserName != user.name)
		{
			TextControl.SetText(this.nameLabel, user.name);
			this.shownUserName = user.name;
		}
		if (this.iconID != user.iconID)
		{
			this.userIcon.Setup(user, true);
			this.iconID = user.iconID;
		}
		if (this.ap != user.AP)
		{
			if (user.AP < Game.Config.maxAP)
			{
				this.shouldUpdateAP = true;
				this.CalAPTime();
				this.SetupTextFade();
			}
			else
			{
				this.shouldUpdateAP = false;
				this.SetupTextFade();
			}
			// This is the bar fraction; for example, 30 AP of 50 gives 0.6. The bar's integer
			// range is set from the previous AP before this.ap is overwritten below.
			float pct = (float)user.AP / (float)Game.Config.maxAP;
			this.apBar.SetIntMin_Max(this.ap, Game.Config.maxAP);
			this.apBar.ChangeValue(pct, UIProgressBar.DescType.NONE, delegate
			{
				// After the bar has moved, the label counts through whole numbers toward the new
				// AP over 0.5 s.
				iTween.Stop(this.apBar.label.gameObject);
				iTween.ValueTo(this.apBar.label.gameObject, iTween.Hash(new object[]
				{
					"time",
					0.5f,
					"from",
					this.ap,
					"to",
					user.AP,
					"onupdate",
					delegate(object f)
					{
						int num = Mathf.FloorToInt((float)f);
						TextControl.SetText(this.apBar.label, num + "/" + Game.Config.maxAP);
						this.SetupTextFade();
					}
				}));
			});
			this.ap = user.AP;
		}
		TextControl.SetText(this.extraLabel, "+" + user.APEx);
		this.SetupTextFade();
		this.apEx = user.APEx;
		if (this.exp != user.exp)
		{
			float progress = 0f;
			int ownerLV = GameLogic.GetOwnerLV(user.exp, out progress);
			// GetOwnerLV returns the fraction toward the next level, which is floored to a
			// percent: 0.437 shows as 43%. The icon is set up again after any exp change.
			this.expBar.SetProgress(progress, Mathf.FloorToInt(progress * 100f) + "%", DirectionAxis.Horizontal);
			this.exp = user.exp;
			this.userIcon.Setup(user, true);
		}
		if (this.cash != user.cash)
		{
			// Stopping the running tween first lets a new change restart the count, going from the
			// cached old value to the new one over 0.5 s.
			iTween.Stop(this.cashLabel.gameObject);
			iTween.ValueTo(this.cashLabel.gameObject, iTween.Hash(new object[]
			{
				"time",
				0.5f,
				"from",
				this.cash,
				"to",
				user.cash,
				"onupdate",
				delegate(object f)
				{
					int num = Mathf.FloorToInt((float)f);
					// Cash is shown with the translated keyword.tenThousand text appended.
					TextControl.SetText(this.cashLabel, num + Translate.T("keyword.tenThousand"));
				}
			}));
			this.cash = user.cash;
		}
		if (this.gold != user.gold)
		{
			iTween.Stop(this.goldLabel.gameObject);
			iTween.ValueTo(this.goldLabel.gameObject, iTween.Hash(new object[]
			{
				"time",
				0.5f,
				"from",
				this.gold,
				"to",
				user.gold,
				"onupdate",
				delegate(object f)
				{
					int num = Mathf.FloorToInt((float)f);
					TextControl.SetText(this.goldLabel, string.Empty + num);
				}
			}));
			this.gold = user.gold;
		}
		if (this.token != user.token)
		{
			iTween.Stop(this.tokenLabel.gameObject);
			iTween.ValueTo(this.tokenLabel.gameObject, iTween.Hash(new object[]
			{
				"time",
				0.5f,
				"from",
				this.token,
				"to",
				user.token,
				"onupdate",
				delegate(object f)
				{
					int num = Mathf.FloorToInt((float)f);
					TextControl.SetText(this.tokenLabel, string.Empty + num);
				}
			}));
			this.token = user.token;
		}
	}

	public void SetupTextFade()
	{
		// The labels crossfade only when there is extra AP and AP is not full. Otherwise one of
		// the two labels is shown steadily.
		if (this.user.APEx > 0 && this.user.AP != Game.Config.maxAP)
		{
			this.SetupTextFade(this.timeLabel, this.extraLabel);
		}
		else
		{
			this.DisableTextFade();
		}
	}

	public void DisableTextFade()
	{
		iTween.Stop(this.timeLabel.gameObject);
		iTween.Stop(this.extraLabel.gameObject);
		// With extra AP, the extra label stays visible and the timer is hidden. Without extra AP,
		// the timer shows instead.
		if (this.user.APEx > 0)
		{
			TextControl.SetAlpha(this.timeLabel, 0f);
			TextControl.SetAlpha(this.extraLabel, 1f);
		}
		else
		{
			TextControl.SetAlpha(this.timeLabel, 1f);
			TextControl.SetAlpha(this.extraLabel, 0f);
		}
	}

	public void SetupTextFade(TextMesh a, TextMesh b)
	{
		// Stopping both tweens first ends any crossfade loop still running. Then a fades out while
		// b fades in.
		iTween.Stop(a.gameObject);
		iTween.Stop(b.gameObject);
		this.FadeTextMesh(a.gameObject, a, 1f, 0f);
		this.FadeTextMesh(b.gameObject, b, 0f, 1f);
	}

	public void FadeTextMesh(GameObject go, TextMesh a, float from, float to)
	{
		TextControl.SetAlpha(a, from);
		// On completion it calls itself with from and to swapped. The label therefore pulses
		// between the two alphas until iTween.Stop is called on its object.
		Common.iTweenChange(go, 1f, 2.5f, from, to, iTween.LoopType.none, delegate(float f)
		{
			TextControl.SetAlpha(a, f);
		}, delegate
		{
			this.FadeTextMesh(go, a, to, from);
		});
	}

	public void Update()
	{
		if (this.shouldUpdateAP)
		{
			// Frame time is counted down so that UpdateTime runs about once per second.
			this.rechargeCD -= Time.deltaTime;
			if (this.rechargeCD <= 0f)
			{
				this.UpdateTime();
				this.rechargeCD = 1f;
			}
		}
		// The A and O keys add or remove one AP on the runtime user and push the change through
		// UpdateUser.
		if (Input.GetKeyDown(KeyCode.A))
		{
			Game.RuntimeData.user.AP++;
			this.UpdateUser(Game.RuntimeData.user);
		}
		else if (Input.GetKeyDown(KeyCode.O))
		{
			Game.RuntimeData.user.AP--;
			this.UpdateUser(Game.RuntimeData.user);
		}
	}

	public override void Show(Action onComplete)
	{
		base.WalkInFromTop_Half(onComplete);
	}

	public override void Dismiss(Action onComplete = null, ViewIdentifier nextViewID = ViewIdentifier.NULL)
	{
		base.WalkOut(onComplete);
	}
}
