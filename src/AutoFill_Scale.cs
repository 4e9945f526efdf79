/*
 * Sets local scale to the rect's width and height at Start and on each edit-mode frame, with z
 * scale zero: a 100 by 50 rect gives (100, 50, 0).
 */
using UnityEngine;
[ExecuteInEditMode]
public class AutoFill_Scale : MonoBehaviour {

	private RectTransform rectTransform;
	public void Start()
	{
		Setup();
	}

	public void LateUpdate()
	{
		if (Application.isEditor && !Application.isPlaying)
		{
			Setup();
		}
	}
	
	private void Setup()
	{
		rectTransform = GetComponent<RectTransform>();
		if (rectTransform != null)
		{
			rectTransform.localScale = new Vector3(rectTransform.rect.width, rectTransform.rect.height, 0);
		}
	}
}
