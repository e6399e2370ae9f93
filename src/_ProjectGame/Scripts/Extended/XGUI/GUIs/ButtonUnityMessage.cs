/*
 * A button container that, when clicked, invokes onButtonPressed and then sends every name in
 * unityMessages to every object in targetObjects, either up the hierarchy or directly. It then
 * draws its child containers.
 */
using UnityEngine;

[AddComponentMenu("XGUI/Button Unity Message")]
public class XGUIButtonUnityMessage : XGUIContainer {
	
	public string[] unityMessages;
	public GameObject[] targetObjects;
	
	public bool sendMessageUpwards = false;
	public SendMessageOptions sendMessageOptions;
	
	public System.Action onButtonPressed;
    
	override public void OnXGUI(Event current, XGUIContainer owner = null)
	{       
		if(containerSettings == null) return;
		
		guiEnabledInHierarchy = GetOnGuiEnabledInHierarchy(owner);
		
		if(!guiEnabledInHierarchy && current.type != EventType.Repaint) return;
		
		Rect thisRect = containerSettings.CalculatePosition(owner, this, current);
		// It is drawn at the top level (no owner) or when it lies inside its parent container.
		if(owner == null || _isInsideParentContainer)
		{                            
			var tempStyle = GetStyle();            
			if(GUI.Button(thisRect, guiContent, tempStyle  ?? GUI.skin.button))
			{
				if(onButtonPressed != null)
					onButtonPressed();

				
				// Null arrays count as empty. Sends go message by message across all targets, so 2
				// messages and 3 targets make 6 sends, and null targets are skipped.
				int targetCount = targetObjects == null? 0: targetObjects.Length;
				int messageCount = unityMessages == null ? 0 : unityMessages.Length;
                for(int i=0;i<messageCount;i++)
                {
                    for(int j=0;j<targetCount;j++)
                    {
						if(sendMessageUpwards && targetObjects[j] != null)
						{
							targetObjects[j].SendMessageUpwards(unityMessages[i], sendMessageOptions);
						}
						else if(targetObjects[j] != null)
						{
                        	targetObjects[j].SendMessage(unityMessages[i], sendMessageOptions);
						}
                    }
                }                
			}          
			IterateContainers(current, this);
		}
	}	
}
