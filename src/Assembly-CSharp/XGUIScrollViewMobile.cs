/*
 * A touch-style scroll view for the XGUI container tree. A left press inside the area records the
 * scroll and pointer positions. Drags past minScrollingDistance along the slidingMode axis move
 * scrollPosition directly. A release after a long enough drag starts the Slide coroutine, which
 * keeps scrolling at falling speed. OnXGUI builds the outer rect and the content rect, runs drag
 * handling, and draws the children between GUI.BeginScrollView and EndScrollView. It also stores
 * the last consumed event delta, which Slide turns into a starting speed.
 */
using System;
using System.Collections;
using UnityEngine;
using XGUI.Helpers;

[AddComponentMenu("XGUI/XGUI ScrollView Mobile")]
public class XGUIScrollViewMobile : XGUIScrollView
{
	public enum SlidingMode
	{
		horizontal,
		vertical
	}

	[ShowInBox(1f, 1f, 1f, 1f)]
	public RectLayouted viewRect;

	[ShowInBox(1f, 1f, 1f, 1f)]
	public AutoLayoutSettings autoLayoutSettings;

	public bool hideScrollBars;

	public bool handleScrollWheel;

	public SlidingMode slidingMode = SlidingMode.vertical;

	/// <summary>
	/// Sets both the slide duration and the per-frame braking: a starting speed of 4000 px/s with
	/// the default 2000 gives a 2-second slide.
	/// </summary>
	public float maxPixelsPerSecond = 2000f;

	/// <summary>
	/// A drag must exceed this many pixels along the active axis before it scrolls, and the
	/// press-to-release distance must exceed it before a slide starts.
	/// </summary>
	public int minScrollingDistance = 10;

