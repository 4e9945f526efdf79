/*
 * Sends gesture calls to Button components under the pointer. FingerDown raycasts once and keeps
 * the hit buttons in a static list. Tap, Swipe, Hold and Drag act on that stored list without
 * testing again, and FingerUp notifies the buttons and clears the list, so FingerDown must come
 * first in each gesture. LongTap and Drop raycast again at their own position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Game;
using UnityEngine;

public static class iTouch {

	public static bool tapEnable = true;

	/// <summary>
	/// Null until the first FingerDown, so every method that walks it requires one to have run.
	/// </summary>
	private static List<Button> buttons;
	
	public static void FingerDown(Vector3 pos)
	{
		Vector3 worldPos = Vector3.zero;
		buttons = GetHitObjects(pos, out worldPos);

		foreach (Button button in buttons)
		{
			if (button != null && button.enabled && button.OnFingerDown != null)
			{
				button.OnFingerDown();
			}
		}

		// Creates a tap effect under the UI root at the point where the ray starts.
		GameObject vfx = ZALLALOR_ResourcesController.Create(PrefabID.Vfx_Tap, GameBase.GetUIRoot_T());

		Vector3 relativePos = GameBase.GetUIRoot_T().InverseTransformPoint(worldPos);
		// z is forced to a fixed depth and only x and y come from the touch.
		relativePos.z = -6000f; 
		vfx.transform.localPosition = relativePos;
		
	}

	public static void FingerUp(Vector3 pos)
	{
		foreach (Button button in buttons)
		{
			if (button != null && button.enabled && button.OnFingerUp != null)
			{
				button.OnFingerUp(pos);
			}
		}

		buttons.Clear();
	}

	public static void Tap()
	{
		if (tapEnable == false)
		{
			return;
		}
		
		foreach (Button button in buttons)
		{
			// A button in cooldown is skipped; setting inCD before OnTap means taps arriving
			// within cd_time of this one are ignored.
			if (button != null && button.enabled && button.OnTap != null && !button.inCD)
			{
                // 더블터치방지
                button.inCD = true;
				button.OnTap();
			}
		}

	}

	public static void Swipe(Vector3 deltaPos)
	{
		foreach (Button button in buttons)
		{
			if (button != null && button.enabled && button.OnSwipe != null)
			{
				button.OnSwipe(new Vector2(deltaPos.x, deltaPos.y));
			}
		}
	}
	

	public static void LongTap(Vector3 pos)
	{
		Vector3 worldPos = Vector3.zero;
		List <Button> LT_buttons = GetHitObjects(pos, out worldPos);
		
		// Only buttons hit both at the press and at the release get OnLongTap; pressing on A and
		// releasing over B fires neither.
		List <Button> sameButtons = new List<Button>();
		foreach (Button button1 in buttons)
		{
			foreach (Button button2 in LT_buttons)
			{
				if (button1.Equals(button2))
				{
					sameButtons.Add(button1);
					break;
				}
			}
		}
		
		foreach (Button button in sameButtons)
		{
			if (button != null && button.enabled && button.OnLongTap != null)
			{
				button.OnLongTap.Invoke();
			}
		}
	}

	public static void Hold()
	{
		foreach (Button button in buttons)
		{
			if (button != null && button.enabled && button.OnHold != null)
			{
				button.OnHold();
			}
		}
	}
	
	public static void Drag(Vector3 pos, Vector3 deltaPos)
	{
		Vector3 worldPos = Vector3.zero;
		Ray ray = Camera.main.ScreenPointToRay(pos);
		// The drag position passed on is the ray origin for pos.
		worldPos = ray.origin;
		
		foreach (Button button in buttons)
		{
			if (button != null && button.enabled && button.OnDrag != null)
			{
				button.OnDrag(worldPos, new Vector2(deltaPos.x, deltaPos.y));
			}
		}
	}


	public static void Drop(Vector3 pos, DraggableButton button, System.Action onItemDropped)
	{
		Vector3 worldPos = Vector3.zero;
		// Uses its own hits at the drop point, not the list stored by FingerDown.
		List<Button> buttons = GetHitObjects(pos, out worldPos);

		foreach (Button button2 in buttons)
		{
			if (button2 != null && button2.enabled && button2.OnDropIn != null)
			{
				button2.OnDropIn(button, onItemDropped);
			}
		}
	}

	public static List<Button> GetHitObjects(Vector3 pos, out Vector3 worldPos)
	{
		List<Button> buttons = new List<Button>();
		
		Ray ray = Camera.main.ScreenPointToRay(pos);
		worldPos = ray.origin;
		RaycastHit [] hits = Physics.RaycastAll(ray);

		// Sorted by descending z and then read from the end, so buttons come in ascending z order.
		List<RaycastHit> orderedHits = hits.OrderByDescending(hit => hit.transform.position.z).ToList();
		
		if (orderedHits.Count > 0)
		{
			Button button = null;
			for(int i = orderedHits.Count - 1; i >= 0; i--)
			{
				button = orderedHits[i].transform.gameObject.GetComponent<Button>();
				if (button != null)
				{
					buttons.Add(button);
					// A blocker is included and ends the scan; for hits at z 1, 5 (blocker) and
					// 10, the result is the buttons at 1 and 5 only.
					if (button.isBlocker)
					{
						break;
					}
				}
			}
		}

		return buttons;
	}

}
