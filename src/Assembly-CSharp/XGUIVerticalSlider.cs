/*
 * A vertical slider whose value is stored in sliderValue between minValue and maxValue. OnEnable
 * fills in a default track style name. OnXGUI draws the slider using the track and thumb style
 * names from the current skin. It optionally rounds the result to a whole number, then visits
 * children.
 */
using UnityEngine;

[AddComponentMenu("XGUI/Slider Vertical")]
public class XGUIVerticalSlider : XGUIContainer
{
	public float sliderValue;

	public float minValue;

	public float maxValue = 10f;

	public bool drawAsIntSlider;

	[ShowExtendedGUISkin("skin")]
	public string thumbStyle = "verticalsliderthumb";

	public override void OnEnable()
	{
		base.OnEnable();
		// Only fills an empty name on existing settings; it does not create missing settings.
		if (this.containerSettings != null && string.IsNullOrEmpty(this.containerSettings.guiStyleName))
		{
			this.containerSettings.guiStyleName = "verticalslider";
		}
	}

	public override void OnXGUI(Event current, XGUIContainer owner)
	{
		this.guiEnabledInHierarchy = base.GetOnGuiEnabledInHierarchy(owner);
		if (!this.guiEnabledInHierarchy && current.type != EventType.Repaint)
		{
			return;
		}
		// With no settings, neither the slider nor any children are drawn.
		if (this.containerSettings == null)
		{
			return;
		}
		Rect rect = this.containerSettings.CalculatePosition(owner, this, current);
		this.sliderValue = GUI.VerticalSlider(rect, this.sliderValue, this.minValue, this.maxValue, this.containerSettings.guiStyleName, this.thumbStyle);
		if (this.drawAsIntSlider)
		{
			// Rounding happens after the slider reads input, so 3.6 is stored as 4 and the next
			// pass starts from the whole number.
			this.sliderValue = Mathf.RoundToInt(this.sliderValue);
		}
		base.IterateContainers(current, this, true);
	}
}
