/*
 * An integer text field that keeps fieldValue in sync with its text. On each Repaint, valid text
 * updates fieldValue. Invalid text other than "-" is cleared to empty, and fieldValue keeps the
 * last valid number. An optional shadow label mirrors the text.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("XGUI/Int Field")]
public class XGUIIntField : XGUITextField {
    public int fieldValue = 0;
    
    override public void OnEnable()
    {
		if(guiContent != null)
		{
			// The text is seeded from fieldValue so the field shows the serialized value when
			// enabled.
			guiContent.text = "" + fieldValue;
		}
		
		if(shadowSettings != null)
      		shadowSettings.shadowGuiContent.text = guiContent.text;
		
        base.OnEnable();
    }
    
    public void SetFieldValue(int value)
    {
        fieldValue = value;
        guiContent.text = value.ToString();
    }
    
    override public void OnXGUI(Event current, XGUIContainer owner = null)
    {
        guiEnabledInHierarchy = GetOnGuiEnabledInHierarchy(owner);
        
        if(!guiEnabledInHierarchy && current.type != EventType.Repaint) return;
        
        Rect thisRect = containerSettings.CalculatePosition(owner, this, current);
        
        var textStyle = GetStyle();
        var color = GUI.color;
        if(current.type == EventType.Repaint)
        {
			// Example: typing "12" sets fieldValue to 12; typing on to "12a" clears the text and
			// fieldValue stays 12.
			if(guiContent.text != string.Empty)
			{
				int result = 0;
				if(int.TryParse(guiContent.text, out result))
				{
					fieldValue = result;
				}
				else if(guiContent.text != "-")
				{
					guiContent.text = string.Empty;
				}
			}
			
            if(shadowSettings.drawShadow)
            {   
                // The shadow text is copied on every Repaint, so it always shows the current text,
                // including an empty string.
                if(shadowSettings.shadowGuiContent.text != guiContent.text)
                {
                    shadowSettings.shadowGuiContent.text = guiContent.text;
                }
                                
                GUI.color = shadowSettings.GetColor(guiColor);
                Rect temp = new Rect(thisRect);
                temp.xMin += shadowSettings.shadowOffset.x;
                temp.yMin += shadowSettings.shadowOffset.y;
                GUI.enabled = false;            
                GUI.Label(temp,shadowSettings.shadowGuiContent, textStyle  ?? GUI.skin.textField);
                GUI.enabled = true; 
                GUI.color = color;
            }            
        }
        
        // This runs on every event so input reaches the field; parsing waits for the next Repaint.
        guiContent.text = GUI.TextField(thisRect, guiContent.text, textStyle  ?? GUI.skin.textField);
        
        GetIsFocused(thisRect, current);
        IterateContainers(current, this);
    }
}
