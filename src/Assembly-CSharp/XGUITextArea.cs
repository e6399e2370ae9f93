using UnityEngine;

[AddComponentMenu("XGUI/Text Area")]
public class XGUITextArea : XGUILabel
{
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
		if (!(owner != null) || this._isInsideParentContainer)
		{
			GUIStyle style = base.GetStyle();
			Color color = GUI.color;
			if (this.shadowSettings.drawShadow && current.type == EventType.Repaint)
			{
				GUI.color = this.shadowSettings.GetColor(this.guiColor);
				Rect rect2 = new Rect(rect);
				rect2.xMin += this.shadowSettings.shadowOffset.x;
				rect2.yMin += this.shadowSettings.shadowOffset.y;
				GUI.Label(rect2, this.shadowSettings.shadowGuiContent, (style == null) ? GUIStyle.none : style);
				GUI.color = color;
			}
			if (this.maxLenght > 0)
			{
				GUIContent shadowGuiContent = this.shadowSettings.shadowGuiContent;
				string text = GUI.TextArea(rect, this.guiContent.text, this.maxLenght, (style == null) ? GUI.skin.textArea : style);
				this.guiContent.text = text;
				shadowGuiContent.text = text;
			}
			else
			{
				GUIContent shadowGuiContent2 = this.shadowSettings.shadowGuiContent;
				string text = GUI.TextArea(rect, this.guiContent.text, (style == null) ? GUI.skin.textArea : style);
				this.guiContent.text = text;
				shadowGuiContent2.text = text;
			}
			this.GetIsFocused(rect, current);
			base.IterateContainers(current, this, true);
		}
	}

	private void GetIsFocused(Rect position, Event current)
	{
		if (current != null)
		{
			this._hasFocus = (GUIUtility.keyboardControl + 1 == GUIUtility.GetControlID(FocusType.Keyboard, position));
		}
	}
}
