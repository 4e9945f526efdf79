/*
 * Base behaviour for the 2D UI pieces. It keeps a hand-set width and height for layout, and it
 * wraps iTween motion, scale and fade effects on this GameObject and on the sprites and text
 * meshes listed in its alpha groups. Each animation first stops the tweens already running on the
 * GameObject, so a new effect replaces the previous one, and each takes an optional completion
 * callback. WalkIn and WalkOut share fromPos and toPos, so a WalkOut after a WalkIn returns to
 * where the WalkIn started, unless a WalkOutTo variant overwrites fromPos first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Game;

public class UIComponent : MonoBehaviour
{
    public int UIID;

    /// <summary>
    /// Sprites faded by FadeIn, FadeOut and SetAlpha; their order must match originAlpha, which is
    /// indexed in parallel.
    /// </summary>
    public List<tk2dBaseSprite> alphaGroup = new List<tk2dBaseSprite>();

    /// <summary>
    /// Text meshes faded alongside the sprites; their alpha is set straight to the fade value, not
    /// scaled by a stored original.
    /// </summary>
    public List<TextMesh> alphaTextGroup = new List<TextMesh>();

    /// <summary>
    /// Layout size read by GetRect; set by hand or by subclasses, rescaled by ScaleTransformTo but
    /// not by the tween-based scale effects.
    /// </summary>
    public float width;
    public float height;
    
    /// <summary>
    /// Alpha of each alphaGroup sprite as FadeIn first found it; filled once while empty and never
    /// cleared here.
    /// </summary>
    private List<float> originAlpha = new List<float>();

    /// <summary>
    /// Cache behind rectT, filled on first access.
    /// </summary>
    private RectTransform _rectT;

#region 魔改過的 World Pos 比較好用 罒灬罒
    /// <summary>
    /// Start point of the last WalkIn, reused as the target of WalkOut; the WalkOutTo helpers
    /// overwrite it.
    /// </summary>
    private Vector3 fromPos = new Vector3(-1f, -1f, -1f);
    /// <summary>
    /// Target of WalkIn; it keeps its previous value when a new move is too short (see WalkIn).
    /// </summary>
    private Vector3 toPos = new Vector3(1f, 1f, 1f);
#endregion
#region - CommonFunction -
    /// <summary>
    /// The rect origin is the world x and y of the transform, so it follows neither pivot nor scale
    /// unless width and height were updated to match.
    /// </summary>
    public Rect GetRect()
    {
        return new Rect( transform.position.x, transform.position.y, width, height ); // width / height 都是手動設定更改的
    }

    /// <summary>
    /// The sizes are divided by the current localScale, so a current scale of zero on an axis makes
    /// the size on that axis infinite or NaN.
    /// </summary>
    public void ScaleTransformTo( float targetSize )
    {
        // The stored size is rescaled from the current scale, so it follows localScale: width 100
        // scaled to 2 and then to 2 again stays 200.
        width *= targetSize / transform.localScale.x;
        height *= targetSize / transform.localScale.y;
        // Only x and y follow targetSize; z is reset to 1.
        transform.localScale = new Vector3( targetSize, targetSize, 1f );
    }

	/// <summary>
	/// Per-axis form: width follows targetSize.x and height follows targetSize.y, so width 100 at
	/// scale 1 becomes 150 for x 1.5.
	/// </summary>
	public void ScaleTransformTo( Vector2 targetSize )
    {
        width *= targetSize.x / transform.localScale.x;
        height *= targetSize.y / transform.localScale.y;
        transform.localScale = new Vector3( targetSize.x, targetSize.y, 1f );
    }

    /// <summary>
    /// Queues action to run after the current frame is rendered; StartCoroutine needs this
    /// GameObject active, and the coroutine ends if the object is disabled first.
    /// </summary>
    public void RunWhenEndOfFrame( System.Action action )
    {
        StartCoroutine( _RunEndOfFrame( action ) );
    }

    private IEnumerator _RunEndOfFrame( System.Action action )
    {
        yield return new WaitForEndOfFrame();
        // A null action just lets the coroutine finish.
        if (action != null) 
            action();
    }

    #endregion
    /// <summary>
    /// Lazily cached RectTransform; if the GameObject has none, the cache stays null and
    /// GetComponent is retried on every access.
    /// </summary>
    public RectTransform rectT
    {
        get
        {
            if( _rectT == null )
            {
                _rectT = GetComponent<RectTransform>();
            }

            return _rectT;
        }
    }

#region - Basic Function -
	/// <summary>
	/// Snaps to from at once, then tweens the world position to to over time seconds with ease-in
	/// cubic; unlike WalkIn, it leaves fromPos and toPos alone.
	/// </summary>
	public void Move(Vector3 from, Vector3 to, float time, System.Action onComplete = null)
	{
		// Stopping first keeps an earlier move or scale tween on this object from fighting this
		// one.
		iTween.Stop( this.gameObject );
			
		gameObject.transform.position = from;
		// The completion wrapper ignores the value iTween passes and calls the optional
		// parameterless callback.
		iTween.MoveTo( this.gameObject, iTween.Hash( 
		                                            "position", to,
		                                            "time", time,
		                                            "islocal", false,
		                                            "easetype", iTween.EaseType.easeInCubic,
													"oncomplete", (System.Action<object>)( (newVal)=>{
																								if (onComplete != null)
																									onComplete();
																							  })
		                                            ));
	}

	public void WalkIn(Vector3 from, Vector3 to, System.Action onComplete = null)
	{
		// Default duration of 0.3 seconds.
		WalkIn( 0.3f, from, to, onComplete );
	}

	public void WalkIn(float time, Vector3 from, Vector3 to, System.Action onComplete = null)
	{
#region 魔改過的 World Pos 比較好用 罒灬罒
        // from is saved so a later WalkOut can return here.
        fromPos = from;
        // Only a move longer than about 0.32 units (squared length above 0.1) replaces toPos;
        // otherwise the previous toPos, or (1,1,1) if none was set, stays the target. For example,
        // (0,0,0) to (0.2,0,0) has squared length 0.04, so toPos is kept.
        if ((to - from).sqrMagnitude > 0.1f)
        {
            toPos = to;
        }
#endregion
        iTween.Stop( this.gameObject );
		
        // Placed at fromPos, which now equals from.
        gameObject.transform.position = fromPos;
        iTween.MoveTo( this.gameObject, iTween.Hash( 
		                                            "position", toPos,
		                                            "time", time,
		                                            "islocal", false,
		                                            "easetype", iTween.EaseType.easeInCubic,
													"oncomplete", (System.Action<object>)( (newVal)=>{
																										if (onComplete != null)
																											onComplete();
																							               })
		                                            ));
	}

    /// <summary>
    /// Tweens back to fromPos in 0.3 seconds from wherever the object is now, without snapping
    /// first.
    /// </summary>
    public void WalkOut(System.Action onComplete = null)
    {
        iTween.Stop(this.gameObject);
        iTween.MoveTo(this.gameObject, iTween.Hash(
                                                    "position", fromPos,
                                                    "time", 0.3f,
                                                    "islocal", false,
                                                    "easetype", iTween.EaseType.easeInCubic,
                                                    "oncomplete", (System.Action<object>)((newVal) =>
                                                                                                    {
                                                                                                        if (onComplete != null)
                                                                                                            onComplete();
                                                                                                    })
                                                    ));
    }

    #region walk from
    /// <summary>
    /// Each WalkInFrom variant takes a start coordinate on one axis from
    /// GameBase.GetAnimWorldPosition, keeps the other two axes, and ends at the current position,
    /// so the object must already sit at its final place when called.
    /// </summary>
    public void WalkInFromLeft(System.Action onComplete = null) { WalkIn(new Vector3(GameBase.GetAnimWorldPosition(Direction.Left), gameObject.transform.position.y, gameObject.transform.position.z), gameObject.transform.position, onComplete); }
    public void WalkInFromRight(System.Action onComplete = null) { WalkIn(new Vector3(GameBase.GetAnimWorldPosition(Direction.Right), gameObject.transform.position.y, gameObject.transform.position.z), gameObject.transform.position, onComplete); }
    public void WalkInFromTop(System.Action onComplete = null) { WalkIn(new Vector3(gameObject.transform.position.x, GameBase.GetAnimWorldPosition(Direction.Up), gameObject.transform.position.z), gameObject.transform.position, onComplete); }
    public void WalkInFromBottom(System.Action onComplete = null) { WalkIn(new Vector3(gameObject.transform.position.x, GameBase.GetAnimWorldPosition(Direction.Down), gameObject.transform.position.z), gameObject.transform.position, onComplete); }
    /// <summary>
    /// The _Half variants pass true to GetAnimWorldPosition to get a different start coordinate on
    /// the same axis.
    /// </summary>
    public void WalkInFromLeft_Half(System.Action onComplete = null) { WalkIn(new Vector3(GameBase.GetAnimWorldPosition(Direction.Left, true), gameObject.transform.position.y, gameObject.transform.position.z), gameObject.transform.position, onComplete); }
    public void WalkInFromRight_Half(System.Action onComplete = null) { WalkIn(new Vector3(GameBase.GetAnimWorldPosition(Direction.Right, true), gameObject.transform.position.y, gameObject.transform.position.z), gameObject.transform.position, onComplete); }
    public void WalkInFromTop_Half(System.Action onComplete = null) { WalkIn(new Vector3(gameObject.transform.position.x, GameBase.GetAnimWorldPosition(Direction.Up, true), gameObject.transform.position.z), gameObject.transform.position, onComplete); }
    public void WalkInFromBottom_Half(System.Action onComplete = null) { WalkIn(new Vector3(gameObject.transform.position.x, GameBase.GetAnimWorldPosition(Direction.Down, true), gameObject.transform.position.z), gameObject.transform.position, onComplete); }
    #endregion
    #region walk to
    /// <summary>
    /// Each WalkOutTo variant sets fromPos to the edge coordinate on one axis, keeps the current
    /// other axes, and then tweens there through WalkOut.
    /// </summary>
    public void WalkOutToLeft(System.Action onComplete = null) { fromPos = new Vector3(GameBase.GetAnimWorldPosition(Direction.Left), gameObject.transform.position.y, gameObject.transform.position.z); WalkOut(onComplete); }
    public void WalkOutToRight(System.Action onComplete = null) { fromPos = new Vector3(GameBase.GetAnimWorldPosition(Direction.Right), gameObject.transform.position.y, gameObject.transform.position.z); WalkOut(onComplete); }
    public void WalkOutToTop(System.Action onComplete = null) { fromPos = new Vector3(gameObject.transform.position.x, GameBase.GetAnimWorldPosition(Direction.Up), gameObject.transform.position.z); WalkOut(onComplete); }
    public void WalkOutToBottom(System.Action onComplete = null) { fromPos = new Vector3(gameObject.transform.position.x, GameBase.GetAnimWorldPosition(Direction.Down), gameObject.transform.position.z); WalkOut(onComplete); }
    public void WalkOutToLeft_Half(System.Action onComplete = null) { fromPos = new Vector3(GameBase.GetAnimWorldPosition(Direction.Left, true), gameObject.transform.position.y, gameObject.transform.position.z); WalkOut(onComplete); }
    public void WalkOutToRight_Half(System.Action onComplete = null) { fromPos = new Vector3(GameBase.GetAnimWorldPosition(Direction.Right, true), gameObject.transform.position.y, gameObject.transform.position.z); WalkOut(onComplete); }
    public void WalkOutToTop_Half(System.Action onComplete = null) { fromPos = new Vector3(gameObject.transform.position.x, GameBase.GetAnimWorldPosition(Direction.Up, true), gameObject.transform.position.z); WalkOut(onComplete); }
    public void WalkOutToBottom_Half(System.Action onComplete = null) { fromPos = new Vector3(gameObject.transform.position.x, GameBase.GetAnimWorldPosition(Direction.Down, true), gameObject.transform.position.z); WalkOut(onComplete); }
    #endregion

    /// <summary>
    /// Grows from zero to a local scale of (1,1,1) with ease-out back, replacing any earlier scale;
    /// width and height are not changed.
    /// </summary>
    public void ScaleIn(System.Action onComplete = null)
	{
		iTween.Stop( this.gameObject );
		
		gameObject.transform.localScale = Vector3.zero;
		iTween.ScaleTo( this.gameObject, iTween.Hash( 
		                                             "scale", Vector3.one,
		                                             "time", 0.3f,
		                                             "islocal", true,
		                                             "easetype", iTween.EaseType.easeOutBack,
													 "oncomplete", (System.Action<object>)( (newVal)=>{
																										if (onComplete != null)
																											onComplete();
																									})
		                                             ));
	}

	/// <summary>
	/// Shrinks to zero from the current scale with iTween's default easing, since no easetype is
	/// given.
	/// </summary>
	public void ScaleOut(System.Action onComplete = null)
	{
		iTween.Stop( this.gameObject );
		
		iTween.ScaleTo( this.gameObject, iTween.Hash( 
		                                             "scale", Vector3.zero,
		                                             "time", 0.3f,
		                                             "islocal", true,
													 "oncomplete", (System.Action<object>)( (newVal)=>{
																										if (onComplete != null)
																											onComplete();
																									})
		                                             ));
	}

	/// <summary>
	/// Uniform form: 0.5 to 1 becomes (0.5,0.5,0.5) to (1,1,1), z included.
	/// </summary>
	public void ScaleFromTo(float from, float to, System.Action onComplete = null)
	{
		Vector3 fromValue = new Vector3( from, from, from );
		Vector3 toValue = new Vector3( to, to, to );
		
		ScaleFromTo(fromValue, toValue, iTween.EaseType.easeOutBack, onComplete);
	}

	public void ScaleFromTo(Vector3 from, Vector3 to, System.Action onComplete = null)
	{
		ScaleFromTo(from, to, iTween.EaseType.easeOutBack, onComplete);
	}

	/// <summary>
	/// Snaps to from, then tweens the local scale to to in 0.3 seconds with the given easing.
	/// </summary>
	public void ScaleFromTo(Vector3 from, Vector3 to, iTween.EaseType easeType, System.Action onComplete = null)
	{
		iTween.Stop( this.gameObject );
		
		gameObject.transform.localScale = from;
		iTween.ScaleTo( this.gameObject, iTween.Hash( 
		                                             "scale", to,
		                                             "time", 0.3f,
		                                             "islocal", true,
		                                             "easetype", easeType,
		                                             "oncomplete", (System.Action<object>)( (newVal)=>{
		                                                                                                if (onComplete != null)
		                                                                                                    onComplete();
		                                                                                              })
		                                             ));
	}

	public void FadeIn( System.Action onComplete = null )
    {
        // Default duration of 0.3 seconds.
        FadeIn( 0.3f, onComplete );
    }

    public void FadeIn( float time )
    {
        FadeIn( time, null );
    }

    /// <summary>
    /// Fades the groups from transparent up to their recorded alphas.
    /// </summary>
    public void FadeIn(float time, System.Action onComplete)
    { 
        // Originals are captured only while the list is empty, so a FadeIn after SetAlpha or
        // FadeOut restores the first recorded alphas rather than the current ones.
        if( originAlpha.Count <= 0 )
        {
            foreach( tk2dBaseSprite sprite in alphaGroup )
            {
                originAlpha.Add( sprite.color.a );
            }
        }
        
        // Every element is forced to zero first, so the fade starts fully transparent whatever its
        // current state.
        foreach (tk2dBaseSprite sprite in alphaGroup)
        {
            sprite.color = new Color( sprite.color.r, sprite.color.g, sprite.color.b, 0.0f );
        }

        foreach ( TextMesh label in alphaTextGroup )
        {
            TextControl.SetAlpha( label, 0f );
        }

        iTween.Stop( this.gameObject );
        // val is used as fade progress: at val 0.5, a sprite whose recorded alpha is 0.8 gets 0.4,
        // while text gets 0.5.
        Common.iTweenChange(this.gameObject, time, (val) => 
        {
            for (int i = 0; i < alphaGroup.Count; i++)
            {
                // Only alpha changes; the RGB comes from the sprite's current colour.
                Color targetColor = alphaGroup[i].color;
                targetColor.a = val * originAlpha[i];
                alphaGroup[i].color = targetColor;
            }

            for( int i = 0; i < alphaTextGroup.Count; i++ )
            {
                TextControl.SetAlpha( alphaTextGroup[i], val );
            }
        }, 
        ()=> 
            {
                if (onComplete != null)
                    onComplete();
            });
    }

    public void FadeOut( System.Action onComplete = null )
    {
        FadeOut( 0.3f, onComplete );
    }

    public void FadeOut( float time )
    {
        FadeOut( time, null );
    }

    /// <summary>
    /// Fades from the recorded alphas down to zero and sets no starting alpha of its own.
    /// </summary>
    public void FadeOut( float time, System.Action onComplete )
    {
        iTween.Stop( this.gameObject );
        Common.iTweenChange(this.gameObject, time, (val) => 
        {
            for (int i = 0; i < alphaGroup.Count; i++)
            {
                Color targetColor = alphaGroup[i].color;
                // A sprite with a recorded alpha fades from that value; one without, as when
                // FadeIn has never run, has its current alpha multiplied by 1 - val on each
                // update.
                if( i < originAlpha.Count )
                {
                    targetColor.a = (1-val) * originAlpha[i];
                }
                else
                {
                    targetColor.a = targetColor.a * ( 1 - val );
                }
                alphaGroup[i].color = targetColor;
            }

            for( int i = 0; i < alphaTextGroup.Count; i++ )
            {
                // Text goes from 1 to 0 whatever its earlier alpha was.
                TextControl.SetAlpha( alphaTextGroup[i], 1-val );
            }
        }, onComplete );
    }

    /// <summary>
    /// Sets an absolute alpha on every member at once, without touching originAlpha or any running
    /// tween.
    /// </summary>
    public void SetAlpha(float a)
    {
        foreach (tk2dBaseSprite sprite in alphaGroup)
        {

            sprite.color = new Color( sprite.color.r, sprite.color.g, sprite.color.b, a);
        }

        foreach (TextMesh label in alphaTextGroup)
        {
            TextControl.SetAlpha(label, a);
        }
    }
#endregion
}
