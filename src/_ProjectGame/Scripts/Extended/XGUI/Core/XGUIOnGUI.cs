/*
 * Draws a tree of XGUIContainer components with Unity's immediate-mode GUI. RescanHierarchy
 * collects the containers on direct children and sorts them by drawingOrder. OnGUI does nothing
 * until that list exists. On each event, DrawOnGUI draws every active container under its own
 * GUI.enabled and GUI.color. A destroyed container, or one without settings, triggers a
 * non-recursive rescan once the loop ends. When settings3D.renderToTexture is set, Repaint output
 * is redirected into a RenderTexture sized from settings3D.position and the previous target is
 * restored afterwards. MouseOver3DScreen maps texture coordinates back into that texture's pixels
 * for hover.
 */
using System.Collections.Generic;
using System.Linq;
using System;

using UnityEngine;
using XGUI.Helpers;

[ExecuteInEditMode]
[AddComponentMenu("XGUI/OnGUI")]
public class XGUIOnGUI : MonoBehaviour {
    
    public GUISkin defaultSkin;
    
    [HideInInspector]
    public List<XGUIContainer> containers;
    
    //default settings
    [ShowInBox(1,1,1,1)]
    public Settings3D settings3D;

    /// <summary>
    /// Position may mix pixel and percent components; activeRenderTexture holds the render target
    /// that was active before OnGUI redirected drawing, so it can be put back after DrawOnGUI.
    /// </summary>
    [Serializable]
    public class Settings3D
    {
        public bool renderToTexture;     
        public RenderTexture renderTexture;
        public RectLayouted position;
        public XGUIContainerEnums.LayoutAnchor layoutAnchor;

        [HideInInspector]
        public RenderTexture activeRenderTexture;
    }

    [Serializable]
    public class DebugSettings
    {        
        public bool doNotHighlightInPlay;
        public bool highlightWithGL = true;
        public bool highlightSelected = true;
        public Action editorOnGUIdelegate;
    }

    public static DebugSettings xguiDebugSettings;        
    
    void OnDestroy()
    {
    }

    /// <summary>
    /// Should be called if hierarchy has changed IN PLAY MODE
    /// </summary>
    public void RescanHierarchy(bool withChildrens)
    {       
        if(containers != null)
            containers.Clear();
        else
            containers = new List<XGUIContainer>();
        
        int childs = transform.childCount;
        for(int i=0;i<childs;i++)
        { 
            var components = transform.GetChild(i).GetComponents<XGUIContainer>();
            int compsCount = components.Length;
            for(int compID=0;compID < compsCount;compID++)
            {
                var t = components[compID];
                containers.Add(t);
                if(withChildrens) t.RescanHierarchy(true);
                
                // Settings are created here so the drawingOrder read below and the sort key are
                // never read from null.
                if(t.containerSettings == null)             
                {                             
                    t.containerSettings = new XGUIContainer.Settings();
                }   
                    
                if(t.containerSettings.drawingOrder == 0)
                {                    
                    t.containerSettings.drawingOrder = containers.Count-1;
                }
            }
        }
        
        // OrderBy is a stable sort, so containers with equal drawingOrder keep their discovery
        // order.
        containers = containers.OrderBy(t => t.containerSettings.drawingOrder).ToList();      
    }
    
    void RescanHierarchy()
    {      
        RescanHierarchy(true);
    }
    
    void Start()
    {
        // With useGUILayout off, Unity skips Layout events for this OnGUI, so the XGUIWindow-only
        // Layout branch in DrawOnGUI is not reached.
        this.useGUILayout = false;
    }
    
    void OnEnable()
    {
    }
    public void OnGUI() {
     
        if(containers == null) return;

        // The texture is only (re)sized on Repaint. An existing texture of the wrong size is
        // replaced by a new one with the same depth and format. A missing one is created only in
        // play mode, with a 16-bit depth buffer; in edit mode drawing stays on screen.
        if(settings3D.renderToTexture && Event.current.type == EventType.Repaint)
        {
            Rect screenRect = GetRenderTextureScreenRect();
            if(settings3D.renderTexture == null || 
                settings3D.renderTexture.width != (int)screenRect.width || 
                settings3D.renderTexture.height != (int)screenRect.height)
            {   
                //check if we can recreate size
                if(settings3D.renderTexture)
                {
                  Resources.UnloadAsset(settings3D.renderTexture);
                  settings3D.renderTexture.width = (int)screenRect.width;
                  settings3D.renderTexture.height = (int)screenRect.height;
                  RenderTexture copy = new RenderTexture((int)screenRect.width, (int)screenRect.height, settings3D.renderTexture.depth, settings3D.renderTexture.format);
                  Destroy(settings3D.renderTexture);
                  settings3D.renderTexture = copy;
                }
              else if(Application.isPlaying)
              {
                settings3D.renderTexture = new RenderTexture((int)screenRect.width, (int)screenRect.height, 16, RenderTextureFormat.Default)
                {
                  hideFlags = HideFlags.DontSave
                };
              }
                        
            }
            
            //save active texture and set new one
            if(settings3D.renderTexture && Event.current.type == EventType.Repaint)
            {
                //save
                settings3D.activeRenderTexture = RenderTexture.active;
                if(settings3D.renderTexture != null)
                {
                    RenderTexture.active = settings3D.renderTexture;
                    GL.Clear(false, true, new Color(0,0,0,0));
                }
            }            
        }

        DrawOnGUI();

        // Restores the target saved above; this must run after DrawOnGUI so every container draws
        // into the texture.
        if(settings3D.renderToTexture && settings3D.renderTexture && Event.current.type == EventType.Repaint)
        {
            RenderTexture.active = settings3D.activeRenderTexture;
        }
    }
    void EditorOnGUI()
    {
    }

