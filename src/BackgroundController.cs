/*
 * Switches one full-screen tk2d sprite between four named backgrounds and fades it by setting its
 * alpha from Common.iTweenChange callbacks. Every static method reaches the sprite through the
 * instance registered in Awake, so none of them can run before a BackgroundController has woken.
 * ChangeBackground chains the pieces: it tweens the alpha, then on completion swaps the image with
 * SetBackground and fades back in through Enable(true).
 */
using UnityEngine;

public class BackgroundController :MonoBehaviour
{
    public enum backgroundID {
        normal = 1,
        landing = 2,
        Race_Sunny = 3,
        Race_Cloud = 4
    }

    public tk2dSprite sprite;
    private static BackgroundController _instance;

    public static BackgroundController instance
    {
        get
        {
            return _instance;
        }
    }

    public void Awake(){
        // The last component to wake becomes the shared instance; a static call made before any
        // Awake dereferences null.
        _instance = this;
    }

    public static void Enable(bool withAnimation = false){
        
        // The object is activated before the tween starts so the alpha updates are visible;
        // without animation the alpha is left as it was.
        instance.sprite.gameObject.SetActive(true);
        if (withAnimation)
        {

            Common.iTweenChange(instance.sprite.gameObject, 1, delegate (float f) {
                instance.sprite.color = new Color(1, 1, 1, f);
            }, null);
        }
        
    }

    public static void Disable(bool withAnimation = false)
    {
        // Only the branch without animation deactivates the object; the animated branch leaves it
        // active and drives the alpha with 1-f.
        if (withAnimation)
        {
           
            Common.iTweenChange(instance.sprite.gameObject, 1, delegate (float f) {
                instance.sprite.color = new Color(1, 1, 1, 1-f);
            }, null);
        }
        else
        {
            instance.sprite.gameObject.SetActive(false);
        }
    }




    public static void ChangeBackground(backgroundID id, bool withAnimation = true){

        if (withAnimation)
        {
            Common.iTweenChange(instance.sprite.gameObject, 1, 0, 1f, 0f, iTween.LoopType.none, delegate (float f) {
                instance.sprite.color = new Color(1, 1, 1, f);
            }, delegate () {
 
                // Runs only when the tween completes, so the new image appears through the
                // following Enable fade and not mid-tween.
                SetBackground(id);
                Enable(true);
            });
        }
        else
        {
            SetBackground(id);
        }
    }

    public static void SetBackground(backgroundID id)
    {
        instance.sprite.gameObject.SetActive(true);
        // An id outside the four cases still activates the object but keeps whatever sprite was
        // set before.
        if (id == backgroundID.normal)
        {
            instance.sprite.SetSprite("MainBG");
        }
        else if (id == backgroundID.landing)
        {
            instance.sprite.SetSprite("landingBG");
        }
        else if (id == backgroundID.Race_Sunny)
        {
            instance.sprite.SetSprite("BG_Race_Sunny");
        }
        else if (id == backgroundID.Race_Cloud)
        {
            instance.sprite.SetSprite("BG_Race_Cloudy");
        }
    }
}
