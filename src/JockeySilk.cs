/*
 * Applies a jockey silk look to a renderer's material. It sets a pattern texture loaded from
 * Resources as "_MaskTex", a main "_Color", and a slightly brightened "_MaskColor". Color IDs are
 * looked up in Game.Database.jockeySilkColorDict.
 */
using UnityEngine;

public class JockeySilk : MonoBehaviour {
	public Renderer renderer;

	public void Setup(int pattern, int mainColor, int subColor) {
		SetTexture(pattern);
		SetColor(mainColor);
		SetMaskColor(subColor);
	}

	/// <summary>
	/// Loads "_Others/Jockey_Pattern&lt;id&gt;". If no such texture exists, the material keeps
	/// whatever mask texture it already had.
	/// </summary>
	public void SetTexture(int pID) {
		var tex = Resources.Load<Texture2D>("_Others/" + GetSilkTextureName(pID));
		if (tex != null) {
			renderer.material.SetTexture("_MaskTex", tex);
		}
	}

	public void SetColor(int id) {
		// An ID missing from jockeySilkColorDict falls back to white.
		SetColor(Game.Database.jockeySilkColorDict.ContainsKey(id) ? Game.Database.jockeySilkColorDict[id] : Color.white);
	}

	public void SetColor(Color color) {
		renderer.material.SetColor("_Color", color);
	}

	public void SetMaskColor(int id) {
		SetMaskColor(Game.Database.jockeySilkColorDict.ContainsKey(id) ? Game.Database.jockeySilkColorDict[id] : Color.white);
	}

	/// <summary>
	/// Each channel is raised by 0.05 and clamped to the range 0 to 1. For example, (0.5, 0.98,
	/// 0.2) becomes (0.55, 1, 0.25); alpha is unchanged.
	/// </summary>
	public void SetMaskColor(Color color) {
		var newColor = color;
		newColor.r = Mathf.Clamp01(newColor.r + 0.05f);
		newColor.g = Mathf.Clamp01(newColor.g + 0.05f);
		newColor.b = Mathf.Clamp01(newColor.b + 0.05f);
		renderer.material.SetColor("_MaskColor", newColor);
	}

	public static string GetSilkTextureName(int id) {
		return "Jockey_Pattern" + id;
	}

	/// <summary>
	/// Unloads whatever texture is currently bound to "_MaskTex".
	/// </summary>
	public void UnloadTex() {
		Resources.UnloadAsset(renderer.material.GetTexture("_MaskTex"));
	}

}