	public AnimationCurve scrollingCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);

	public Vector2 scrollPosition = Vector2.zero;

	/// <summary>
	/// Position of the content rect, recorded on every OnXGUI pass.
	/// </summary>
	internal Vector2 lastOffsetViewRect = Vector2.zero;

	private Vector2 _scrollPositionButtonDown;

	/// <summary>
	/// A value of zero means no press is in progress; MouseUp resets it to zero, which stops
	/// MouseDrag from scrolling.
	/// </summary>
	private Vector2 _mousePositionButtonDown;

	/// <summary>
	/// Only updated when the event ended as Used, so it holds the movement of the last consumed
	/// drag.
	/// </summary>
	private Vector2 _currentDelta;

	/// <summary>
	/// StartCoroutine and StopCoroutine match coroutines by this name, so every call uses the same
	/// string.
	/// </summary>
	private readonly string _str_Slide = "Slide";

	public override void OnEnable()
	{
		base.StartCoroutine("Init");
	}

	/// <summary>
	/// Waits one frame, then releases whatever control is hot, including the ID claimed in Start.
	/// </summary>
	private IEnumerator Init()
	{
		yield return null;
		GUIUtility.hotControl = 0;
	}

	private void Start()
	{
		GUIUtility.hotControl = GUIUtility.GetControlID(this.containerId, FocusType.Passive);
	}

	public override void OnXGUI(Event current, XGUIContainer owner)
	{
		this.guiEnabledInHierarchy = base.GetOnGuiEnabledInHierarchy(owner);
		if (!this.guiEnabledInHierarchy && current.type != EventType.Repaint)
		{
			return;
		}
		// Created on demand so the position and rect calculations below never work on null
		// settings.
		if (this.containerSettings == null)
		{
			this.containerSettings = new Settings();
		}
		Rect rect = this.containerSettings.CalculatePosition(owner, this, current);
		if (this.viewRect == null)
		{
			this.viewRect = new RectLayouted();
		}
		if (this.containerSettings.skin != null)
		{
			// The skin swap only lasts while the children draw; it is reset to null after
			// EndScrollView.
			GUI.skin = this.containerSettings.skin;
		}
		Rect viewPosition = this.viewRect.GetRect();
		// Percent values scale the outer rect: an outer width of 400 with a width of 150 percent
		// gives a content width of 600.
		if (this.viewRect.isUsePercents())
		{
			if (this.viewRect.x.inPercents)
			{
				viewPosition.x = rect.width * 0.01f * this.viewRect.x.value;
			}
			if (this.viewRect.y.inPercents)
			{
				viewPosition.y = rect.height * 0.01f * this.viewRect.y.value;
			}
			if (this.viewRect.width.inPercents)
			{
				viewPosition.width = rect.width * 0.01f * this.viewRect.width.value;
			}
			if (this.viewRect.height.inPercents)
			{
				viewPosition.height = rect.height * 0.01f * this.viewRect.height.value;
			}
		}
		// Auto layout replaces the content size, and the height is raised to the outer height, so
		// a layout height of 300 inside a 500-high view becomes 500; the width is not clamped.
		if (this.autoLayoutSettings.autoLayouting)
		{
			Vector2 layoutSize = base.CalculateAutoLayoutSize(current, this, this.autoLayoutSettings);
			viewPosition.width = layoutSize.x;
			viewPosition.height = layoutSize.y;
			if (viewPosition.height < rect.height)
			{
				viewPosition.height = rect.height;
			}
		}
		this.lastOffsetViewRect = viewPosition.GetVector2();
		if (this.guiEnabledInHierarchy)
		{
			this.DragScrollView(current, rect);
		}
		// Both branches are the same apart from the scrollbar styles; GUIStyle.none draws no bars
		// while scrolling still works.
		if (!this.hideScrollBars)
		{
			this.scrollPosition = GUI.BeginScrollView(rect, this.scrollPosition, viewPosition, GUI.skin.horizontalScrollbar, GUI.skin.verticalScrollbar);
			base.IterateContainers(current, this, false);
			// The argument decides whether the mouse wheel scrolls this view.
			GUI.EndScrollView(this.handleScrollWheel);
		}
		else
		{
			this.scrollPosition = GUI.BeginScrollView(rect, this.scrollPosition, viewPosition, GUIStyle.none, GUIStyle.none);
			base.IterateContainers(current, this, false);
			GUI.EndScrollView(this.handleScrollWheel);
		}
		if (this.containerSettings.skin != null)
		{
			GUI.skin = null;
		}
		// A drag that moved the view was consumed in DragScrollView, so this captures the
		// per-event movement that Slide turns into speed.
		if (current.type == EventType.Used)
		{
			this._currentDelta = current.delta;
		}
	}

	/// <summary>
	/// Builds the visible window in content coordinates (scrollPosition sized like this view) and
	/// reports whether the child's last rect overlaps it; the true argument lets rects with
	/// negative sizes still match.
	/// </summary>
	public override bool IsInsideParentContainer(XGUIContainer child, Event current)
	{
		return new Rect(this.scrollPosition.x, this.scrollPosition.y, this.containerSettings.GetLastCalculatedPosition().width, this.containerSettings.GetLastCalculatedPosition().height).Overlaps(child.containerSettings.GetLastCalculatedPosition(), true);
	}

	private void DragScrollView(Event current, Rect positionRect)
	{
		int controlID = GUIUtility.GetControlID(this.containerId, FocusType.Passive);
		bool mouseInside = positionRect.Contains(current.mousePosition);
		// A drag that leaves the area while this view is hot releases it with a slide instead of
		// waiting for MouseUp.
		if (!mouseInside && current.type == EventType.DragExited)
		{
			if (GUIUtility.hotControl == controlID)
			{
				if (this.slidingMode == SlidingMode.vertical)
				{
					base.StartCoroutine(this._str_Slide);
				}
				else
				{
					base.StartCoroutine(this._str_Slide);
				}
				GUIUtility.hotControl = 0;
			}
			return;
		}
		switch (current.GetTypeForControl(controlID))
		{
		case EventType.MouseDown:
			// Stops any running slide so a new touch halts the motion, and records the anchors
			// that MouseDrag measures from.
			if (mouseInside && current.button == 0)
			{
				base.StopCoroutine(this._str_Slide);
				this._scrollPositionButtonDown = this.scrollPosition;
				this._mousePositionButtonDown = current.mousePosition;
				GUIUtility.hotControl = controlID;
			}
			break;
		case EventType.MouseUp:
			if (GUIUtility.hotControl == controlID && current.button == 0)
			{
				if (this.slidingMode == SlidingMode.vertical)
				{
					// Pressing at y 300 and releasing at y 280 moves 20 pixels, which exceeds the
					// default 10 and starts a slide.
					if (Mathf.Abs(this._mousePositionButtonDown.y - current.mousePosition.y) > this.minScrollingDistance)
					{
						base.StartCoroutine(this._str_Slide);
					}
				}
				else if (Mathf.Abs(this._mousePositionButtonDown.x - current.mousePosition.x) > this.minScrollingDistance)
				{
					base.StartCoroutine(this._str_Slide);
				}
				this._scrollPositionButtonDown = Vector2.zero;
				this._mousePositionButtonDown = Vector2.zero;
				GUIUtility.hotControl = 0;
				// Consuming the release keeps children from treating the end of a drag as a click.
				current.Use();
			}
			break;
		case EventType.MouseDrag:
			if (mouseInside && this._mousePositionButtonDown != Vector2.zero)
			{
				if (this.slidingMode == SlidingMode.vertical)
				{
					float distance = this._mousePositionButtonDown.y - current.mousePosition.y;
					if (this.minScrollingDistance < Mathf.Abs(distance))
					{
						// The scroll offset grows by how far the pointer moved back from the press
						// point: dragging up 50 pixels adds 50 to the vertical scroll.
						this.scrollPosition = new Vector2(this._scrollPositionButtonDown.x, this._scrollPositionButtonDown.y + distance);
						GUIUtility.hotControl = controlID;
						current.Use();
					}
				}
				else
				{
					float distance = this._mousePositionButtonDown.x - current.mousePosition.x;
					if (this.minScrollingDistance < Mathf.Abs(distance))
					{
						this.scrollPosition = new Vector2(this._scrollPositionButtonDown.x + distance, this._scrollPositionButtonDown.y);
						GUIUtility.hotControl = controlID;
						current.Use();
					}
				}
				// Once a press is active and the pointer is inside, every drag event is consumed,
				// even one that moved less than the threshold.
				current.Use();
			}
			break;
		}
	}

	/// <summary>
	/// Turns the last drag delta into pixels per second, using Time.deltaTime. For example, 20
	/// pixels in a 0.02-second frame gives 1000. Horizontal speed is then doubled by the division
	/// by 0.5. The slide lasts |speed| / maxPixelsPerSecond real-time seconds, 0.5 s in this
	/// example. Each frame the scroll moves against the speed's sign, and the speed moves toward
	/// zero by a braking amount taken from maxPixelsPerSecond, the curve sample and the frame time.
	/// </summary>
	private IEnumerator Slide()
	{
		float speed = (this.slidingMode != SlidingMode.vertical) ? (this._currentDelta.x * 1f / Time.deltaTime) : (this._currentDelta.y * 1f / Time.deltaTime);
		if (this.slidingMode == SlidingMode.vertical)
		{
			speed *= 1f;
		}
		else
		{
			speed /= 0.5f;
		}
		float time = Mathf.Abs(speed) / this.maxPixelsPerSecond;
		float endTime = Time.realtimeSinceStartup + time;
		while (Time.realtimeSinceStartup < endTime)
		{
			float resist = this.maxPixelsPerSecond * this.scrollingCurve.Evaluate(Time.realtimeSinceStartup - time) * Time.deltaTime;
			if (this.slidingMode == SlidingMode.vertical)
			{
				this.scrollPosition = new Vector2(this.scrollPosition.x, this.scrollPosition.y - speed * Time.deltaTime);
			}
			else
			{
				this.scrollPosition = new Vector2(this.scrollPosition.x - speed * Time.deltaTime, this.scrollPosition.y);
			}
			speed = ((speed <= 0f) ? (speed + resist) : (speed - resist));
			yield return null;
		}
	}
}
