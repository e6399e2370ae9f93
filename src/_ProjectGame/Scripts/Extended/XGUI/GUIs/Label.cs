/*
 * Draws a label from text or an image, with an optional offset shadow behind it, and then passes
 * the event on to child containers. Layout is computed on every event that is accepted. Drawing
 * happens only on Repaint. Children are visited only when the label has no owner or
 * _isInsideParentContainer is set.
 */
using UnityEngine;

[AddComponentMenu("XGUI/Label")]
public class XGUILabel : XGUIContainer {
    
    [System.Serializable]
    public class Shadow
    {
        public bool drawShadow;
        [ShowExtendedGUIContent]
        public GUIContent shadowGuiContent;      
        public bool autoUpdateText = true;
        public bool autoUpdateImage = true;
        
        public Vector2 shadowOffset = new Vector2(2,2);
        [SerializeField]
        Color shadowColor = Color.black;

        /// <summary>
        /// Takes RGB from shadowColor but alpha from the given colour, so the shadow fades along
        /// with the label.
        /// </summary>
        internal Color GetColor(Color color) { return new Color(shadowColor.r, shadowColor.g, shadowColor.b, color.a); }
    }
    
    
    public Shadow shadowSettings;    
    
    override public void OnXGUI(Event current, XGUIContainer owner = null)
    {
        guiEnabledInHierarchy = GetOnGuiEnabledInHierarchy(owner);            
        if(!guiEnabledInHierarchy && current.type != EventType.Repaint) return;
        
        Rect thisRect = containerSettings.CalculatePosition(owner, this, current);
        
        if(owner == null || _isInsideParentContainer)
        {
			
            if(current.type == EventType.Repaint)
            {
                var tempStyle = GetStyle();     
                var color = GUI.color;
                if(shadowSettings.drawShadow && current.type == EventType.Repaint)
                {   
                    if((shadowSettings.shadowGuiContent.text != guiContent.text) || (guiContent.text == string.Empty))
                    {
                        shadowSettings.shadowGuiContent.text = guiContent.text;
                    }
                                    
                    GUI.color = shadowSettings.GetColor(guiColor);
					
					if(shadowSettings.autoUpdateText)
					{
                    	shadowSettings.shadowGuiContent.text = guiContent.text;
					}
					
					if(shadowSettings.autoUpdateImage)
					{
						shadowSettings.shadowGuiContent.image = guiContent.image;
					}
                    
                    // Moving only xMin and yMin shrinks the rect rather than shifting it: rect
                    // (0,0,100,20) with offset (2,2) becomes (2,2,98,18).
                    Rect temp = new Rect(thisRect);
                    temp.xMin += shadowSettings.shadowOffset.x;
                    temp.yMin += shadowSettings.shadowOffset.y;                
                    GUI.Label(temp, shadowSettings.shadowGuiContent,tempStyle?? GUI.skin.label);

                    GUI.color = color; //restore color                    
                }
                
                // Drawn after the shadow so the label sits on top of it.
                GUI.Label(thisRect, guiContent, tempStyle ?? GUI.skin.label);
            }
            

            IterateContainers(current, this);
        }
    }

}
