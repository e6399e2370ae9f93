/*
 * Exposes a container's position rect, per-axis percent flags and layout anchor as flat inspector
 * fields. Init copies them from containerSettings, and UpdateSettings writes them back while the
 * component is enabled. OnEnable registers this as the position's setter and OnDisable clears it.
 */
using UnityEngine;
using XGUI.Helpers;

[AddComponentMenu("XGUI/Setters/Position")]
public class XGUISetterPosition : XGUISetter {
	/// <summary>
	/// Raw values; each is a percentage when its matching flag is set.
	/// </summary>
	public		float			x,
							y,
							width,
							height;
	public		bool			xInPercents,
							yInPercents,
							widthInPercents,
							heightInPercents;
	/// <summary>
	/// Init overwrites this default with the container's anchor.
	/// </summary>
	public		XGUIContainerEnums.LayoutAnchor		layoutAnchor = XGUIContainerEnums.LayoutAnchor.UpperLeft;

	public override void OnEnable () {
		base.OnEnable ();
		TargetContainer.containerSettings.position.setter = this;
	}

	public override void Init () {

		if (TargetContainer) {
			var cnt = TargetContainer.containerSettings.position;
			x = cnt.x.value;
			y = cnt.y.value;
			width = cnt.width.value;
			height = cnt.height.value;
			xInPercents = cnt.x.inPercents;
			yInPercents = cnt.y.inPercents;
			widthInPercents = cnt.width.inPercents;
			heightInPercents = cnt.height.inPercents;

			layoutAnchor = TargetContainer.containerSettings.layoutAnchor;
		}
	}

	void OnDisable () {

		if (TargetContainer) {
			TargetContainer.containerSettings.position.setter = null;
		}
	}

	/// <summary>
	/// Values and flags are written over without conversion, so switching a flag reinterprets the
	/// same number: width 50 becomes 50 percent.
	/// </summary>
	public override void UpdateSettings () {
		if (enabled == false) {
			return;
		}
		var cnt = TargetContainer.containerSettings.position;
		cnt.x.value = x;
		cnt.y.value = y;
		cnt.width.value = width;
		cnt.height.value = height;
		cnt.x.inPercents = xInPercents;
		cnt.y.inPercents = yInPercents;
		cnt.width.inPercents = widthInPercents;
		cnt.height.inPercents = heightInPercents;

		TargetContainer.containerSettings.layoutAnchor = layoutAnchor;
	}
}
