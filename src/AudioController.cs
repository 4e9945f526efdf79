/*
 * Plays sound effects and background music through one scene instance, loading clips from the
 * Resources paths in AudioMapping by id and keeping a small cache of loaded clips for each kind.
 * Every static entry point goes through the instance that Awake stores, so none of them may run
 * before Awake. Effects share one source and use PlayOneShot, with an optional callback scheduled
 * by the clip's length. Music goes to one of several sources chosen by index, fading the old clip
 * out and the new one in. currentBGM_ID is one value for all music sources, so asking again for
 * the current id only unpauses.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Game;
public class AudioController : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake; if a second controller wakes later, it replaces the first here.
	/// </summary>
	private static AudioController instance;
	public AudioSource sfx_audioSource;
	public AudioSource[] bgm_audioSources;
	/// <summary>
	/// Capacity Max_SFXCache is 1, so only the most recently loaded effect is kept and only an
	/// immediate repeat skips Resources.Load.
	/// </summary>
	private readonly List<AudioInfo> _cachedSFX_List = new List<AudioInfo>();
	/// <summary>
	/// Kept in load order with a capacity of three: index 0 is the oldest entry and the first to be
	/// evicted.
	/// </summary>
	private readonly List<AudioInfo> _cachedBGM_List = new List<AudioInfo>();
	private const int Max_SFXCache = 1;
	private const int Max_BGMCache = 3;
	/// <summary>
	/// Keys from BGM_ID and SFX_ID share this one dictionary as ints, so no two values of the two
	/// enums may be equal, or Add throws in the static constructor.
	/// </summary>
	public static readonly Dictionary<int, string> AudioMapping;
	public class AudioInfo
	{
		public int id;

		public AudioClip clip;

		public AudioInfo()
		{
		}

		public AudioInfo(int in_id, AudioClip in_clip)
		{
			this.id = in_id;
			this.clip = in_clip;
		}
	}

	/// <summary>
	/// -1 means no music has been started, so the first PlayBGM of any id is not mistaken for a
	/// repeat.
	/// </summary>
	private static int currentBGM_ID;

	private bool isSFXMuted;

	private bool isBGMMuted;

	public static bool SFXMute
	{
		get
		{
			return AudioController.instance.isSFXMuted;
		}
		set
		{
			AudioController.instance.isSFXMuted = value;
			// Writing to the source as well as the flag silences effects that are already playing.
			AudioController.instance.sfx_audioSource.mute = value;
		}
	}

	public static bool BGMMute
	{
		get
		{
			return AudioController.instance.isBGMMuted;
		}
		set
		{
			AudioController.instance.isBGMMuted = value;
			// Applies the mute to every music source, whatever index it plays on.
			AudioSource[] array = AudioController.instance.bgm_audioSources;
			for (int i = 0; i < array.Length; i++)
			{
				AudioSource audioSource = array[i];
				audioSource.mute = value;
			}
		}
	}

	static AudioController()
	{
		Dictionary<int, string> mapping = new Dictionary<int, string>();
		mapping.Add((int)BGM_ID.Main_Theme, "BGM/BGM_Main_Theme");
		mapping.Add((int)BGM_ID.Breeding, "BGM/BGM_Breeding");
		mapping.Add((int)BGM_ID.Auction, "BGM/BGM_Auction");
		mapping.Add((int)BGM_ID.Race_Scene, "BGM/BGM_Race_Scene");
		mapping.Add((int)BGM_ID.Horses_Running, "BGM/GP_Horses_Running");
		mapping.Add((int)BGM_ID.Weather_Rain, "BGM/GP_Weather_Rain");
		mapping.Add((int)BGM_ID.Crowd_Mid_Loop, "BGM/GP_Crowd_Mid_Loop");
		mapping.Add((int)SFX_ID.Breeding_Training, "SFX/BAK_HorseTranning_03");
		mapping.Add((int)SFX_ID.Get_Skill2, "SFX/GP_Crowd_Start");
		mapping.Add((int)SFX_ID.Race_Start, "SFX/GP_StartGate");
		mapping.Add((int)SFX_ID.HorseSnort_01, "SFX/HorseSnort_01");
		mapping.Add((int)SFX_ID.HorseSnort_02, "SFX/HorseSnort_02");
		mapping.Add((int)SFX_ID.HorseSnort_04, "SFX/HorseSnort_04");
		mapping.Add((int)SFX_ID.HorseSnort_05, "SFX/HorseSnort_05");
		mapping.Add((int)SFX_ID.HorseSnort_06, "SFX/HorseSnort_06");
		mapping.Add((int)SFX_ID.HorseSnort_07, "SFX/HorseSnort_07");
		mapping.Add((int)SFX_ID.HorseSnort_08, "SFX/HorseSnort_08");
		mapping.Add((int)SFX_ID.Second_Notice, "SFX/Sec_Notice");
		mapping.Add((int)SFX_ID.UI_Click, "SFX/UI_Click");
		mapping.Add((int)SFX_ID.UI_Close, "SFX/UI_Close");
		mapping.Add((int)SFX_ID.UI_Dialog_False, "SFX/UI_Dialog_False");
		mapping.Add((int)SFX_ID.UI_ItemGet, "SFX/UI_ItemGet");
		mapping.Add((int)SFX_ID.UI_ItemNrmOff, "SFX/UI_ItemNrmOff");
		mapping.Add((int)SFX_ID.UI_ItemOn, "SFX/UI_ItemOn");
		mapping.Add((int)SFX_ID.UI_ItemTargetOff, "SFX/UI_ItemTargetOff");
		mapping.Add((int)SFX_ID.UI_LuckyDraw_BallDrop, "SFX/UI_LuckyDraw_BallDrop");
		mapping.Add((int)SFX_ID.UI_LuckyDraw_BallDropFinish, "SFX/UI_LuckyDraw_BallDropFinish");
		mapping.Add((int)SFX_ID.UI_LuckyDraw_Get, "SFX/UI_LuckyDrawGet");
		mapping.Add((int)SFX_ID.UI_LuckyDraw_Roll, "SFX/UI_LuckyDrawRoll");
		mapping.Add((int)SFX_ID.UI_LuckyDraw_Roll_01, "SFX/UI_LuckyDrawRoll_01");
		mapping.Add((int)SFX_ID.UI_Mail_Get, "SFX/UI_Mail_Get");
		mapping.Add((int)SFX_ID.UI_Purchase, "SFX/UI_Purchase");
		mapping.Add((int)SFX_ID.UI_StartButton, "SFX/UI_StartButton");
		mapping.Add((int)SFX_ID.GP_SkillGot, "SFX/GP_SkillGot");
		mapping.Add((int)SFX_ID.UI_Breeding_01, "SFX/UI_Breeding_01");
		mapping.Add((int)SFX_ID.UI_Breeding_02, "SFX/UI_Breeding_02");
		mapping.Add((int)SFX_ID.UI_Breeding_03, "SFX/UI_Breeding_03");
		mapping.Add((int)SFX_ID.UI_LevelUp, "SFX/UI_LevelUp");
		mapping.Add((int)SFX_ID.GP_RaceStart, "SFX/GP_RaceStart");
		mapping.Add((int)SFX_ID.UI_PerfectTraining, "SFX/UI_PerfectTraining");
		mapping.Add((int)SFX_ID.GP_RaceFinish, "SFX/GP_RaceFinish");
		AudioController.AudioMapping = mapping;
		AudioController.currentBGM_ID = -1;
	}
	public void Awake()
	{
		AudioController.instance = this;
	}
	public static void PlaySFX(SFX_ID id, Action onFinish = null)
	{
		AudioController.instance._PlaySFX((int)id, onFinish);
	}
	public static void PlaySFX(int id, Action onFinish = null)
	{
		AudioController.instance._PlaySFX(id, onFinish);
	}

	public void _PlaySFX(int id, Action onFinish = null)
	{
		AudioController.AudioInfo audioInfo = this._cachedSFX_List.Find((AudioController.AudioInfo info) => info.id == id);
		// 캐싱 리스트에 없으면 로드해서 리스트에 추가하고 PlayOneShot()
		if (audioInfo == null)
		{
			// AudioMapping[id] throws KeyNotFoundException for an id that has no entry.
			audioInfo = new AudioController.AudioInfo(id, Resources.Load<AudioClip>(AudioController.AudioMapping[id]));
			
			// With a capacity of 1, loading a new effect always drops the previous entry; the
			// dropped clip is not unloaded here.
			if (this._cachedSFX_List.Count >= Max_SFXCache)
			{
				this._cachedSFX_List.RemoveAt(0);
			}
			this._cachedSFX_List.Add(audioInfo);
		}
		sfx_audioSource.PlayOneShot(audioInfo.clip);
		if (onFinish != null)
		{
			// onFinish is queued through GameBase.StartCoroutineAction with the clip length in
			// seconds, and it is queued even while effects are muted.
			GameBase.StartCoroutineAction(delegate
			{
				onFinish();
			}, audioInfo.clip.length);
		}
	}
	public static void PlayBGM(BGM_ID id)
	{
		// Uses source index 0.
		AudioController.PlayBGM(0, id);
	}
	public static void PlayBGM(int bgmSourceID, BGM_ID id)
	{
		// BGM_None pauses every source and leaves currentBGM_ID unchanged, so a later request for
		// that last id unpauses it instead of restarting it.
		if (id != BGM_ID.BGM_None)
		{
			AudioController.PlayBGM(bgmSourceID, (int)id);
		}
		else
		{
			AudioController.instance._StopBGM();
		}
	}
	public static void PlayBGM(int bgmSourceID, int id)
	{
		// The match is on the id alone, not on the source index; for example PlayBGM(0,
		// Main_Theme), then StopBGM, then PlayBGM(0, Main_Theme) resumes source 0 without
		// reloading the clip or fading.
		if (AudioController.currentBGM_ID == id)
		{
			// A paused track resumes from where it stopped.
			AudioController.instance.bgm_audioSources[bgmSourceID].UnPause();
			return;
		}
		AudioController.instance._PlayBGM(bgmSourceID, id);
		// Recorded as soon as the switch starts, so a repeat request during the fade takes the
		// unpause path.
		AudioController.currentBGM_ID = id;
	}
	public void _PlayBGM(int bgmSourceID, int id)
	{
		// bgmSourceID 배열에 있는 AudioSource
		AudioSource source = this.bgm_audioSources[bgmSourceID];
		
		AudioController.AudioInfo cachedInfo = this._cachedBGM_List.Find((AudioController.AudioInfo info) => info.id == id);
		// 캐싱 리스트에 없으면 로드해서 리스트에 추가 후 source 에 해당 AudioClip 할당
		if (cachedInfo == null)
		{
			cachedInfo = new AudioController.AudioInfo(id, Resources.Load<AudioClip>(AudioController.AudioMapping[id]));
			
			// Example: with A, B and C cached, loading D evicts A; A is unloaded only when no
			// music source still holds it.
			if (this._cachedBGM_List.Count >= Max_BGMCache)
			{
				// The oldest BGM clip is dropped from the cache, and unloaded from memory unless a source still holds it.
				if (!this.IsClipOnSource(this._cachedBGM_List[0].clip))
				{
					Resources.UnloadAsset(this._cachedBGM_List[0].clip);
				}
				this._cachedBGM_List.RemoveAt(0);
			}
			this._cachedBGM_List.Add(cachedInfo);
		}
		// BGM 전환 효과 (fade out → fade in)
		if (this.bgm_audioSources[bgmSourceID].clip != null)
		{
			// The new clip is assigned only in the fade-out callback, so the source keeps playing
			// its old clip until that fade ends.
			this.FadeOut(bgmSourceID, delegate
			{
				this.bgm_audioSources[bgmSourceID].clip = cachedInfo.clip;
				this.bgm_audioSources[bgmSourceID].Play();
				this.FadeIn(bgmSourceID, null);
			});
		}
		else
		{
			// Starting at volume 0 keeps the new clip from being heard at full volume before
			// FadeIn raises it.
			this.bgm_audioSources[bgmSourceID].volume = 0f;
			this.bgm_audioSources[bgmSourceID].clip = cachedInfo.clip;
			this.bgm_audioSources[bgmSourceID].Play();
			this.FadeIn(bgmSourceID, null);
		}
	}
	/// <summary>
	/// Compares the clip reference against the current clip of each music source.
	/// </summary>
	private bool IsClipOnSource(AudioClip clip)
	{
		for (int i = 0; i < this.bgm_audioSources.Length; i++)
		{
			if (this.bgm_audioSources[i].clip == clip)
			{
				return true;
			}
		}
		return false;
	}
	public static void StopBGM()
	{
		AudioController.instance._StopBGM();
	}
	public void _StopBGM()
	{
		for (int i = 0; i < this.bgm_audioSources.Length; i++)
		{
			AudioSource audioSource = this.bgm_audioSources[i];
			// Pause rather than Stop, so that PlayBGM with the same id can UnPause from the same
			// position.
			audioSource.Pause();
		}
	}
	public void FadeIn(int bgmSourceID, Action onComplete = null)
	{
		// The tween reports a float on each update, and that value becomes the source volume;
		// onComplete, if given, runs when the tween finishes.
		Common.iTweenChange(this.bgm_audioSources[bgmSourceID].gameObject, 0.3f, 0f, 0f, 1f, iTween.LoopType.none,
			delegate(float f)
			{
				this.bgm_audioSources[bgmSourceID].volume = f;
			},
			delegate
			{
				if (onComplete != null)
				{
					onComplete();
				}
			});
	}
	public void FadeOut(int bgmSourceID, Action onComplete = null)
	{
		// Same as FadeIn with the start and end values swapped; _PlayBGM relies on onComplete to
		// swap the clip.
		Common.iTweenChange(this.bgm_audioSources[bgmSourceID].gameObject, 1f, 0f, 1f, 0f, iTween.LoopType.none,
			delegate(float f)
			{
				this.bgm_audioSources[bgmSourceID].volume = f;
			},
			delegate
			{
				if (onComplete != null)
				{
					onComplete();
				}
			});
	}
}
