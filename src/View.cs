/*
 * Base class for views, with virtual lifecycle hooks that subclasses override. Show slides in from
 * the left by default, and Dismiss runs AfterDismiss and then the callback.
 */
using System;
using UnityEngine;

/// <summary>
/// Handle UI workflow and buisness logic.
/// </summary>
public class View : UIComponent
{
	[HideInInspector]
	public ViewIdentifier viewIdentifier;

	/// <summary>
	/// The default completes immediately, and a null callback is allowed.
	/// </summary>
	public virtual void PreSetup(Action onComplete = null){
		if (onComplete != null)
			onComplete();
	}

	public virtual void Setup(object obj = null){}

	public virtual void LateSetup(){}

	public virtual void Show(Action onComplete = null)
	{
		WalkInFromLeft(onComplete);
	}

	public virtual void AfterShow(){}

	public virtual void Dismiss(Action onComplete = null, ViewIdentifier nextViewID = ViewIdentifier.NULL)
	{
		AfterDismiss();
		if (onComplete != null)
			onComplete();
	}

	public virtual void AfterDismiss(){}
	public virtual void Back(){}

}
