/*
 * A button container that draws itself and then its child containers inside its rect. It has three
 * drawing paths. A hover highlight set by OnButtonOver3D draws the hover look for one Repaint.
 * drawInsideScrollView draws a box and tracks the press itself in UpdateEvents. Otherwise a plain
 * GUI.Button fires onButtonPressed.
 */
using UnityEngine;

[AddComponentMenu("XGUI/Button")]
public class XGUIButton : XGUIContainer {
	public bool drawInsideScrollView;
	public System.Action onButtonPressed;
	
	
	
	bool overIn3D;
	void OnButtonOver3D()
	{
		overIn3D = true;               
    }
	
	GUIStyle overStyle;
	override public void OnEnable ()
	{
		base.OnEnable ();
		_buttonPressed = false;
	}
	
   
    override public void OnXGUI(Event current, XGUIContainer owner = null)
    {
		if(containerSettings == null)  return;
        
        guiEnabledInHierarchy = GetOnGuiEnabledInHierarchy(owner);

        // When disabled in the hierarchy, only Repaint continues, so the button is still drawn but
        // receives no input.
        if(!guiEnabledInHierarchy && current.type != EventType.Repaint) return;
		
        Rect thisRect = containerSettings.CalculatePosition(owner, this, current);
        
        if(_isInsideParentContainer)
        {              

			var tempStyle = GetStyle();
  			if(overIn3D == true && current.type == EventType.Repaint){

				// The highlight style is copied once from the current style or the skin button.
				// Its normal background is replaced by the hover background, or the active one
				// when hover has none.
				if(overStyle == null)
				{
					overStyle = new GUIStyle(tempStyle ?? GUI.skin.button);
				}
				overStyle.normal.background =	overStyle.hover.background ?? overStyle.active.background;
				
				GUI.Box(thisRect, guiContent, overStyle);
  			}
			else if(drawInsideScrollView)
			{
				GUI.Box(thisRect, guiContent, tempStyle  ?? GUI.skin.button);
				UpdateEvents(current);
			}
          	else if(GUI.Button(thisRect, guiContent, tempStyle  ?? GUI.skin.button))
          	{
				if(onButtonPressed != null)
              		onButtonPressed();
			}	

			// The flag is cleared after the Repaint, so the highlight lasts only until the next
			// Repaint unless OnButtonOver3D is sent again.
			if(overIn3D == true && current.type == EventType.Repaint){
				overIn3D = false;
				GUI.backgroundColor = Color.white;
			}          
            
            IterateContainers(current, this);
        }
    }
	
	protected bool _buttonPressed = false;
	protected Vector2 _buttonPressedPosition = Vector2.zero;
	/// <summary>
	/// A press starts only on mouse down inside the last calculated rect, and takes hotControl.
	/// onButtonPressed fires on mouse up only if that press started here and the release is also
	/// inside the rect. A release outside clears the press without firing.
	/// </summary>
	void UpdateEvents(Event current)
	{
		int controlID = GUIUtility.GetControlID(containerId, FocusType.Passive);
		var eventType = current.GetTypeForControl(controlID);
		
		switch(eventType)
		{
		case EventType.MouseDown:
		case EventType.ContextClick:
			if(guiEnabled)
			{
				if(containerSettings.GetLastCalculatedPosition().Contains(current.mousePosition))
				{
					_buttonPressed = true;
					
					_buttonPressedPosition = current.mousePosition;
					GUIUtility.hotControl = controlID;
					current.Use();
				}
			}
			break;
		case EventType.MouseUp:
			if(guiEnabled)
			{
				if(_buttonPressed == true)
				{
					_buttonPressed = false;
					GUIUtility.hotControl = 0;
					if(containerSettings.GetLastCalculatedPosition().Contains(current.mousePosition))
					{
						if(onButtonPressed != null)
							onButtonPressed();
						current.Use();
					}
				}
			}
			break;
		}
	}
}
