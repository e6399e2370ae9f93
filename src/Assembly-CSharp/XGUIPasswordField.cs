using System;
using UnityEngine;

[AddComponentMenu("XGUI/Password Field")]
public class XGUIPasswordField : XGUILabel
{
	private bool _isFocused;

	private bool _hasFocus;

	public string passwordMask = "*";

	private char _mask = Convert.ToChar("*");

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
		if (!this.guiEnabledInHierarchy && current.type != EventType.Repaint)
		{
			return;
		}
		GUIStyle style = base.GetStyle();
		Color color = GUI.color;
		if (this.shadowSettings.drawShadow && current.type == EventType.Repaint)
		{
			GUI.color = this.shadowSettings.GetColor(this.guiColor);
			Rect rect2 = new Rect(rect);
			rect2.xMin += this.shadowSettings.shadowOffset.x;
			rect2.yMin += this.shadowSettings.shadowOffset.y;
			GUI.PasswordField(rect2, this.shadowSettings.shadowGuiContent.text, this._mask, this.maxPasswordLenght, (style == null) ? GUI.skin.textField : style);
			GUI.color = color;
		}
		GUIContent shadowGuiContent = this.shadowSettings.shadowGuiContent;
		string text = GUI.PasswordField(rect, this.guiContent.text, this._mask, this.maxPasswordLenght, (style == null) ? GUI.skin.textField : style);
		this.guiContent.text = text;
		shadowGuiContent.text = text;
		this.GetIsFocused(rect, current);
		base.IterateContainers(current, this, true);
	}

	private void GetIsFocused(Rect position, Event current)
	{
		if (current != null)
		{
			this._hasFocus = (GUIUtility.keyboardControl + 1 == GUIUtility.GetControlID(FocusType.Keyboard, position));
		}
	}
}
