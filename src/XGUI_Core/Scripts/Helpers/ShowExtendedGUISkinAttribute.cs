using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
public sealed class ShowExtendedGUISkinAttribute : PropertyAttribute {
	public readonly string	guiSkinFieldName;
	/// <summary>
	/// Stored as a plain string, so renaming the named field does not update it.
	/// </summary>
	public ShowExtendedGUISkinAttribute (string guiSkinFieldName) {
		this.guiSkinFieldName = guiSkinFieldName;
	}
}
