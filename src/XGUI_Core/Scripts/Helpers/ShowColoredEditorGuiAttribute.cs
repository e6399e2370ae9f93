using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
public sealed class ShowColoredEditorGuiAttribute : PropertyAttribute {
	public bool guiBackgroundColor = false;
	public Color backgroundColor = Color.white;

	/// <summary>
	/// Attribute arguments must be constants, so the colour comes as four 0..1 floats, not a Color.
	/// </summary>
	public ShowColoredEditorGuiAttribute (float r, float g, float b, float a, bool guiBackgroundColor = false) {
		backgroundColor = new Color (r,g,b,a);
		this.guiBackgroundColor = guiBackgroundColor;
	}
}
