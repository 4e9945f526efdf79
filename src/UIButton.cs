/*
 * Sets up a Button with a click callback, a click sound, press feedback and an optional label. Tap
 * and long tap share the callback, the sound plays on tap only, and pressing either swaps to
 * pressedSpriteName or dims the sprite.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Button))]
public class UIButton : UIComponent
{
    public const string blueSpriteName = "Button_BG_Blue";
    public const string yellowSpriteName = "Button_BG_Yellow";
    public const string redSpriteName = "Button_BG_Red";
    public const string purpleSpriteName = "Button_BG_Purple";

    public Button button;
    public TextMesh text;
    public tk2dBaseSprite sprite;

    protected Color originColor;
    public string pressedSpriteName;
    protected string originSpriteName;

    public SFX_ID sfxID = SFX_ID.UI_Click;

    public virtual void Setup(Action onClick, string label = "")
    {
        // Handlers are assigned, not added, so calling Setup again replaces earlier ones; the
        // sound runs after onClick.
        button.OnTap = onClick;
        button.OnLongTap = onClick;
		if(sfxID != SFX_ID.NONE)
        	button.OnTap += () => { AudioController.PlaySFX(sfxID, null); };
        if (!string.IsNullOrEmpty(pressedSpriteName))
        {
            originSpriteName = sprite.CurrentSprite.name;

            button.OnFingerDown = () => { sprite.SetSprite(pressedSpriteName); };
            button.OnFingerUp = (pos) => { sprite.SetSprite(originSpriteName); };
        }
        else
        {
            button.OnFingerDown = () =>
            {
                // Colour is saved on each press so release restores it; dimming to 75% keeps the
                // alpha.
                originColor = sprite.color;
                sprite.color = new Color(0.75f, 0.75f, 0.75f, originColor.a);
            };
            button.OnFingerUp = (pos) => { sprite.color = originColor; };
        }

        if (text != null)
        {
            if (string.IsNullOrEmpty(label))
            {
                text.gameObject.SetActive(false);
            }
            else
            {
                text.gameObject.SetActive(true);
                TextControl.SetText(text, label);
            }
        }
    }

    public virtual void Activate()
    {
        enabled = true;
    }

    public virtual void Deactivate()
    {
        enabled = false;
    }

    /// <summary>
    /// Unity calls Reset in the editor when the component is added or reset; only unset references
    /// are filled.
    /// </summary>
    private void Reset()
    {
        if (!button)
            button = GetComponent<Button>();
        if (!text)
            text = GetComponentInChildren<TextMesh>();
        if (!sprite)
            sprite = GetComponent<tk2dBaseSprite>();
    }
}
