/*
 * Draws a quad textured by a material with immediate GL calls over the container's rect, then
 * draws the child containers. Non-Repaint events only route to the children, inside a GUI group at
 * the rect.
 */
using UnityEngine;

[AddComponentMenu("XGUI/Material")]
public class XGUIMaterial : XGUIContainer {
	
	public Material material;	
	/// <summary>
	/// Always true here, so the quad is only drawn during Repaint.
	/// </summary>
	bool useOnlyGuiRepaint = true;
	
	[Range(1,10)]
	public float tilingX = 1;
	
	[Range(1,10)]
	public float tilingY = 1;	
	
	public bool pixelPerfect = true;
	
	override public void OnXGUI(Event current, XGUIContainer owner)
	{	
		guiEnabledInHierarchy = GetOnGuiEnabledInHierarchy(owner);
		
		if(!guiEnabledInHierarchy && current.type != EventType.Repaint) return;
		
		if(material == null) return;
		
		Rect thisRect = containerSettings.CalculatePosition(owner, this, current);
		
		if(owner == null || _isInsideParentContainer)
		{
            
			if(useOnlyGuiRepaint && current.type != EventType.Repaint)
			{
				GUI.BeginGroup(thisRect);
				
				IterateContainers(current, this, false);
				
				GUI.EndGroup();
				return;
			}
			
			// With no texture, only the children are drawn.
			if(containerSettings == null || material.mainTexture == null)
			{
				IterateContainers(current, this);
				return;
			}
			
			float texWidth = tilingX;
			float texHeight = tilingY;
			
			// With pixelPerfect, the UV range is rect size over texture size times tiling: a
			// 256-wide rect over a 128-wide texture with tiling 1 gives u from 0 to 2.
			if(pixelPerfect)
			{
				texWidth = thisRect.width / material.mainTexture.width * tilingX;
				texHeight = thisRect.height / material.mainTexture.height * tilingY;
			}
		
			GL.PushMatrix();			
			
			material.SetPass(0);
			
			
			GL.Begin(GL.QUADS);
			// When disabled, the tint keeps its color but halves its alpha.
			GL.Color(GUI.enabled && guiEnabled ? guiColor : new Color(guiColor.r, guiColor.g, guiColor.b, guiColor.a*0.5f));
			
			// GUI y grows downward, so v = 0 goes on the bottom edge (yMax) to keep the texture
			// upright.
			GL.TexCoord2(0, 0);
				GL.Vertex3(thisRect.xMin, thisRect.yMax, 0);
				
				GL.TexCoord2(0, texHeight); 
				GL.Vertex3(thisRect.xMin, thisRect.yMin,0);
				
				GL.TexCoord2(texWidth, texHeight);
				GL.Vertex3(thisRect.xMax, thisRect.yMin, 0);
				
				GL.TexCoord2(texWidth, 0); 
				GL.Vertex3(thisRect.xMax,thisRect.yMax,0);
			GL.End();
			
			
			GL.PopMatrix();
			
			
			IterateContainers(current, this);
		}
	}
} 
