/*
 * Sets up a horse's look and drives its Animator. The Setup overloads load fur textures,
 * white-mark detail maps, the number texture, the silk and accessories from Game.Database and
 * Resources. Awake hashes the Animator state and parameter names, so it must run before any
 * animation call. Idle, Run, Strike and Win set those parameters and the step-particle emission.
 * Two coroutine chains, the idle cycle and the strike whip toggling, keep going only while
 * isIdleLoop or isStrike stays true.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HorseControl : MonoBehaviour 
{
	public const string hoodTxName = "_Hood/";
	public const string faceTxName = "WhiteMark/face/WhiteMark_Face";
	public const string footFLTxName = "WhiteMark/Leg/WhiteMark_FrontL_";
	public const string footFRTxName = "WhiteMark/Leg/WhiteMark_FrontR_";
	public const string footBLTxName = "WhiteMark/Leg/WhiteMark_BackL_";
	public const string footBRTxName = "WhiteMark/Leg/WhiteMark_BackR_";

	public Animator animator;
	public HorseAI horseAI;
	public List<ParticleSystem> stepEffects = new List<ParticleSystem>();
	public HorseHeadCollider headCollider;

	public Material bodyMaterial;
	public Material hairMaterial;
	public Renderer[] bodyRenderers;
	public Renderer horseHoodRenderer;
	public Renderer horseHoodPartRenderer;
	public Renderer horseFootRenderer;
	public Renderer horseNoseRenderer;
	public Renderer horseNumberRenderer;
	public JockeySilk jockeySilk;
	public Renderer jockeyHatRenderer;
	public Texture2D[] numberTexs;

	[HideInInspector] public GameObject arrow;
	public Transform arrowRoot;
	
	private int run1Hash;
	private int run2Hash;
	private int idle1Hash;
	private int idle2Hash;
	private int idle3Hash;
	private int idle4Hash;

	private int eatHash;

	//Param
	private int param_speedHash;
	private int param_isWhipHash;
	private int param_triggerOnWinHash;
	private int param_triggerOffWinHash;
	private int param_idleStateHash;
	private int param_triggerEat;
	private int param_triggerOnWait;
	private int param_triggerOnIdle;

	/// <summary>
	/// Idle state last chosen by _IdleNext. State 1 is the base state that every other idle returns
	/// to.
	/// </summary>
	private int currentIdleState = 1;
	private bool isIdleLoop = false;
	private bool isStrike = false;
	private bool isWhipping = false;

	public Transform CameraRoot;
	public Transform CameraTargetRoot;
	public Transform CameraRotationRoot;
	public Transform CameraPositionRoot;
	public Transform CameraPositionRoot_Side_L;
	public Transform CameraPositionRoot_Side_R;
	public Transform CameraPositionRoot_Side_LB;
	public Transform CameraPositionRoot_Side_RF;
	public Transform CameraPositionRoot_Finish;
	
	public void Setup(int furID, List<int> maskList)
	{
		Setup(furID);
		// maskList needs at least five entries, in this order: face, front left, front right, back
		// left, back right.
		SetBodyPrint(maskList[0], maskList[1], maskList[2], maskList[3], maskList[4]);
	}

	public void Setup(int furID)
	{
		bodyRenderers[0].material = bodyMaterial;
		bodyRenderers[1].material = hairMaterial;

		// The body and hair renderers both get the same fur texture.
		bodyRenderers[0].material.mainTexture = Resources.Load(Game.Database.furDict[furID].horseTextureSpriteName) as Texture2D;
		bodyRenderers[1].material.mainTexture = Resources.Load(Game.Database.furDict[furID].horseTextureSpriteName) as Texture2D;
	}

	public void Setup(int horseIndex, int furID)
	{
		Setup(furID);
		stepEffects.ForEach(ps => ps.enableEmission = false);

		// horseIndex is used directly as the index into numberTexs, so it must be within that
		// array's length.
		horseNumberRenderer.material.mainTexture = numberTexs[horseIndex];
	}

	public void SetupSilk(int patternID, int silkMainColorID, int silkSubColorID)
	{
		jockeySilk.Setup(patternID, silkMainColorID, silkSubColorID);
		// The hat takes the silk renderer's material so that the two match.
		jockeyHatRenderer.material = jockeySilk.renderer.material;
	}

	public void SetupAccessory(Dictionary<HorseAccessoryType, int> accessoryDict)
	{
		// Each slot hides its renderers when its key is absent. If the key is present but its id
		// is missing from the database, the renderers are left as they were.
		if (accessoryDict.ContainsKey(HorseAccessoryType.Head))
		{
			if (Game.Database.accessoryDict.ContainsKey(accessoryDict[HorseAccessoryType.Head]))
			{
				horseHoodRenderer.gameObject.SetActive(true);
				horseHoodPartRenderer.gameObject.SetActive(true);

				// The hood texture path is hoodTxName plus the accessory's spriteName2. Nose and
				// foot accessories set _Color instead.
				Texture2D texture = Resources.Load(hoodTxName + Game.Database.accessoryDict[accessoryDict[HorseAccessoryType.Head]].spriteName2) as Texture2D;
				horseHoodRenderer.material.mainTexture = texture;
			}
		}
		else
		{
			horseHoodRenderer.gameObject.SetActive(false);
			horseHoodPartRenderer.gameObject.SetActive(false);
		}
		
		if (accessoryDict.ContainsKey(HorseAccessoryType.Nose))
		{
			if (Game.Database.accessoryDict.ContainsKey(accessoryDict[HorseAccessoryType.Nose]))
			{
				horseNoseRenderer.gameObject.SetActive(true);
				Color color = Game.Database.accessoryDict[accessoryDict[HorseAccessoryType.Nose]].color;
				SetColor(horseNoseRenderer, color);
			}
		}
		else
			horseNoseRenderer.gameObject.SetActive(false);

		if (accessoryDict.ContainsKey(HorseAccessoryType.Foot))
		{
			if (Game.Database.accessoryDict.ContainsKey(accessoryDict[HorseAccessoryType.Foot]))
			{
				horseFootRenderer.gameObject.SetActive(true);
				Color color = Game.Database.accessoryDict[accessoryDict[HorseAccessoryType.Foot]].color;
				SetColor(horseFootRenderer, color);
			}
		}
		else
			horseFootRenderer.gameObject.SetActive(false);
	}

	public void SetBodyPrint(int face, int FL_Leg, int FR_Leg, int BL_Leg, int BR_Leg)
	{
		List<Texture2D> textures = new List<Texture2D>();
		int count = 0;


		// Only values above zero add a texture, and the textures are packed with no gaps. For
		// example, face 0, FL 22 and BR 30 give _DetailMapCount 2, with FrontL Middle as
		// _DetailMap1 and BackR Short as _DetailMap2.
		if (face > 0)
		{
			count++;
			textures.Add(Resources.Load(faceTxName + face) as Texture2D);
		}

		if (FL_Leg > 0)
		{
			count++;
			textures.Add(Resources.Load(footFLTxName + GetFootTexSizeName(FL_Leg)) as Texture2D);
		}

		if (FR_Leg > 0)
		{
			count++;
			textures.Add(Resources.Load(footFRTxName + GetFootTexSizeName(FR_Leg)) as Texture2D);
		}

		if (BL_Leg > 0)
		{
			count++;
			textures.Add(Resources.Load(footBLTxName + GetFootTexSizeName(BL_Leg)) as Texture2D);
		}

		if (BR_Leg > 0)
		{
			count++;
			textures.Add(Resources.Load(footBRTxName + GetFootTexSizeName(BR_Leg)) as Texture2D);
		}

		bodyRenderers[0].material.SetInt("_DetailMapCount", count);
		for (int i = 0; i < count; ++i)
		{
			bodyRenderers[0].material.SetTexture("_DetailMap" + (i + 1), textures[i]);
		}
	}

	public string GetFootTexSizeName(int i)
	{
		// 21, 24, 27 and 30 map to Short, and 22, 25, 28 and 31 map to Middle. Every other value
		// gives High.
		if(i == 21 || i == 24 || i == 27 || i == 30)
		{
			return "Short";
		}
		else if(i == 22 || i == 25 || i == 28 || i == 31)
		{
			return "Middle";
		}
		else
		{
			return "High";
		}
	}

	public void SetColor(Renderer renderer, Color color)
	{
		renderer.material.SetColor("_Color", color);
	}

	public void SetMaskColor(Renderer renderer, Color color)
	{
		renderer.material.SetColor("_MaskColor", color);
	}

	public void Awake()
	{
		idle1Hash = Animator.StringToHash("Base Layer.Idle1");
		idle2Hash = Animator.StringToHash("Base Layer.Idle2");
		idle3Hash = Animator.StringToHash("Base Layer.Idle3");
		idle4Hash = Animator.StringToHash("Base Layer.Idle4");

		eatHash = Animator.StringToHash("Base Layer.Eat");
		
		run1Hash = Animator.StringToHash("Base Layer.Run1");
		run2Hash = Animator.StringToHash("Base Layer.Run2");
		
		param_speedHash		  = Animator.StringToHash("Speed");
		param_isWhipHash	  = Animator.StringToHash("isWhip");
		param_triggerOnWinHash = Animator.StringToHash("triggerOnWin");
		param_triggerOffWinHash = Animator.StringToHash("triggerOffWin");
		param_idleStateHash = Animator.StringToHash("idleState");
		param_triggerEat 	= Animator.StringToHash("triggerOnEat");
		param_triggerOnIdle = Animator.StringToHash("triggerOnIdle");
	}

	public void Pause()
	{
		isIdleLoop = false;
	}

	public void Idle()
	{
		animator.SetFloat(param_speedHash, 0f);
		stepEffects.ForEach(ps => ps.enableEmission = false);
	}

	private IEnumerator _IdleNext()
	{
		// From state 1 it picks 1 to 4 at random, since the int Random.Range excludes 5. From any
		// other state it returns to 1.
		int nextState = 0;
		if (currentIdleState == 1)
		{
			nextState = Random.Range(1, 5);
		}
		else
		{
			nextState = 1;
		}

		currentIdleState = nextState;
		if (isIdleLoop)
		{
			animator.SetInteger(param_idleStateHash, nextState);
		}
		// Waits one frame so the Animator has a next state whose length can be read.
		yield return null;
		
		float len = animator.GetNextAnimatorStateInfo(0).length;


		// State 1 holds for 5 seconds; other states wait their clip length less 0.9 seconds.
		if (nextState == 1)
		{
			len = 5f;
		}
		else
		{
			len -= 0.9f;
		}

		yield return new WaitForSeconds(len);

		// Pause, Eat and Walk clear isIdleLoop, which ends the chain after its current wait.
		if(isIdleLoop)
			StartCoroutine(_IdleNext());
	}
	
	public void IdleLoop()
	{
		isIdleLoop = true;
		currentIdleState = 1;
		animator.SetTrigger(param_triggerOnIdle);

		if (isIdleLoop)
		{
			StartCoroutine(_IdleNext());
		}

		stepEffects.ForEach(ps => ps.enableEmission = false);
	}
	
	public void Eat()
	{
		isIdleLoop = false;
		animator.SetTrigger(param_triggerEat);
	}
	
	public void Walk()
	{
		isIdleLoop = false;

		stepEffects.ForEach(ps => ps.enableEmission = false);
	}
	
	public void Run()
	{
		animator.SetFloat(param_speedHash, 0.49f);
		// Gives each horse a playback rate between 1.1 and 1.15.
		animator.speed = 1f + Random.Range(0.1f, 0.15f);
		Whip(false);

		stepEffects.ForEach(ps => ps.enableEmission = true);
	}

	public void Run2()
	{
		// Run2 leaves animator.speed as Run set it.
		animator.SetFloat(param_speedHash, 1f);
		Whip (false);

		stepEffects.ForEach(ps => ps.enableEmission = true);
	}

	public void Whip(bool on)
	{
		animator.SetBool(param_isWhipHash, on);
		isWhipping = on;
	}

	public void Strike(bool on)
	{
		isStrike = on;

		if (isStrike)
		{
			Run2();
			// After 3 seconds, ChangeStrikeWhip starts toggling the whip.
			StartCoroutine(ChangeStrikeWhip(3f));
		}
		else
		{
			StopCoroutine("ChangeStrikeWhip");
			Run2();
			Run ();
		}
	}

	private IEnumerator ChangeStrikeWhip(float second)
	{
		yield return new WaitForSeconds(second);

		// this != null catches a destroyed component, which Unity compares equal to null. Clearing
		// isStrike stops the chain at its next wake-up. Whipping lasts 1 to 2 seconds, and each
		// pause lasts 2 to 3.
		if (this != null && isStrike)
		{
			Whip(!isWhipping);
			StartCoroutine ( ChangeStrikeWhip(isWhipping ? Random.Range(1f,2f) : Random.Range(2f,3f)) );
		}
	}

	private IEnumerator RunAfter(System.Action action, float second)
	{
		yield return new WaitForSeconds(second);

		if (action != null) action();
	}

	public void Win(bool on)
	{
		isStrike = false;
		isWhipping = false;

		animator.speed = 1f;
		if (on)
		{
			animator.SetTrigger(param_triggerOnWinHash);
		}
		else
		{
			animator.SetTrigger(param_triggerOffWinHash);

			// Run turns step particles back on, but the line after this branch turns them off
			// again, so a losing horse ends with no emission.
			Run();
		}

		stepEffects.ForEach(ps => ps.enableEmission = false);
	}

	public void StepEffect(int x)
	{
		switch (x)
		{
			case 0:

				break;

			case 1:

				break;

			case 2:

				break;

			case 3:

				break;
		}
	}
	
	public void PlayAudio(int i)
	{
		switch (i)
		{
		// Only 4, 5, 6 and 8 play a snort; other values do nothing.
		case 4:
			AudioController.PlaySFX(SFX_ID.HorseSnort_04);
			break;
		case 5:
			AudioController.PlaySFX(SFX_ID.HorseSnort_05);
			break;
		case 6:
			AudioController.PlaySFX(SFX_ID.HorseSnort_06);
			break;
		case 8:
			AudioController.PlaySFX(SFX_ID.HorseSnort_08);
			break;


		}
	}

	public void SetFollowCamera(Camera camera)
	{
		AutoLookAt autoLookAt = camera.GetComponent<AutoLookAt>();
		// A camera without AutoLookAt is still parented.
		if(autoLookAt != null)
			autoLookAt.Setup(CameraRoot);

		// The follow camera mounts on the left-back side point.
		camera.transform.parent = CameraPositionRoot_Side_LB;
		camera.gameObject.initializeTransform();
	}
	
	public void SetSideCamera(Camera camera)
	{
		camera.transform.parent = CameraPositionRoot_Side_L;
		camera.gameObject.initializeTransform();
	}

	public void SetSnipeCamera(Camera camera)
	{
		AutoLookAt autoLookAt = camera.GetComponent<AutoLookAt>();
		if(autoLookAt != null)
			autoLookAt.Setup(CameraTargetRoot);
	}

	public void SetFinishEventCamera(Camera camera, System.Action onComplete = null)
	{
		camera.transform.parent = CameraPositionRoot_Finish;
		camera.gameObject.initializeTransform();

		// onComplete runs at once, before this method returns.
		if (onComplete != null)
			onComplete ();
	}
}
