/*
 * Resizes a tk2d sprite on the same object to cover its RectTransform rect. At runtime this runs
 * once, after the first frame ends; in the editor outside play mode it reruns every LateUpdate.
 * Sliced and tiled sprites get new dimensions, while a plain sprite gets a new scale.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
public class AutoFill_Sprite : MonoBehaviour 
{
	private RectTransform rectTransform;
    private tk2dBaseSprite sprite;

    private tk2dSprite _sprite;
    private tk2dSlicedSprite _slicedSprite;
    private tk2dTiledSprite _tiledSprite;

    public void Start()
    {
		StartCoroutine(Setup());
    }

    public void LateUpdate()
	{
		if (Application.isEditor && !Application.isPlaying)
		{		
			_Setup();
		}
	}
	
	public IEnumerator Setup()
	{
		yield return new WaitForEndOfFrame();
		_Setup();
	}
	
    public void _Setup()
    {
        rectTransform = GetComponent<RectTransform>();
		sprite = GetComponent<tk2dBaseSprite>();
		if (rectTransform != null && sprite != null)
		{
			// Types are matched exactly, so a subclass of these sprite types fits none of the
			// branches and is left unchanged.
			if (sprite.GetType() == typeof(tk2dSlicedSprite))
			{
				_slicedSprite = sprite as tk2dSlicedSprite;
                // Dividing by the sprite's scale makes the scaled result equal the rect: width 200
                // at scale.x 2 gives dimensions.x 100.
                _slicedSprite.dimensions = new Vector2(Mathf.Abs(rectTransform.rect.width/_slicedSprite.scale.x), Mathf.Abs(rectTransform.rect.height/_slicedSprite.scale.y));
			}
			
			if (sprite.GetType() == typeof(tk2dTiledSprite))
			{
                _tiledSprite = sprite as tk2dTiledSprite;
                _tiledSprite.dimensions = new Vector2(Mathf.Abs(rectTransform.rect.width/_tiledSprite.scale.x), Mathf.Abs(rectTransform.rect.height/_tiledSprite.scale.y));
			}	
			
			if (sprite.GetType() == typeof(tk2dSprite))
			{
				_sprite = sprite as tk2dSprite;				
				tk2dSpriteDefinition def = sprite.CurrentSprite;  
			
				// Texel size times rect size, over the second untrimmed bounds entry: texel 0.01
				// and width 200 give 2, and over 1 that gives scale.x 2.
				Vector2 scaledSize = new Vector2(def.texelSize.x*rectTransform.rect.width, def.texelSize.y*rectTransform.rect.height);
 				Vector3 orgSize = def.untrimmedBoundsData[1];
				 Vector3 scaleFactor = new Vector3(scaledSize.x/orgSize.x, scaledSize.y/orgSize.y, 1.0f);  // calculate scale factor
 				_sprite.scale = scaleFactor; // apply       
			}			                                        
		}
	}
}
