/*
 * Draws guiContent.image over the computed rect with the chosen scale mode, alpha blending and
 * aspect, then visits children. With useOnlyGuiRepaint set, non-Repaint events skip drawing and go
 * straight to the children. Children are still visited when there is no image.
 */
using System;
using UnityEngine;

[AddComponentMenu("XGUI/Texture")]
public class XGUITexture : XGUIContainer
{
	public bool useOnlyGuiRepaint = true;

	public ScaleMode scaleMode = ScaleMode.ScaleAndCrop;

	public bool alphaBland = true;

	/// <summary>
	/// Zero makes DrawTexture use the texture's own aspect ratio.
	/// </summary>
	[Range(0f, 3f)]
	public float imageAspect;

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
			if (this.useOnlyGuiRepaint && current.type != EventType.Repaint)
			{
				base.IterateContainers(current, this, true);
			}
			else
			{
				// With no image, nothing is drawn, but children are still processed before
				// returning.
				if (this.containerSettings == null || !this.guiContent.image)
				{
					base.IterateContainers(current, this, true);
					return;
				}
				GUI.DrawTexture(rect, this.guiContent.image, this.scaleMode, this.alphaBland, this.imageAspect);
				base.IterateContainers(current, this, true);
			}
		}
	}
}
