using UnityEngine;
using XGUI.Helpers;

[ExecuteInEditMode]
public class XGUISetter : MonoBehaviour {
	public XGUIContainer	TargetContainer;
	/// <summary>
	/// Falls back to a container on the same GameObject; it may still be null. This also runs in
	/// edit mode.
	/// </summary>
	public virtual void		OnEnable() {
		if (TargetContainer == null) {
			TargetContainer = GetComponent<XGUIContainer> ();
		}
	}
	public virtual void UpdateSettings() {}
	public virtual void Init() {}
}
