/*
 * Draws a horizontal slider in the rect given by its container settings, keeping the value between
 * minValue and maxValue and optionally snapping it to whole numbers. Child containers are then
 * laid out inside it.
 */
using UnityEngine;

[AddComponentMenu("XGUI/Slider Horizontal")]
public class XGUIHorizontalSlider : XGUIContainer {
	public float sliderValue = 0;
	public float minValue = 0;
	public float maxValue = 10;
	
	public bool drawAsIntSlider = false;
	
	[ShowExtendedGUISkin("skin")]
	public string thumbStyle = "horizontalsliderthumb";

	override public void OnEnable ()
	{
		base.OnEnable ();
	
		if(containerSettings != null)
		{
			// An empty style name falls back to the standard slider track style, so a newly added
			// component still draws.
			if(string.IsNullOrEmpty(containerSettings.guiStyleName))
			{
				containerSettings.guiStyleName = "horizontalslider";
			}
		}
	}
	
    override public void OnXGUI(Event current, XGUIContainer owner)
    {
        guiEnabledInHierarchy = GetOnGuiEnabledInHierarchy(owner);
        
        if(!guiEnabledInHierarchy && current.type != EventType.Repaint) return;
		
		if(containerSettings == null)  return;	
		
		Rect thisRect = containerSettings.CalculatePosition(owner, this, current);
		
		sliderValue = GUI.HorizontalSlider(thisRect, sliderValue, minValue, maxValue, containerSettings.guiStyleName, thumbStyle); 	
		if(drawAsIntSlider)
		{
			// Rounds after the slider returns, so a drag that lands on 3.6 is stored as 4.
			sliderValue = Mathf.RoundToInt(sliderValue);
		}
		
		IterateContainers(current, this);
    }
}
