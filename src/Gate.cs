/*
 * Dresses and opens a gate model. One Setup picks the gate texture from the turn direction. The
 * other Setup also loads a title texture from Resources by course and race type, then calls the
 * first. Awake hashes the "open" trigger name once so that Open can fire it by integer id. Awake
 * must therefore run before Open, or Open would pass the default id 0. Open does nothing when no
 * gate animator is assigned.
 */
using UnityEngine;
using System.Collections.Generic;

using Data;



public class Gate : MonoBehaviour {

	public Animator gate_Anim;
	public Animator startCameraRoot_Anim;
	public Camera eventCamera;

	public AnimationClip leftTurnAnimClip;
	public AnimationClip rightTurnAnimClip;

	public Renderer titleRenderer;
	public Renderer gateRenderer;

	public Texture2D leftTurnTex;
	public Texture2D rightTurnTex;

	private int openHash;

	public List<GateNode> gateNodeList = new List<GateNode>();
	private int param_triggerOpen;

	public void Awake(){

		openHash = Animator.StringToHash("Base Layer.Open");
		param_triggerOpen = Animator.StringToHash("open");
	}

	/// <summary>
	/// Only the gate renderer changes here, so calling this overload alone leaves any earlier title
	/// texture in place.
	/// </summary>
	public void Setup(bool isLeftTurn){
		if (isLeftTurn) {
			gateRenderer.material.mainTexture = leftTurnTex;
		}
		else{
			gateRenderer.material.mainTexture = rightTurnTex;
		}
	}

	/// <summary>
	/// Resources paths for the title texture. Each course has one default name plus G1, G2 and G3
	/// names.
	/// </summary>
	private string HK_Title_OP = "RC_gate_blogHK";
	private string HK_Title_G1 = "RC_gate_blogHKG1";
	private string HK_Title_G2 = "RC_gate_blogHKG2";
	private string HK_Title_G3 = "RC_gate_blogHKG3";

	private string EN_Title_OP = "RC_gate_blogAscot";
	private string EN_Title_G1 = "RC_gate_blogAscotG1";
	private string EN_Title_G2 = "RC_gate_blogAscotG2";
	private string EN_Title_G3 = "RC_gate_blogAscotG3";

	private string JP_Title_OP = "RC_gate_blogTokyo";
	private string JP_Title_G1 = "RC_gate_blogTokyoG1";
	private string JP_Title_G2 = "RC_gate_blogTokyoG2";
	private string JP_Title_G3 = "RC_gate_blogTokyoG3";

	private string GLVCK_Title_OP = "RC_gate_blogGlvck";
	private string GLVCK_Title_G1 = "RC_gate_blogGlvckG1";
	private string GLVCK_Title_G2 = "RC_gate_blogGlvckG2";
	private string GLVCK_Title_G3 = "RC_gate_blogGlvckG3";

	public void Setup (RaceCourse rc, RaceType rType, bool isLeftTurn) {

		var path = string.Empty;

		// A course with no case here leaves path empty, so no title is loaded and only the turn
		// setup runs. Within a course, any race type other than G1, G2 or G3 falls to that
		// course's default name; for example, HK with a type outside those three loads
		// HK_Title_OP.
		switch (rc) {

		case RaceCourse.HK:
			switch (rType) {
			case RaceType.G1:
				path = HK_Title_G1;
				break;
			case RaceType.G2:
				path = HK_Title_G2;
				break;
			case RaceType.G3:
				path = HK_Title_G3;
				break;
			default:
				path = HK_Title_OP;
				break;
			}
			break;

		case RaceCourse.EN:
			switch (rType) {
			case RaceType.G1:
				path = EN_Title_G1;
				break;
			case RaceType.G2:
				path = EN_Title_G2;
				break;
			case RaceType.G3:
				path = EN_Title_G3;
				break;
			default:
				path = EN_Title_OP;
				break;
			}

			break;

		case RaceCourse.JP:
			switch (rType) {
			case RaceType.G1:
				path = JP_Title_G1;
				break;
			case RaceType.G2:
				path = JP_Title_G2;
				break;
			case RaceType.G3:
				path = JP_Title_G3;
				break;
			default:
				path = JP_Title_OP;
				break;
			}
			break;

		case RaceCourse.OG:
			switch (rType) {
			case RaceType.G1:
				path = GLVCK_Title_G1;
				break;
			case RaceType.G2:
				path = GLVCK_Title_G2;
				break;
			case RaceType.G3:
				path = GLVCK_Title_G3;
				break;
			default:
				path = GLVCK_Title_OP;
				break;
			}
			break;
		}

		if (!string.IsNullOrEmpty(path)) {

			// Resources.Load returns null when no Texture2D exists at the path. The title then
			// keeps its current texture instead of being cleared.
			var tex = Resources.Load<Texture2D>(path);

			if (tex != null) {
				titleRenderer.material.mainTexture = tex;
			}
		}

		// The gate texture is set on every call, even when the title load was skipped or failed.
		Setup (isLeftTurn);

	}

	public void Open(){
		if (gate_Anim != null) {
		
			gate_Anim.SetTrigger(param_triggerOpen);
		}
	}
		
}
