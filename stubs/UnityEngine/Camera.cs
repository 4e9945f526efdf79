// Stand-in for UnityEngine (the engine): Camera (Camera.main is the enabled camera tagged MainCamera; centred on the camera, one world unit a pixel or as orthographicSize sets).
namespace UnityEngine {

	public sealed class Camera : Behaviour {
		float fieldOfViewValue = 60f;
		Rect rectValue = new Rect(0f, 0f, 1f, 1f);
		float depthValue;
		bool orthographicValue;
		float orthographicSizeValue = 5f;

		public float fieldOfView {
			get { return fieldOfViewValue; }
			set { fieldOfViewValue = value; }
		}

		public Rect rect {
			get { return rectValue; }
			set { rectValue = value; }
		}

		public float depth {
			get { return depthValue; }
			set { depthValue = value; }
		}

		public bool orthographic {
			get { return orthographicValue; }
			set { orthographicValue = value; }
		}

		// Half the view's height in world units (orthographic cameras).
		public float orthographicSize {
			get { return orthographicSizeValue; }
			set { orthographicSizeValue = value; }
		}

		// World units per screen pixel: set by orthographicSize for an orthographic camera, otherwise 1.
		float UnitsPerPixel () {
			if (!orthographicValue || pixelHeight <= 0 || orthographicSizeValue <= 0f) return 1f;
			return 2f * orthographicSizeValue / pixelHeight;
		}

		public int pixelWidth { get { return (int)(Screen.width * rectValue.width); } }

		public int pixelHeight { get { return (int)(Screen.height * rectValue.height); } }

		public static Camera main {
			get {
				foreach (GameObject go in Host.LiveObjects()) {
					if (go.tag != "MainCamera") continue;
					foreach (Component c in go.components) {
						Camera cam = c as Camera;
						if ((object)cam != null && !cam.destroyed && cam.enabled) return cam;
					}
				}
				return null;
			}
		}

		Vector2 ScreenCentre () {
			return new Vector2(Screen.width * rectValue.x + pixelWidth / 2f, Screen.height * rectValue.y + pixelHeight / 2f);
		}

		public Ray ScreenPointToRay (Vector3 position) {
			Vector3 c = transform.position;
			Vector2 centre = ScreenCentre();
			float u = UnitsPerPixel();
			return new Ray(new Vector3(c.x + (position.x - centre.x) * u, c.y + (position.y - centre.y) * u, c.z), transform.forward);
		}

		public Vector3 WorldToScreenPoint (Vector3 position) {
			Vector3 c = transform.position;
			Vector2 centre = ScreenCentre();
			float u = UnitsPerPixel();
			return new Vector3((position.x - c.x) / u + centre.x, (position.y - c.y) / u + centre.y, position.z - c.z);
		}
	}
}
