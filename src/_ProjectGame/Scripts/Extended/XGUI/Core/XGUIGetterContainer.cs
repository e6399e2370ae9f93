/*
 * Looks up the XGUI components attached to one GameObject and keeps them, with one property per
 * component type. Each property reads its own cache field, and only when that field is null asks
 * the GameObject for the component and stores the result. XBehaviour creates one instance per
 * behaviour on the first read of XGet, so the cached references last as long as that behaviour
 * keeps the container.
 */
using UnityEngine;

public class XGUIGetterContainer
{
	/// <summary>
	/// Every lookup runs against this object; it is set once in the constructor and is not
	/// reassigned anywhere in this class.
	/// </summary>
	private GameObject go;
	
	/// <summary>
	/// One cache slot per property below; each starts null and is filled by its own getter.
	/// </summary>
	private XGUIContainer cachedContainer;
	private XGUIToggle cachedToggle;
	private XGUIButton cachedButton;
	private XGUILabel cachedLabel;
	private XGUITextField cachedTextField;
	private XGUIPasswordField cachedPasswordField;
	private XGUIIntField cachedIntField;
	private XGUIFloatField cachedFloatField;
	private XGUIOnGUI cachedOnGUI;
	private XGUIButtonUnityMessage cachedButtonUnity;
	private XGUI3DScreen cachedScreen3D;
	private XGUIColorPicker cachedColorPicker;
	private XGUIHorizontalSlider cachedHorizontalSlider;
	private XGUIVerticalSlider cachedVerticalSlider;
	private XGUIMaterial cachedMaterial;
	private XGUIScrollViewMobile cachedScrollViewMobile;
	private XGUITextArea cachedTextArea;
	private XGUITexture cachedTexture;
	private XGUITextureWithTexCoords cachedTextureWithTexCoords;
	private XGUIWindow cachedWindow;
	
	/// <summary>
	/// Performs no lookups here; each component search is deferred until its property is first
	/// read.
	/// </summary>
	public XGUIGetterContainer(GameObject _go)
	{
		go = _go;
	}
	
	/// <summary>
	/// Once a component is found, later reads reuse the reference without searching again. The ??
	/// check tests plain C# null, not Unity's destroyed-object check, so a component destroyed
	/// after being cached is still returned.
	/// </summary>
	public XGUIContainer container {
		get { return cachedContainer ?? (cachedContainer = go.GetComponent<XGUIContainer>()); }
	}
	
	public XGUIToggle toggle {
		get { return cachedToggle ?? (cachedToggle = go.GetComponent<XGUIToggle>()); }
	}
	
	public XGUIButton button {
		get { return cachedButton ?? (cachedButton = go.GetComponent<XGUIButton>()); }
	}
	
	public XGUILabel label {
		get { return cachedLabel ?? (cachedLabel = go.GetComponent<XGUILabel>()); }
	}
	
	public XGUITextField textField {
		get { return cachedTextField ?? (cachedTextField = go.GetComponent<XGUITextField>()); }
	}
	
	public XGUIPasswordField passwordField {
		get { return cachedPasswordField ?? (cachedPasswordField = go.GetComponent<XGUIPasswordField>()); }
	}
	
	public XGUIIntField intField {
		get { return cachedIntField ?? (cachedIntField = go.GetComponent<XGUIIntField>()); }
	}
	
	public XGUIFloatField floatField {
		get { return cachedFloatField ?? (cachedFloatField = go.GetComponent<XGUIFloatField>()); }
	}
	
	public XGUIOnGUI onGUI {
		get { return cachedOnGUI ?? (cachedOnGUI = go.GetComponent<XGUIOnGUI>()); }
	}
	
	public XGUIButtonUnityMessage buttonUnity {
		get { return cachedButtonUnity ?? (cachedButtonUnity = go.GetComponent<XGUIButtonUnityMessage>()); }
	}
	
	public XGUI3DScreen screen3D {
		get { return cachedScreen3D ?? (cachedScreen3D = go.GetComponent<XGUI3DScreen>()); }
	}
	
	public XGUIColorPicker colorPicker {
		get { return cachedColorPicker ?? (cachedColorPicker = go.GetComponent<XGUIColorPicker>()); }
	}
	
	public XGUIHorizontalSlider horizontalSlider {
		get { return cachedHorizontalSlider ?? (cachedHorizontalSlider = go.GetComponent<XGUIHorizontalSlider>()); }
	}
	
	public XGUIVerticalSlider verticalSlider {
		get { return cachedVerticalSlider ?? (cachedVerticalSlider = go.GetComponent<XGUIVerticalSlider>()); }
	}
	
	public XGUIMaterial material {
		get { return cachedMaterial ?? (cachedMaterial = go.GetComponent<XGUIMaterial>()); }
	}
	
	public XGUIScrollViewMobile scrollViewMobile {
		get { return cachedScrollViewMobile ?? (cachedScrollViewMobile = go.GetComponent<XGUIScrollViewMobile>()); }
	}
	
	public XGUITextArea textArea {
		get { return cachedTextArea ?? (cachedTextArea = go.GetComponent<XGUITextArea>()); }
	}
	
	public XGUITexture texture {
		get { return cachedTexture ?? (cachedTexture = go.GetComponent<XGUITexture>()); }
	}
	
	public XGUITextureWithTexCoords textureWithTexCoords {
		get { return cachedTextureWithTexCoords ?? (cachedTextureWithTexCoords = go.GetComponent<XGUITextureWithTexCoords>()); }
	}
	
	public XGUIWindow window {
		get { return cachedWindow ?? (cachedWindow = go.GetComponent<XGUIWindow>()); }
	}
}
