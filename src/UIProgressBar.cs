/*
 * Progress bar that shows a value from 0 to 1 by setting the width or height of a sliced
 * foreground sprite, with an optional text label. SetProgress applies a value at once. ChangeValue
 * animates in two 1.5 second steps: a flashing copy of the foreground first grows or shrinks to
 * the new value, then the real foreground follows and the copy is destroyed. current_t keeps the
 * old value until the whole animation ends, so both steps interpolate from the same start.
 * contentMin and contentMax hold the integers for the current/max label.
 */
using System;
using UnityEngine;

public class UIProgressBar : UIComponent
{
    /// <summary>
    /// Label format that ChangeValue animates; NONE leaves the label text alone.
    /// </summary>
    public enum DescType
    {
        NONE = 0,
        percent,    //%數
        intOverint,  //例如40/60
    }

    /// <summary>
    /// Sprite length along the bar's axis at progress 0; maxValue is the length at 1.
    /// </summary>
    public float minValue;
    public float maxValue;
    /// <summary>
    /// Last committed progress, clamped to 0..1.
    /// </summary>
    private float current_t;
    public tk2dSlicedSprite foreground;
    public tk2dSlicedSprite background;
    /// <summary>
    /// Temporary copy of foreground made by PlayAnimation; destroyed when the animation ends or a
    /// new ChangeValue starts.
    /// </summary>
    private tk2dSlicedSprite anim_foreground;
    public TextMesh label;
    /// <summary>
    /// Axis that _UpdateSprite resizes; set on each SetProgress call and reused by ChangeValue.
    /// </summary>
    private DirectionAxis direction;

    private int contentMax;
    private int contentMin;

    /// <summary>
    /// Sets progress immediately; a null or empty text hides the label, any other text shows it.
    /// </summary>
    public void SetProgress(float t, string text, DirectionAxis in_direction=DirectionAxis.Horizontal)
    {
        current_t = Mathf.Clamp01(t);

        direction = in_direction;

        if (label != null)
        {
            if (string.IsNullOrEmpty(text))
            {
                label.gameObject.SetActive(false);
            }
            else
            {
                label.gameObject.SetActive(true);
                TextControl.SetText(label, text);
            }
        }

		_UpdateSprite(foreground, t);
    }

	public void SetProgress(float t, DirectionAxis direction = DirectionAxis.Horizontal)
    {
        SetProgress( t, null, direction );
    }

	/// <summary>
	/// Example: 40 of 60 gives t of about 0.667 and the label "40/60"; the pair is stored so a
	/// later intOverint ChangeValue counts from 40.
	/// </summary>
	public void SetProgress_WithLabel(int current, int max, DirectionAxis direction = DirectionAxis.Horizontal)
    {
        float t = ( float )current / ( float )max;
        contentMin = current;
        contentMax = max;
        string text = current + "/" + max;

        SetProgress( t,  text, direction );
    }

	/// <summary>
	/// Takes a whole percent, so 75 gives t 0.75 and "75%"; contentMin and contentMax are not
	/// changed.
	/// </summary>
	public void SetProgress_WithLabel(int percent, DirectionAxis direction = DirectionAxis.Horizontal)
    {
        float t = percent / 100f;
        string text = percent + "%";

        SetProgress( t, text, direction );
    }

    /// <summary>
    /// Linear: with minValue 10, maxValue 210 and t 0.5, the length is 110; the other dimension is
    /// kept.
    /// </summary>
    private void _UpdateSprite(tk2dSlicedSprite sprite, float t)
    {
        if( direction == DirectionAxis.Horizontal )
        {
		    sprite.dimensions = new Vector2( Mathf.Lerp( minValue, maxValue, t), sprite.dimensions.y );
        }
        else
        {
            sprite.dimensions = new Vector2( sprite.dimensions.x, Mathf.Lerp( minValue, maxValue, t) );
        }
    }

    /// <summary>
    /// Sets the integers that the intOverint label of ChangeValue counts with, without moving the
    /// bar.
    /// </summary>
    public void SetIntMin_Max( int min , int max )
    {
        contentMin = min;
        contentMax = max;
    }

