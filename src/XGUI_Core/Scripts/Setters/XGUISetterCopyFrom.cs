using UnityEngine;
using XGUI.Helpers;

[AddComponentMenu("XGUI/Setters/Copy Settings From")]
public class XGUISetterCopyFrom : XGUISetter {

	public XGUIContainer	copyFrom;

	public bool				copyInEditorOnly = true;
	public bool 			CheckForMouse;
	public bool				PositionX = true;
	public bool				PositionY = true;
	public bool				Width = true;
	public bool				Height = true;
	public bool				LayoutAnchor = true;
	public bool				Skin;
	public bool				GuiStyleName;
	public bool				GuiContent;
	public bool				GuiColor = true;

	public override void OnEnable ()
	{
		base.OnEnable ();
		// Unity's bool check is false for both null and destroyed containers.
		if (TargetContainer) {
			// Links the container's copy settings back to this setter; OnDisable clears the link.
			TargetContainer.containerSettings.copySettingsFrom.setter = this;
		}
	}

	/// <summary>
	/// Mixed direction: copyFrom is pushed to the container, while every flag is pulled from it.
	/// </summary>
	public override void Init ()
	{
		if (TargetContainer) {
			var cnt = TargetContainer.containerSettings.copySettingsFrom;

			cnt.copyFrom = copyFrom;
			copyInEditorOnly = cnt.copyInEditorOnly;
			CheckForMouse = cnt.CheckForMouse;
			PositionX = cnt.PositionX;
			PositionY = cnt.PositionY;
			Width = cnt.Width;
			Height = cnt.Height;
			LayoutAnchor = cnt.LayoutAnchor;
			Skin = cnt.Skin;
			GuiStyleName = cnt.GuiStyleName;
			GuiContent = cnt.GuiContent;
			GuiColor = cnt.GuiColor;
		}
	}


	void OnDisable () {
		if (TargetContainer) {
			var cnt = TargetContainer.containerSettings.copySettingsFrom;
			// Only the source and the back-link are cleared; the flags stay as they were.
			cnt.copyFrom = null;
			cnt.setter = null;
		}
	}

	/// <summary>
	/// Pushes the flags but not copyFrom, which only Init pushes.
	/// </summary>
	public override void UpdateSettings ()
	{
		if (TargetContainer) {
			var cnt = TargetContainer.containerSettings.copySettingsFrom;
			cnt.copyInEditorOnly = copyInEditorOnly;
			cnt.CheckForMouse = CheckForMouse;
			cnt.PositionX = PositionX;
			cnt.PositionY = PositionY;
			cnt.Width = Width;
			cnt.Height = Height;
			cnt.LayoutAnchor = LayoutAnchor;
			cnt.Skin = Skin;
			cnt.GuiStyleName = GuiStyleName;
			cnt.GuiContent = GuiContent;
			cnt.GuiColor = GuiColor;
		}
	}

}
