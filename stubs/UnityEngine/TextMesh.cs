// Stand-in for UnityEngine (the engine): TextMesh and its TextAnchor/TextAlignment enums; it keeps the text and its look, draws nothing.
namespace UnityEngine {

	public enum TextAnchor {
		UpperLeft = 0,
		UpperCenter = 1,
		UpperRight = 2,
		MiddleLeft = 3,
		MiddleCenter = 4,
		MiddleRight = 5,
		LowerLeft = 6,
		LowerCenter = 7,
		LowerRight = 8,
	}

	public enum TextAlignment {
		Left = 0,
		Center = 1,
		Right = 2,
	}

	public sealed class TextMesh : Component {
		string m_Text = "";

		// Starts empty (Unity's editor fills in a sample text; a player's prefab holds its own).
		public string text {
			get { return m_Text; }
			set { m_Text = value; }
		}

		public Color color = Color.white;
		public int fontSize;
		public float characterSize = 1f;
		public float lineSpacing = 1f;
		public TextAnchor anchor = TextAnchor.UpperLeft;
		public TextAlignment alignment = TextAlignment.Left;
	}
}
