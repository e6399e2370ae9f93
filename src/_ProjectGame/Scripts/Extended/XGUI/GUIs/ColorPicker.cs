/*
 * Treats the container's image as a palette. Presses, releases and drags inside its last computed
 * rect set selectedColor from the texture pixel under the pointer.
 */
using UnityEngine;


[AddComponentMenu("XGUI/ColorPicker")]
public class XGUIColorPicker : XGUIContainer {
	public Color selectedColor;
	
	
	Vector2 mousePosition = Vector2.zero;
	public override void OnXGUIEnd(Event current, XGUIContainer owner)
	{
		base.OnXGUIEnd(current, owner);		
		CheckColorPalette(current);
	}

    void CheckColorPalette(Event current)
    {
		if(guiContent.image == null) return;
		
		// GUI y grows downward but texture rows count upward, so y is flipped. For a rect with
		// y=10 and height=100, a mouse y of 30 gives pixel row 100-30+10 = 80.
		mousePosition = new Vector2((int)(current.mousePosition.x - containerSettings.GetLastCalculatedPosition().x), (int)(containerSettings.GetLastCalculatedPosition().height - current.mousePosition.y + containerSettings.GetLastCalculatedPosition().y));
		
		if(!containerSettings.GetLastCalculatedPosition().Contains(current.mousePosition)) return;
		
		switch(current.type)
		{
		case EventType.MouseDown:
		case EventType.MouseUp:
		case EventType.MouseDrag:
			
			var texture = guiContent.image as Texture2D;
			selectedColor = texture.GetPixel((int)mousePosition.x, (int)mousePosition.y);
			break;
		}        
    }
	
}
