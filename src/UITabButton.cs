/*
 * Toggle tab button. Setup hooks the Button's tap, long-tap and finger events, so a tap flips
 * isOn, swaps the sprite and text colour through Switch and reports the new state, while the
 * sprite darkens during a press. Switch applies a state directly; SwitchAnimation fades the sprite
 * to black, applies the state and fades back.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(Button))]
public class UITabButton : UIComponent 
{
	public int id;      

    public Button button;
    public TextMesh text;
    public tk2dBaseSprite sprite;

    private Color originColor;
	public string onSpriteName;
	public string offSpriteName;
	public bool isOn;

    /// <summary>
    /// Texts shown for each state; an empty one makes Switch keep the current text.
    /// </summary>
    private string _onText = string.Empty;
    private string _offText = string.Empty;

    public Color onTextColor = new Color(1.0f, 1.0f, 1.0f, 1f);
    public Color offTextColor = new Color(0.75f, 0.75f, 0.75f, 1f);

    private System.Action<bool> OnSwitch;

	/// <summary>
	/// Starts with onText as the visible label.
	/// </summary>
	public virtual void Setup( string onText, string offText, System.Action<bool> in_onSwitch = null )
	{
		_onText = onText;
		_offText = offText;
		
		Setup( _onText, in_onSwitch );
	}

	public virtual void Setup( string label = null, System.Action<bool> in_onSwitch = null )
	{
 		if (button != null)
        {
            // The handlers below are added to the Button; nothing here removes them.
            button.cd_time = 0.1f;
            OnSwitch = in_onSwitch;

            System.Action onTap = null;

            // The same toggle runs for tap and long tap; only a plain tap plays the click sound.
            onTap += () =>
	        {
				Switch( !isOn );

	            if( OnSwitch != null )
	            {
	                OnSwitch( isOn );
	            }	            
	        };

	        button.OnTap += onTap;
	        button.OnLongTap += onTap;

            button.OnTap += () => {

                AudioController.PlaySFX(SFX_ID.UI_Click);
            };

            button.OnFingerDown += () => {

                // The colour before the press is saved and restored on release; the darkened tint
                // keeps the original alpha.
                originColor = sprite.color;
                sprite.color = new Color(0.75f, 0.75f, 0.75f, originColor.a);
            };

            button.OnFingerUp += (Vector3 pos) => {

                sprite.color = originColor;
            };
        }

		if (text != null)
		{
			// A null or empty label hides the text object.
			if( string.IsNullOrEmpty( label ) )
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

	/// <summary>
	/// Sets isOn and applies the matching sprite and text colour; OnSwitch is called only when
	/// withCallback is true, while taps report through the handler made in Setup.
	/// </summary>
	public void Switch( bool toOn, bool withCallback = false )
	{
		isOn = toOn;
		if (toOn)
		{
            sprite.SetSprite(onSpriteName);
            if (text != null)
            {
                text.color = onTextColor;
				if( !string.IsNullOrEmpty( _onText ) )
				{
					TextControl.SetText(text, _onText);
				}
            }
		}
		else
		{
			sprite.SetSprite(offSpriteName);
            if (text != null)
            {
                text.color = offTextColor;
            }
			
			if( !string.IsNullOrEmpty( _offText ) )
			{
				TextControl.SetText(text, _offText); 
			}
		}

		if( withCallback && OnSwitch != null )
		{
			OnSwitch( isOn );
		}
	}

	/// <summary>
	/// Applies the current state's sprite and text again without changing the state.
	/// </summary>
	public void Switch() { Switch(isOn); }

    /// <summary>
    /// Each half takes 0.3 seconds; the tint replaces the sprite colour with opaque grey levels and
    /// ends at white.
    /// </summary>
    public void SwitchAnimation(bool toOn, System.Action onComplete = null, bool withCallback = false)
    {
        Common.iTweenChange(this.gameObject, 0.3f, (f)=> {
            f = 1 - f;
            Color col = new Color(f, f, f, 1f);
            sprite.color = col;
        },()=> {
            // Switch runs at the dark midpoint and again at the end.
            Switch(toOn, withCallback);
            Common.iTweenChange(this.gameObject, 0.3f, (f) => {
                Color col = new Color(f, f, f, 1f);
                sprite.color = col;
            }
            , () => {
                Switch(toOn, withCallback);
                if (onComplete != null)
                    onComplete();
            });
        });
    }

	/// <summary>
	/// Unity calls Reset when the component is added or reset in the editor; it fills only the
	/// references that are still unset.
	/// </summary>
	private void Reset()
	{
		if( !button ) { button = GetComponent<Button>(); }
		if( !text ) { text = GetComponentInChildren<TextMesh>(); }
		if( !sprite ) { sprite = GetComponent<tk2dBaseSprite>(); }
	}
}
