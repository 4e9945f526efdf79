/*
 * Keeps the sibling BoxCollider sized to this object's RectTransform rect, at Start and on every
 * editor frame outside play mode, with depth always set to zero.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AutoFill_BoxCollider : MonoBehaviour 
{
	private RectTransform rectTransform;
	private BoxCollider collider;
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
	
	public void Setup()
	{
		rectTransform = GetComponent<RectTransform>();
		if (rectTransform != null)
		{
			collider = gameObject.GetComponent<BoxCollider>();
			collider.size = new Vector3(rectTransform.rect.width, rectTransform.rect.height, 0);
		}
	}
}
