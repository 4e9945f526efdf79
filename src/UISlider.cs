/*
 * Slider made of a background sprite and a DraggableButton handle that moves along one axis. Setup
 * stores the change callback and axis, defaults the movement limits from the background's size
 * and, when midStep is set, builds the snap positions; the handle then calls OnMove as it moves.
 * OnMove reads the handle's local coordinate, pulls it back inside the limits, turns it into a
 * value from 0 to 1, optionally snaps it, positions the handle and reports the value through
 * onChange.
 */
using UnityEngine;

public class UISlider : MonoBehaviour
 {
    public tk2dSlicedSprite background; 
    public DraggableButton unit; 
    /// <summary>
    /// Number of intermediate snap points; 0 or less gives a continuous slider.
    /// </summary>
    public int midStep;
    private float[] stepArray;     
    /// <summary>
    /// Handle travel range in local units; a limit left at 0 is replaced in Setup.
    /// </summary>
    public float limitMin;
    public float limitMax;
    private DirectionAxis direction;

    private System.Action<float> onChange = null;

    /// <summary>
    /// Must run before the handle moves, since OnMove calls onChange without a null check.
    /// </summary>
    public void Setup( System.Action<float> in_onChange , DirectionAxis dir = DirectionAxis.Horizontal )
    {
        onChange = in_onChange;
        direction = dir;

        // With a background 400 wide, limits left at 0 become -200 and 200, centred on the
        // slider's origin.
        float length = dir == DirectionAxis.Horizontal ? background.dimensions.x : background.dimensions.y;

        if (limitMin == 0)
        {
            limitMin = length * -0.5f;
        }

        if (limitMax == 0)
        {
            limitMax = length * 0.5f;
        }

        if (midStep > 0)
        {
            // Built with midStep + 2 as its count; ClampToStep snaps to entries of this array.
            stepArray = Library.MathLib.separateOneInto(midStep + 2, true);
        }

        unit.Setup(direction);
        unit.SetupOnMoveAction(OnMove);
    }

    public void OnMove()
    {
        float t = 0f;
        float pos = 0f;

        if (direction == DirectionAxis.Horizontal)
        {
            Vector3 local_pos = unit.transform.localPosition;
            pos = local_pos.x;

            //超過就彈回來
            if (pos < limitMin || pos > limitMax)
            {
                // An out-of-range handle is pulled back to the nearest limit and reported there
                // without snapping.
                pos = Mathf.Clamp(pos, limitMin, limitMax);
                unit.transform.localPosition = new Vector3(pos, local_pos.y, local_pos.z);

                t = Library.MathLib.percentBetween( pos , limitMin, limitMax);
            }
            else
            {
                t = Library.MathLib.percentBetween( pos , limitMin, limitMax);

                // Inside the range, the handle is either snapped to a step or placed again at the
                // position that t maps to.
                if( midStep > 0 )
                {
                    t = ClampToStep(t);
                }
                else
                {
                    MoveTo(t);
                }
            }
        }
        else
        {
            // Same steps as above, on the local y axis.
            Vector3 local_pos = unit.transform.localPosition;
            pos = local_pos.y;

            //超過就彈回來
            if (pos < limitMin || pos > limitMax)
            {
                pos = Mathf.Clamp(pos, limitMin, limitMax);
                unit.transform.localPosition = new Vector3(local_pos.x, pos, local_pos.z);

                t = Library.MathLib.percentBetween( pos , limitMin, limitMax);
            }
            else
            {
                t = Library.MathLib.percentBetween( pos , limitMin, limitMax);

                if( midStep > 0 )
                {
                    t = ClampToStep(t);
                }
                else
                {
                    MoveTo(t);
                }
            }
            
        }

        // With steps, this is the snapped value rather than the raw position.
        onChange( t );
    }

    /// <summary>
    /// Picks the last entry that origin_t is at or above, or index 0 if there is none, and moves
    /// the handle there; with entries 0, 0.5 and 1, an origin_t of 0.7 gives 0.5.
    /// </summary>
    public float ClampToStep(float origin_t)
    {
        int index = 0;

        for (int i = 0; i < stepArray.Length; i++)
        {
            if( origin_t >= stepArray[i] )
            {
                index = i;
            }
        }

        MoveTo( stepArray[index] );

        return stepArray[index];
    }

    /// <summary>
    /// Maps t back to a coordinate: limits -200 to 200 and t 0.25 give -100; only the coordinate on
    /// the slider's axis changes.
    /// </summary>
    public void MoveTo(float t)
    {
        if (direction == DirectionAxis.Horizontal)
	    {
		    unit.transform.SetLocalX ( Mathf.Lerp( limitMin, limitMax, t)    ); 
	    }
	    else
	    {
		    unit.transform.SetLocalY ( Mathf.Lerp( limitMin, limitMax, t)    ); 
	    }
    }
}
