/*
 * Multi-line editable text bound to the inherited guiContent.text. It only draws when it has no
 * owner or was flagged as inside its parent container. On Repaint it first draws an offset shadow
 * label, then GUI.TextArea with or without a length cap. It then copies the text to the shadow,
 * updates focus and visits children.
 */
using UnityEngine;

[AddComponentMenu("XGUI/Text Area")]
public class XGUITextArea : XGUILabel
{
	/// <summary>
	/// Zero or negative means no limit; only positive values use the capped TextArea overload.
	/// </summary>
	public int maxLenght;

	private bool _hasFocus;

	public bool IsFocused
	{
		get
		{
			return this._hasFocus;
		}
	}

	public override void OnXGUI(Event current, XGUIContainer owner = null)
	{
		this.guiEnabledInHierarchy = base.GetOnGuiEnabledInHierarchy(owner);
		if (!this.guiEnabledInHierarchy && current.type != EventType.Repaint)
		{
			return;
		}
		Rect rect = this.containerSettings.CalculatePosition(owner, this, current);
		// Children are only visited when this control itself is drawn.
		if (owner == null || this._isInsideParentContainer)
		{
			GUIStyle style = base.GetStyle();
			Color color = GUI.color;
			if (this.shadowSettings.drawShadow && current.type == EventType.Repaint)
			{
				GUI.color = this.shadowSettings.GetColor(this.guiColor);
				Rect shadowRect = new Rect(rect);
				shadowRect.xMin += this.shadowSettings.shadowOffset.x;
				shadowRect.yMin += this.shadowSettings.shadowOffset.y;
				// The shadow is drawn as a plain label with text copied after the previous pass,
				// so it trails edits by one pass.
				GUI.Label(shadowRect, this.shadowSettings.shadowGuiContent, style ?? GUIStyle.none);
				GUI.color = color;
			}
			if (this.maxLenght > 0)
			{
				this.guiContent.text = GUI.TextArea(rect, this.guiContent.text, this.maxLenght, style ?? GUI.skin.textArea);
				this.shadowSettings.shadowGuiContent.text = this.guiContent.text;
			}
			else
			{
				this.guiContent.text = GUI.TextArea(rect, this.guiContent.text, style ?? GUI.skin.textArea);
				this.shadowSettings.shadowGuiContent.text = this.guiContent.text;
			}
			this.GetIsFocused(rect, current);
			base.IterateContainers(current, this, true);
		}
	}

	private void GetIsFocused(Rect position, Event current)
	{
		if (current != null)
		{
			// Assumes the control ID requested here directly follows the text area's own ID, so
			// keyboardControl + 1 matching it means the area has focus.
			this._hasFocus = (GUIUtility.keyboardControl + 1 == GUIUtility.GetControlID(FocusType.Keyboard, position));
		}
	}
}
