/*
 * Shows a jockey silk preview. It creates the JockeySilk under silkRoot on first Setup, starts it
 * spinning about Y, and reapplies the pattern and colors on every call.
 */
using UnityEngine;

public class JockeySilkScene : MonoBehaviour {
	public Transform silkRoot;
	[HideInInspector]
	public JockeySilk silk;

	bool _autoRotate = true;

	/// <summary>
	/// The setter needs `silk` to exist, because it touches silk.gameObject. It stops any running
	/// tween first, so repeated sets do not stack loops. The tween writes its value into the silk's
	/// local Y angle.
	/// </summary>
	public bool autoRotate {
		get { return _autoRotate; }
		set {
			_autoRotate = value;
			if (value) {
				iTween.Stop(silk.gameObject);
				Common.iTweenChange(silk.gameObject, 20f, 0f, 0f, 359f, iTween.LoopType.loop, (float f) => {
					silk.transform.SetLocalEulerAngleY(f);
				});
			}
			else {
				iTween.Stop(silk.gameObject);
			}
		}
	}

	public void Setup(int pattern, int mainColor, int subColor) {
		// The silk is created only once. Later calls reuse it and only change its pattern and
		// colors.
		if (silk == null) {
			silk = ZALLALOR_ResourcesController.Create<JockeySilk>(PrefabID.JockeySilk, silkRoot);
			silk.transform.localPosition = Vector3.zero;
			silk.transform.localEulerAngles = Vector3.zero;
			silk.transform.localScale = Vector3.one;
			autoRotate = true;
		}
		silk.Setup(pattern, mainColor, subColor);
	}
}
