using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
public sealed class ShowInspectorNotificationAttribute : PropertyAttribute {
	public int iconIndex;
	/// <summary>
	/// Stored as given, with no range check.
	/// </summary>
	public ShowInspectorNotificationAttribute (int iconIndex) {
		this.iconIndex = iconIndex;
	}
}
