using UnityEngine;
using Game;

/// <summary>
/// Tutorial mask: a dim layer over the whole screen with a hole at one button. The four pieces
/// around the hole are blocking buttons, so only the highlighted button can be touched. It sits
/// between the popup layer and the dialog layer, so talk dialogs stay on top and can be tapped.
/// </summary>
public class TutorialMaskGenerator : MonoBehaviour
{
	private const float maskDepth = -5000f;
	private static readonly Color32 maskColor = new Color32(0, 0, 0, 160);

	private static TutorialMaskGenerator instance;

	/// <summary>
	/// hole: x and y are its centre in UI-root space, width and height its size (as
	/// Button.GetCenterBaseRect gives). A mask already shown is replaced.
	/// </summary>
	public static void CreateFullScreen(Rect hole)
	{
		DisableMask();

		GameObject go = new GameObject("TutorialMask");
		go.transform.SetParent(GameBase.GetUIRoot_T(), false);
		go.transform.localPosition = new Vector3(0f, 0f, maskDepth);
		instance = go.AddComponent<TutorialMaskGenerator>();
		instance.Build(hole);
	}

	public static void DisableMask()
	{
		if (instance != null)
		{
			Destroy(instance.gameObject);
		}
		instance = null;
	}

	private void Build(Rect hole)
	{
		Vector2 screen = GameBase.ScreenSize;
		float left = -screen.x / 2f;
		float right = screen.x / 2f;
		float bottom = -screen.y / 2f;
		float top = screen.y / 2f;

		float holeLeft = Mathf.Clamp(hole.x - hole.width / 2f, left, right);
		float holeRight = Mathf.Clamp(hole.x + hole.width / 2f, left, right);
		float holeBottom = Mathf.Clamp(hole.y - hole.height / 2f, bottom, top);
		float holeTop = Mathf.Clamp(hole.y + hole.height / 2f, bottom, top);

		CreatePiece("Mask_Left", left, holeLeft, bottom, top);
		CreatePiece("Mask_Right", holeRight, right, bottom, top);
		CreatePiece("Mask_Top", holeLeft, holeRight, holeTop, top);
		CreatePiece("Mask_Bottom", holeLeft, holeRight, bottom, holeBottom);
	}

	private void CreatePiece(string pieceName, float x0, float x1, float y0, float y1)
	{
		float w = x1 - x0;
		float h = y1 - y0;
		if (w <= 0f || h <= 0f)
			return;

		float hw = w / 2f;
		float hh = h / 2f;
		GameObject piece = PlaneFactory.Create(new System.Collections.Generic.List<Vector3> {
			new Vector3(-hw, -hh, 0f),
			new Vector3(-hw, hh, 0f),
			new Vector3(hw, -hh, 0f),
			new Vector3(hw, hh, 0f),
		}, maskColor);
		piece.name = pieceName;
		piece.transform.SetParent(transform, false);
		piece.transform.localPosition = new Vector3(x0 + hw, y0 + hh, 0f);

		BoxCollider box = piece.AddComponent<BoxCollider>();
		box.size = new Vector3(w, h, 1f);
		Button button = piece.AddComponent<Button>();
		button.isBlocker = true;
	}
}