    public void ChangeValue( float t , DescType descType = DescType.NONE , Action onComplete = null )
    {
        // Clamped first; if the value equals the committed one, onComplete runs at once and
        // nothing animates.
        t = Mathf.Clamp01( t );    
		
        if ( current_t == t)
        {            
            if( onComplete != null )
            {
                onComplete();
            }     

			return;
        }

        Action<float> updateTextAction = null;

    //如果是這兩種顯示類型就會有自帶的文字狀態改變
        if (descType > DescType.NONE && label != null )
        {
            if (descType == DescType.intOverint)
            {
                int curContentMin = contentMin;
                // Target count from the fraction: contentMax 60 and t 0.5 give 30. contentMin is
                // updated now, before the animation plays.
                int newContentMin = Mathf.FloorToInt(contentMax * t);

                contentMin = newContentMin;

                updateTextAction += (newVal) => 
                {
                    TextControl.SetText(label, Mathf.FloorToInt(Mathf.Lerp(curContentMin, newContentMin, newVal)) + "/" + contentMax);
                }
                ;
            }
            else if( descType == DescType.percent )
            {
                updateTextAction += (newVal) => {
                    // Receives the interpolated bar progress itself, so 0.42 shows "42%".
                    TextControl.SetText(label, Mathf.FloorToInt((newVal / 1f) * 100f) + "%");
                }
                ;
            }
        }
        
        // 清除現有的動畫前景和動畫
        if( anim_foreground != null )
        {
            // Removes a copy left by an unfinished earlier call; the tweens on foreground and on
            // this object are stopped next, so that older animation cannot complete and overwrite
            // current_t.
            GameObject.Destroy( anim_foreground.gameObject );
        }

        if( foreground != null )
        {
            iTween.Stop( foreground.gameObject );
        }

        iTween.Stop( this.gameObject );

        // Chooses which depth side PlayAnimation puts the copy on.
        bool isUp = t > current_t ;

        //經驗條動畫
        PlayAnimation( t, isUp, () => {
                                        // Second step, once the copy has reached t: the real
                                        // foreground moves from current_t to t over 1.5 seconds.
                                        Common.iTweenChange(foreground.gameObject, 1.5f, ( newVal )=> { 
                                                                                                            _UpdateSprite( foreground, Mathf.Lerp( current_t, t, newVal ) ); 

                                                                                                            if ( updateTextAction != null)
                                                                                                            {
                                                                                                                updateTextAction( Mathf.Lerp( current_t, t, newVal ));
                                                                                                            }
                                                            },   
                                        () => 
                                        { 
                                            // Committed only here, so an interrupted animation
                                            // leaves current_t at the old value and the next call
                                            // starts from there.
                                            current_t = t;

                                            iTween.Stop( foreground.gameObject );
                                            iTween.Stop( this.gameObject );
                                            iTween.Stop( anim_foreground.gameObject );
                                            GameObject.Destroy( anim_foreground.gameObject );

                                            if( onComplete != null )
                                            {
                                                onComplete();
                                            }
                                        });
                                       }  
        );
    }

    private void PlayAnimation( float new_t, bool isUp, System.Action onComplete = null )
    {
        // 建立一個動畫前景來做隱藏動畫
        anim_foreground = ResourcesController.Create<tk2dSlicedSprite>( foreground.gameObject );
        anim_foreground.transform.SetParent( this.transform );
        anim_foreground.transform.localPosition = foreground.transform.localPosition;

        // The copy's children are removed so it shows only the sprite itself.
        foreach( Transform child in anim_foreground.transform )
        {
            GameObject.Destroy( child.gameObject );
        }

        // The copy sits 2 units from the foreground in z, on opposite sides for rising and falling
        // values.
        float offsetZ = isUp == true ? 2f : -2f;
        anim_foreground.transform.position = foreground.transform.position + new Vector3( 0f, 0f, offsetZ );

        // First step: the copy goes from current_t to new_t over 1.5 seconds on a tween owned by
        // this GameObject, and then onComplete starts the second step.
        Common.iTweenChange( this.gameObject, 1.5f, ( newVal ) => 
        {
            if( anim_foreground.gameObject != null )
            {
                _UpdateSprite( anim_foreground, Mathf.Lerp( current_t, new_t, newVal ));
            }
        }, 
         () => 
        {
            if( onComplete != null )
            {
                onComplete();
            }
        });    

        // Meanwhile the copy's tint ping-pongs between white and black every 0.5 seconds at full
        // alpha until the copy is destroyed.
        iTween.ValueTo( anim_foreground.gameObject, iTween.Hash( "from", 1f, 
                                         "to", 0f, 
                                         "onupdate", (System.Action<object>)( (newVal) => 
                                                                               {
                                                                                if (anim_foreground.gameObject != null)
                                                                                {
                                                                                   float alpha = (float)newVal;
                                                                                    anim_foreground.color = new Color( alpha, alpha, alpha, 1f );
                                                                                }
                                                                               }),
                                         "time", 0.5f,
                                         "looptype", iTween.LoopType.pingPong
        ));
    }
}
