/*
 * Copies the RectTransform's rect width and height into the sibling DepthMask and rebuilds it, at
 * Start and on every editor frame while not playing.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AutoFill_DepthMask : MonoBehaviour
{	
	private DepthMask mask;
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
        mask = GetComponent<DepthMask>();
        rectTransform = GetComponent<RectTransform>();
        if (mask != null && rectTransform != null)
        {
            mask.size = new Vector2(rectTransform.rect.width, rectTransform.rect.height);
            // Called after size is assigned so the rebuild works from the new values.
            mask.Build();
        }
    }
}
