/*
 * Single-line editable text bound to guiContent.text, drawn when there is no owner or the parent
 * flagged it as inside. On Repaint it copies the current text into the shadow and draws it offset
 * as a disabled label before the live field. It then updates the focus flag and visits children.
 */
using UnityEngine;

[AddComponentMenu("XGUI/Text Field")]
public class XGUITextField : XGUILabel
{
	private bool _hasFocus;

	public bool IsFocused
	{
		get
		{
			return this._hasFocus;
		}
	}

	/// <summary>
	/// Empty on purpose in effect: the base OnEnable is not called for this control.
	/// </summary>
	public override void OnEnable()
	{
	}

	public override void OnXGUI(Event current, XGUIContainer owner = null)
	{
		this.guiEnabledInHierarchy = base.GetOnGuiEnabledInHierarchy(owner);
		if (!this.guiEnabledInHierarchy && current.type != EventType.Repaint)
		{
			return;
		}
		Rect rect = this.containerSettings.CalculatePosition(owner, this, current);
		if (owner == null || this._isInsideParentContainer)
		{
			GUIStyle style = base.GetStyle();
			Color color = GUI.color;
			if (this.shadowSettings.drawShadow && current.type == EventType.Repaint)
			{
				// Copying before drawing makes the shadow match the text as it stands at the start
				// of this pass.
				this.shadowSettings.shadowGuiContent.text = this.guiContent.text;
				GUI.color = this.shadowSettings.GetColor(this.guiColor);
				Rect shadowRect = new Rect(rect);
				shadowRect.xMin += this.shadowSettings.shadowOffset.x;
				shadowRect.yMin += this.shadowSettings.shadowOffset.y;
				// Drawing the shadow with GUI disabled gives it the style's disabled look.
				// GUI.enabled is then set to the hierarchy flag rather than back to its earlier
				// value.
				GUI.enabled = false;
				GUI.Label(shadowRect, this.shadowSettings.shadowGuiContent, style ?? GUI.skin.textField);
				GUI.enabled = this.guiEnabledInHierarchy;
				GUI.color = color;
			}
			this.guiContent.text = GUI.TextField(rect, this.guiContent.text, style ?? GUI.skin.textField);
			this.GetIsFocused(rect, current);
			base.IterateContainers(current, this, true);
		}
	}

	/// <summary>
	/// Protected, so subclasses can reuse the same check: a keyboard control ID requested right
	/// after the field, compared with keyboardControl + 1.
	/// </summary>
	protected void GetIsFocused(Rect position, Event current)
	{
		if (current != null)
		{
			int controlID = GUIUtility.GetControlID(FocusType.Keyboard, position);
			this._hasFocus = (GUIUtility.keyboardControl + 1 == controlID);
		}
	}
}
