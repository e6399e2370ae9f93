/*
 * Draws a masked password input through Unity's immediate-mode GUI and keeps the typed text in the
 * inherited guiContent. Start picks the mask character once. Each OnXGUI pass computes the rect,
 * draws an offset shadow copy on Repaint, then draws the live field. It then mirrors the text into
 * the shadow content, refreshes the focus flag and visits child containers.
 */
using System;
using UnityEngine;

[AddComponentMenu("XGUI/Password Field")]
public class XGUIPasswordField : XGUILabel
{
	private bool _isFocused;

	private bool _hasFocus;

	/// <summary>
	/// Only the first character is used, and only when Start runs; changes after Start have no
	/// effect.
	/// </summary>
	public string passwordMask = "*";

	private char _mask = Convert.ToChar("*");

	/// <summary>
	/// Passed to GUI.PasswordField as the maximum number of characters accepted.
	/// </summary>
	public int maxPasswordLenght = 8;

	public bool IsFocused
	{
		get
		{
			return this._hasFocus;
		}
	}

	private void Start()
	{
		if (!string.IsNullOrEmpty(this.passwordMask))
		{
			this._mask = this.passwordMask[0];
		}
	}

	public override void OnXGUI(Event current, XGUIContainer owner = null)
	{
		this.guiEnabledInHierarchy = base.GetOnGuiEnabledInHierarchy(owner);
		Rect rect = this.containerSettings.CalculatePosition(owner, this, current);
		// A control disabled in the hierarchy still draws on Repaint but returns on every other
		// event, so it handles no input.
		if (!this.guiEnabledInHierarchy && current.type != EventType.Repaint)
		{
			return;
		}
		GUIStyle style = base.GetStyle();
		Color color = GUI.color;
		if (this.shadowSettings.drawShadow && current.type == EventType.Repaint)
		{
			GUI.color = this.shadowSettings.GetColor(this.guiColor);
			Rect shadowRect = new Rect(rect);
			shadowRect.xMin += this.shadowSettings.shadowOffset.x;
			shadowRect.yMin += this.shadowSettings.shadowOffset.y;
			// The shadow shows the text from the previous pass, masked the same way and clipped to
			// the same length.
			GUI.PasswordField(shadowRect, this.shadowSettings.shadowGuiContent.text, this._mask, this.maxPasswordLenght, style ?? GUI.skin.textField);
			GUI.color = color;
		}
		this.guiContent.text = GUI.PasswordField(rect, this.guiContent.text, this._mask, this.maxPasswordLenght, style ?? GUI.skin.textField);
		// Keeping the shadow text in sync means the next Repaint's shadow shows as many mask
		// characters as the field.
		this.shadowSettings.shadowGuiContent.text = this.guiContent.text;
		this.GetIsFocused(rect, current);
		base.IterateContainers(current, this, true);
	}

	private void GetIsFocused(Rect position, Event current)
	{
		if (current != null)
		{
			// Requests a fresh keyboard control ID right after the field and treats
			// keyboardControl + 1 equal to it as meaning the field just drawn holds focus.
			this._hasFocus = (GUIUtility.keyboardControl + 1 == GUIUtility.GetControlID(FocusType.Keyboard, position));
		}
	}
}
