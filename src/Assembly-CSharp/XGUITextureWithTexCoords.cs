/*
 * Draws part of guiContent.image chosen by texCoords, tinted by guiColor, then visits children.
 * With useOnlyGuiRepaint set, non-Repaint events skip drawing and pass to the children inside a
 * GUI group. A missing image returns before any children are visited.
 */
using UnityEngine;

[AddComponentMenu("XGUI/Texture with tex. coords")]
public class XGUITextureWithTexCoords : XGUIContainer
{
	public bool useOnlyGuiRepaint = true;

	public bool alphaBland = true;

	/// <summary>
	/// Normalized texture coordinates; the default covers the whole image, while width and height
	/// of 0.5 would show a quarter of it.
	/// </summary>
	public Rect texCoords = new Rect(0f, 0f, 1f, 1f);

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
				// Inside the group, children's positions are relative to this rect's origin and
				// clipped to it.
				GUI.BeginGroup(rect);
				base.IterateContainers(current, this, true);
				GUI.EndGroup();
			}
			else
			{
				if (this.containerSettings == null || !this.guiContent.image)
				{
					// Unlike the non-Repaint path, children are skipped here when there is no
					// image.
					return;
				}
				Color color = GUI.color;
				// When either GUI or this control is disabled, alpha is halved: a guiColor alpha
				// of 0.8 draws at 0.4. The previous color is restored after drawing.
				GUI.color = ((GUI.enabled && this.guiEnabled) ? this.guiColor : new Color(this.guiColor.r, this.guiColor.g, this.guiColor.b, this.guiColor.a * 0.5f));
				GUI.DrawTextureWithTexCoords(rect, this.guiContent.image, this.texCoords, this.alphaBland);
				GUI.color = color;
				base.IterateContainers(current, this, true);
			}
		}
	}
}
