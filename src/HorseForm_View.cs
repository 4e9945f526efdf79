/*
 * Popup that passes a Parameter straight to its HorseForm and adds a close button; it scales root
 * in and out with no fade.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class HorseForm_View : View
{
	public UIComponent root;
	public UIButton closeButton;
	
	public HorseForm form;

	/// <summary>
	/// Values Setup forwards to form.Setup unchanged; obj must be this type.
	/// </summary>
	public class Parameter
	{
		public int myHorseID;
		public List<Data.AttendHorse> horseList = new List<Data.AttendHorse>();
		public Action<List<int>> onSelect;
		public bool canBet;
	}
	
	public override void Setup (object obj = null)
	{
		var param = (HorseForm_View.Parameter)obj;
		
		closeButton.Setup(()=> {
			ViewController.ClosePopupView(viewIdentifier);
		}, string.Empty);
	
		form.Setup(param.myHorseID, param.horseList, param.onSelect, param.canBet);
		
	}
	
	#region show dismiss
	public override void Show(System.Action onComplete = null)
	{
		root.ScaleIn(onComplete);
	}
	public override void Dismiss(System.Action onComplete, ViewIdentifier nextViewID)
	{
		root.ScaleOut(onComplete);
	}
	#endregion

}
