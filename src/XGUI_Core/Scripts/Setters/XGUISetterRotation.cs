using UnityEngine;
using XGUI.Helpers;

[AddComponentMenu("XGUI/Setters/Rotation")]
public class XGUISetterRotation : XGUISetter {
	public		float			rotationAngle;
	public		XGUIContainerEnums.LayoutAnchor		rotationPivotPoint = XGUIContainerEnums.LayoutAnchor.MiddleCenter;
	public		XGUIContainerEnums.RotationMirrorSetting	mirror;
	public		Vector2		movePivotPoint;

	/// <summary>
	/// Enabling claims the target's rotation settings for this setter and turns rotation on;
	/// OnDisable undoes both.
	/// </summary>
	public override void OnEnable () {
		base.OnEnable ();
		if (TargetContainer) {
			TargetContainer.containerSettings.rotationSettings.setter = this;
			TargetContainer.containerSettings.rotationSettings.useRotation = true;
		}
	}

	public override void Init () {
		if (TargetContainer) {
			var cnt = new XGUIContainer.RotationSettings (TargetContainer.containerSettings.rotationSettings);
			rotationAngle = cnt.rotationAngle;
			rotationPivotPoint = cnt.rotationPivotPoint;
			mirror = cnt.mirror;
			movePivotPoint = cnt.movePivotPoint;
		}
	}

	void OnDisable () {
		if (TargetContainer) {
			TargetContainer.containerSettings.rotationSettings.useRotation = false;
			TargetContainer.containerSettings.rotationSettings.setter = null;
		}
	}

	public override void UpdateSettings () {
		// A disabled setter writes nothing. Past this check enabled is true, so useRotation is
		// always set on here.
		if (enabled == false) {
			return;
		}
		if (TargetContainer) {
			var cnt = TargetContainer.containerSettings.rotationSettings;
			cnt.useRotation = enabled;
			cnt.rotationAngle = rotationAngle;
			cnt.rotationPivotPoint = rotationPivotPoint;
			cnt.mirror = mirror;
			cnt.movePivotPoint = movePivotPoint;
		}
	}
}