    /// <summary>
    /// Sent by XGUI3DScreen with the pointer's texture coordinate; the buttons under it get OnButtonOver3D
    /// </summary>
    void MouseOver3DScreen(Vector2 textureCoord)
    {
        // Example: coordinate (0.5, 0.25) on a 512x256 texture gives point (256, 64). That point
        // is tested against each button's last calculated rect, so the rects from the latest draw
        // are used.
        if(!settings3D.renderTexture) return;
        Vector2 point = new Vector2(textureCoord.x * settings3D.renderTexture.width, textureCoord.y * settings3D.renderTexture.height);
        foreach(var button in GetComponentsInChildren<XGUIButton>())
        {
            if(button.containerSettings.GetLastCalculatedPosition().Contains(point))
                button.SendMessage("OnButtonOver3D", null, SendMessageOptions.DontRequireReceiver);
        }
    }
    
    /// <summary>
    /// Percent components use 1% of the screen size: width 50 in percents on a 1920-pixel screen
    /// gives 960. The rect is then anchored against the full screen and clamped to at least 1x1, so
    /// the texture size is never zero.
    /// </summary>
    Rect GetRenderTextureScreenRect()
    {
        Rect outRect = this.settings3D.position.GetRect();
        Rect rect = new Rect(outRect);

        Rect screenRect = new Rect(0,0, Screen.width, Screen.height);

        if(settings3D.position.isUsePercents())
        {
            float tx= screenRect.width *0.01f, ty = screenRect.height *0.01f;
            if(settings3D.position.x.inPercents) rect.x= outRect.x *tx;
            if(settings3D.position.y.inPercents) rect.y= outRect.y *ty;
            
            if(settings3D.position.width.inPercents) rect.width= tx * outRect.width;
            if(settings3D.position.height.inPercents) rect.height= ty * outRect.height;
        }

        rect = rect.CalculateXGUILayouts(this.settings3D.layoutAnchor, screenRect);

        if(rect.width < 1) rect.width = 1;
        if(rect.height < 1) rect.height = 1;
        
        return rect;       
    }
    
    void DrawOnGUI()
    {
        Event e = Event.current;
        int containerCount = containers.Count;
        // In render-to-texture mode, mouse events are consumed before any container sees them;
        // hover arrives only through MouseOver3DScreen.
        if(settings3D.renderToTexture && e.isMouse)
        {
            Event.current.Use();
        }
        
        bool forceRescan = false;
        for(int i=0;i<containerCount;i++)
        {            
            var xguiContainer = containers[i];
            // Destroyed entries are skipped and only flagged, because RescanHierarchy replaces the
            // list being iterated; the rescan runs after the loop.
            if(xguiContainer == null)
            {
                forceRescan = true;
                continue;
            }

            if(xguiContainer.containerSettings == null)
            {
                xguiContainer.containerSettings = new XGUIContainer.Settings();
                forceRescan = true;
            }

            if(!xguiContainer.gameObject.activeInHierarchy) continue;   
            
            // When layout is on, only XGUIWindow containers take part in the Layout event.
            if(useGUILayout && e.type == EventType.Layout)
            {
               if( xguiContainer as XGUIWindow == null) continue; 
            }                          
                           
            bool enabledTemp = GUI.enabled;
            var tempColor = GUI.color;
            
            GUI.enabled = xguiContainer.guiEnabled;
            GUI.color = xguiContainer.guiColor;

            // CalculatePosition runs before the _isInsideParentContainer check, and RotateBegin
            // and RotateEnd are always paired whether or not the container draws.
            var containerRect = xguiContainer.containerSettings.CalculatePosition(null, xguiContainer, e);                            

            //begin rotate
            xguiContainer.containerSettings.rotationSettings.RotateBegin(xguiContainer, containerRect);
            if(xguiContainer._isInsideParentContainer){
            
                GUI.color = xguiContainer.guiColor;
                xguiContainer.OnXGUI(e);
                xguiContainer.OnXGUIEnd(e);                
                GUI.color = tempColor;
            }

            //end rotate
            xguiContainer.containerSettings.rotationSettings.RotateEnd();
            
            //restore enabled             
            GUI.enabled = enabledTemp;
        }
        
        
        if(forceRescan)        
            RescanHierarchy(false);     

    }
}
