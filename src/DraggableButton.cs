using System;
using UnityEngine;

/// <summary>
/// A Button that can be picked up and dropped on another Button (iTouch.Drop hands it to the
/// target's OnDropIn together with OnItemDrop, which the target runs to accept the drop).
/// In a ScrollView, a drag along the scroll axis is left to the view; a drag across it, or any
/// drag when the view cannot scroll, picks the item up. The carried object is a copy of the
/// shadow template when there is one, otherwise the button itself, which goes back to its place
/// after the drop. In axis mode (a slider handle) the button only slides along the axis.
/// </summary>
public class DraggableButton : Button
{
	private ScrollView _scrollView;
	public ScrollView scrollView
	{
		get { return _scrollView; }
	}

	public Action OnItemDrop;
	/// <summary>
	/// With a shadow the original stays in place while its shadow is carried.
	/// </summary>
	public bool isImmortal = false;

	private GameObject shadowTemplate;

	private bool isAxisMode;
	private DirectionAxis axis;
	private Action onMove;
	/// <summary>
	/// Where the finger has taken the handle along the axis; the slider may snap the handle
	/// itself to a step, so the drag adds up here.
	/// </summary>
	private float axisPosition;

	private bool eventsAdded;
	private bool isPressed;
	private bool isDragging;
	private bool isScrolling;
	private Transform carried;
	private Vector3 originLocalPosition;

	/// <summary>
	/// Free drag, not tied to a scroll view.
	/// </summary>
	public void Setup()
	{
		_scrollView = null;
		isAxisMode = false;
		AddEvents();
	}

	public void Setup(ScrollView sv)
	{
		_scrollView = sv;
		isAxisMode = false;
		AddEvents();
	}

	/// <summary>
	/// Slides along one axis only and reports each move; nothing is dropped.
	/// </summary>
	public void Setup(DirectionAxis in_axis)
	{
		_scrollView = null;
		isAxisMode = true;
		axis = in_axis;
		AddEvents();
	}

	public void SetupOnMoveAction(Action in_onMove)
	{
		onMove = in_onMove;
	}

	public void SetupShadowGameObject(GameObject template)
	{
		shadowTemplate = template;
	}

	private void AddEvents()
	{
		if (eventsAdded)
			return;
		eventsAdded = true;
		OnFingerDown += Press;
		OnDrag += Move;
		OnFingerUp += Release;
	}

	private void Press()
	{
		isPressed = true;
		isDragging = false;
		isScrolling = false;
		axisPosition = axis == DirectionAxis.Vertical ? transform.localPosition.y : transform.localPosition.x;
	}

	private void Move(Vector3 pos, Vector2 deltaPos)
	{
		if (!isPressed)
			return;

		if (isAxisMode)
		{
			if (axis == DirectionAxis.Vertical)
			{
				axisPosition += deltaPos.y;
				transform.SetLocalY(axisPosition);
			}
			else
			{
				axisPosition += deltaPos.x;
				transform.SetLocalX(axisPosition);
			}
			if (onMove != null)
				onMove();
			return;
		}

		if (isScrolling)
			return;

		if (!isDragging)
		{
			if (_scrollView != null && _scrollView.canScroll)
			{
				bool alongAxis = _scrollView.direction == DirectionAxis.Vertical
					? Mathf.Abs(deltaPos.y) > Mathf.Abs(deltaPos.x)
					: Mathf.Abs(deltaPos.x) > Mathf.Abs(deltaPos.y);
				if (alongAxis)
				{
					isScrolling = true;
					return;
				}
			}
			PickUp();
		}

		carried.localPosition += new Vector3(deltaPos.x, deltaPos.y, 0f);
	}

	private void PickUp()
	{
		isDragging = true;
		if (_scrollView != null)
		{
			_scrollView.ForceOnOff(false);
		}

		if (shadowTemplate != null)
		{
			GameObject shadow = ResourcesController.Create<Transform>(shadowTemplate, transform.parent).gameObject;
			shadow.transform.position = transform.position;
			shadow.SetActive(true);
			carried = shadow.transform;
			if (!isImmortal)
			{
				gameObject.SetActive(false);
			}
		}
		else
		{
			carried = transform;
		}
		originLocalPosition = transform.localPosition;
	}

	private void Release(Vector3 pos)
	{
		isPressed = false;
		if (isAxisMode || !isDragging)
		{
			isDragging = false;
			isScrolling = false;
			return;
		}
		isDragging = false;

		iTouch.Drop(pos, this, OnItemDrop);

		if (_scrollView != null)
		{
			_scrollView.ForceOnOff(true);
		}
		// The drop may have removed this button or its object.
		if (this == null)
		{
			return;
		}
		if (carried != null && carried != transform)
		{
			Destroy(carried.gameObject);
			gameObject.SetActive(true);
		}
		transform.localPosition = originLocalPosition;
		carried = null;
	}
}
