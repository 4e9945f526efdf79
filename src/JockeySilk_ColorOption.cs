/*
 * A colour swatch that can be selected. Setup stores an ID, looks its colour up in the game
 * database and tints the swatch sprite through the multiply shader. It also wires the button so a
 * tap passes this option to the caller's callback. The isSelected property only swaps the frame
 * sprite and never calls onSelect.
 */
using UnityEngine;
using System;

public class JockeySilk_ColorOption : UIComponent
{	
	public Shader multiplyShader;
	public tk2dSlicedSprite colorSprite;
	public tk2dSlicedSprite frameSprite;

	public UIButton button;

	public const string Frame_Normal = "BG_JSilk";
	public const string Frame_Selected = "BG_JSilk_Selected";

	// Runtime Data
	[HideInInspector] public int colorID = -1;
	[HideInInspector] public Color color = Color.white;

	public Action<JockeySilk_ColorOption> onSelect;

	private bool _isSelected;

	public void Setup(int id, Action<JockeySilk_ColorOption> onClick = null)
	{
		colorID = id;

		colorSprite.GetRenderer().material.shader = multiplyShader;

		// An ID missing from the dictionary falls back to white, so the swatch still draws,
		// untinted.
		if(Game.Database.jockeySilkColorDict.ContainsKey(id))
		{
			color = Game.Database.jockeySilkColorDict[id];
			colorSprite.color = Game.Database.jockeySilkColorDict[id];
		}
		else
		{
			color = Color.white;
			colorSprite.color = Color.white;
		}

		onSelect = onClick;
		// The lambda checks the captured onClick but calls the onSelect field, so passing null
		// makes taps do nothing.
		button.Setup(()=>{ if(onClick != null) onSelect(this); });
		// Setup always ends in the unselected state, showing the normal frame.
		isSelected = false;	
	}

	public bool isSelected
	{
		get{ return _isSelected; }
		set
		{
			_isSelected = value;
			if(value)
			{
				frameSprite.SetSprite(Frame_Selected);
			}
			else
			{
				frameSprite.SetSprite(Frame_Normal);
			}
		}
	}
}
