/*
 * A checkbox whose state lives in value. OnEnable makes sure settings exist and carry a style
 * name, defaulting to "toggle". OnXGUI draws GUI.Toggle, stores the result and visits children.
 */
using UnityEngine;

[AddComponentMenu("XGUI/Toggle")]
public class XGUIToggle : XGUIContainer
{
	public bool value;

	public override void OnEnable()
	{
		base.OnEnable();
		// Creates the settings when none exist so CalculatePosition in OnXGUI has an object to
		// work on.
		if (this.containerSettings == null)
		{
			this.containerSettings = new Settings
			{
				guiStyleName = "toggle"
			};
		}
		// An empty style name is filled in, including on settings that already existed.
		if (string.IsNullOrEmpty(this.containerSettings.guiStyleName))
		{
			this.containerSettings.guiStyleName = "toggle";
		}
	}

	public override void OnXGUI(Event current, XGUIContainer owner)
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
			// Falls back to the skin's toggle style when GetStyle returns null.
			this.value = GUI.Toggle(rect, this.value, this.guiContent, style ?? GUI.skin.toggle);
			base.IterateContainers(current, this, true);
		}
	}
}
