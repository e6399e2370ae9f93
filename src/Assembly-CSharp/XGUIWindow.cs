/*
 * Hosts child containers inside a draggable GUI.Window. It finds an XGUIOnGUI component on the
 * root object, switches its useGUILayout on while drawing and off when disabled. GUI.Window relies
 * on GUI layout being enabled. The window callback draws the children and makes the window
 * draggable, and the moved rect is written back into the settings.
 */
using UnityEngine;

[AddComponentMenu("XGUI/Window")]
public class XGUIWindow : XGUIContainer
{
	private XGUIOnGUI guiDriver;

	public override void OnEnable()
	{
		// Cached once; OnXGUI repeats the lookup if it is still missing.
		if (this.guiDriver == null)
		{
			this.guiDriver = base.transform.root.GetComponent<XGUIOnGUI>();
		}
	}

	private void OnDisable()
	{
		if (this.guiDriver)
		{
			// Turns layout off again when this window stops drawing.
			this.guiDriver.useGUILayout = false;
		}
	}

	public override void OnXGUI(Event current, XGUIContainer owner = null)
	{
		if (this.guiDriver == null)
		{
			this.guiDriver = base.transform.root.GetComponent<XGUIOnGUI>();
		}
		if (this.guiDriver)
		{
			this.guiDriver.useGUILayout = true;
		}
		this.guiEnabledInHierarchy = base.GetOnGuiEnabledInHierarchy(owner);
		if (!this.guiEnabledInHierarchy && current.type != EventType.Repaint)
		{
			return;
		}
		Rect rect = this.containerSettings.CalculatePosition(owner, this, current);
		GUIStyle style = base.GetStyle();
		if (owner == null || this._isInsideParentContainer)
		{
			// The containerId doubles as the window ID, so each window in one GUI pass needs a
			// distinct containerId.
			rect = GUI.Window(this.containerId, rect, this.Window, this.guiContent, style);
			// Writing the returned rect back keeps the window where the user dragged it on later
			// passes.
			this.containerSettings.position.SetPositionRect(owner, rect);
		}
	}

	private void Window(int id)
	{
		base.IterateContainers(Event.current, this, false);
		// Called after the children, so they handle events first; with no rect argument the whole
		// window acts as a drag handle.
		GUI.DragWindow();
	}
}
