/*
 * Holds touch callbacks as static fields that any code can assign, with helpers to clear them one
 * at a time or all together. TouchDetector raises OnFingerDown, OnFingerUp and OnFingerMove and
 * calls ClearAllEvent at the end of each touch.
 */
using System;
using Game;
using UnityEngine;

public class TouchEvent : MonoBehaviour {

	public static System.Action OnFingerDown;
	public static System.Action OnFingerUp;
	public static System.Action<Vector2> OnFingerMove;
	
	public static System.Action<Vector2> OnTap;
	public static System.Action<Vector2, Vector2> OnSwipe;
	public static System.Action<Vector2, float> OnLongTap;
	public static System.Action<Vector2, float> OnDrag;

	public static void ClearOnFingerDown()
	{
		OnFingerDown = null;
	}

	public static void ClearOnFingerUp()
	{
		OnFingerUp = null;
	}

	public static void ClearOnFingerMove()
	{
		OnFingerMove = null;
	}

	public static void ClearOnTap()
	{
		OnTap = null;
	}

	public static void ClearOnSwipe()
	{
		OnSwipe = null;
	}

	public static void ClearOnLongTap()
	{
		OnLongTap = null;
	}

	public static void ClearOnDrag()
	{
		OnDrag = null;
	}

	/// <summary>
	/// Sets all seven callbacks to null, including the ones TouchDetector does not raise.
	/// </summary>
	public static void ClearAllEvent()
	{
		ClearOnFingerDown();
		ClearOnFingerUp();
		ClearOnFingerMove();
		ClearOnTap();
		ClearOnSwipe();
		ClearOnLongTap();
		ClearOnDrag();
	}

}
