/*
 * Mirrors a container's font settings in inspector fields and pushes them back. Init fills the
 * fields from a FontSettings built from the container's settings, and UpdateSettings writes them
 * onto the container while enabled. OnEnable registers this as the container's font setter and
 * turns changeSettings on; OnDisable turns it off and unregisters.
 */
using UnityEngine;
using XGUI.Helpers;

[AddComponentMenu("XGUI/Setters/Font")]
public class XGUISetterFonts : XGUISetter {
	public		Font			font;
	public		FontStyle		fontStyle;
	public		TextAnchor		alignment;
	public		bool			wordWrap;
	public		bool			richText;
	[Range(0, 100)]
	public		int			fontSizeInPercents;


	public override void OnEnable () {
		base.OnEnable ();
		TargetContainer.fontSettings.setter = this;
		TargetContainer.fontSettings.changeSettings = true;
	}

	public override void Init () {
		if (TargetContainer) {
			var cnt = new FontSettings(TargetContainer.fontSettings);
			cnt.changeSettings = true;
			font = cnt.font;
			fontStyle = cnt.fontStyle;
			alignment = cnt.alignment;
			wordWrap = cnt.wordWrap;
			richText = cnt.richText;
			fontSizeInPercents = cnt.fontSizeInPercents;
		}
	}

	/// <summary>
	/// Clearing the flag and the registration stops the container from taking font values from this
	/// component.
	/// </summary>
	void OnDisable () {
		if (TargetContainer) {
			TargetContainer.fontSettings.changeSettings = false;
			TargetContainer.fontSettings.setter = null;
		}
	}

	public override void UpdateSettings () {
		// A disabled setter writes nothing, so the container keeps its last values; past this
		// check changeSettings is always set to true.
		if (enabled == false) {
			return;
		}
		if (TargetContainer) {
			var cnt = TargetContainer.fontSettings;
			cnt.changeSettings = enabled;
			cnt.font = font;
			cnt.fontStyle = fontStyle;
			cnt.alignment = alignment;
			cnt.wordWrap = wordWrap;
			cnt.richText = richText;
			cnt.fontSizeInPercents = fontSizeInPercents;
		}
	}
}
