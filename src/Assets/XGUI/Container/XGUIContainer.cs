/*
 * Builds a tree of IMGUI containers on GameObjects. Each container draws its box with a looked-up
 * style, then IterateContainers walks its child list, which RescanHierarchy fills and sorts. For
 * each active child it gets a position cached per frame from Settings.CalculatePosition, wraps the
 * child in RotationSettings.RotateBegin/RotateEnd and calls the child's OnXGUI. GUI.enabled and
 * GUI.color are set for each child and restored afterwards, and the enabled state passes down
 * through guiEnabledInHierarchy. Positions are relative to the parent's GUI group, while
 * screenPosition adds up absolute offsets that rotation pivots use. The auto-layout helpers
 * rewrite child x/y values to arrange children in rows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using XGUI.Helpers;

[AddComponentMenu("XGUI/Container")]
public class XGUIContainer : MonoBehaviour
{
    /// <summary>
    /// Created in the constructor, so derived containers can use it without a null check.
    /// </summary>
    protected DebugEditorOnly debugEditorOnly;
    [HideInInspector]
    public MouseActionAndCondition mouseActionAndCondition = new MouseActionAndCondition();
    [ShowTagsList]
    public List<string> tags;
    /// <summary>
    /// Enable or disable GUI with children
    /// </summary>
    public bool guiEnabled = true;
    [ShowInBox(1, 1, 1, 1)]
    public Settings containerSettings = new Settings();
    /// <summary>
    /// Direct child containers in ascending drawingOrder, rebuilt by RescanHierarchy; a null entry
    /// found while drawing triggers a rebuild.
    /// </summary>
    [HideInInspector]
    public List<XGUIContainer> containers;
    [ShowExtendedGUIContent]
    public GUIContent guiContent;
    /// <summary>
    /// Settings for font style
    /// </summary>
    [HideInInspector]
    public FontSettings fontSettings = new FontSettings();
    /// <summary>
    /// The parent applies this to GUI.color while this container and its subtree are drawn, then
    /// restores the previous color.
    /// </summary>
    public Color guiColor = Color.white;
    /// <summary>
    /// Zero means not yet assigned; containerId fills it lazily from the instance ID.
    /// </summary>
    private int _containerId;
    /// <summary>
    /// Cached result of GetOnGuiEnabledInHierarchy: false whenever any ancestor is disabled;
    /// children read it from their owner.
    /// </summary>
    protected bool guiEnabledInHierarchy;
    /// <summary>
    /// Set by Settings.CalculatePosition: true for a root, otherwise whether the rect overlaps the
    /// parent's area; OnXGUI skips drawing when it is false.
    /// </summary>
    internal bool _isInsideParentContainer;

    public XGUIContainer()
    {
        debugEditorOnly = new DebugEditorOnly();
    }

    /// <summary>
    /// Called from OnXGUIBegin for each drawn child, with the parent as owner. Mouse-over is false
    /// unless checkForMouseOver is set. The test uses the last calculated rectangle, which is in
    /// the parent's group coordinates, matching the group-relative mouse position inside
    /// GUI.BeginGroup.
    /// </summary>
    private void ProcessGUIEvents(Event current, XGUIContainer owner)
    {

        // Uses containerId as the hint, and GetTypeForControl below filters events by the id it
        // returns.
        int controlId = GUIUtility.GetControlID(containerId, FocusType.Passive);
        bool mouseOver = containerSettings.checkForMouseOver && containerSettings.GetLastCalculatedPosition().Contains(current.mousePosition);

        // The result can differ from current.type when another control holds the mouse or
        // keyboard.
        EventType eventType = current.GetTypeForControl(controlId);
        switch (eventType)
        {

            // Only a press inside the rectangle is forwarded; every other event type is left as it
            // is here.
            case EventType.MouseDown:
                if (mouseOver)
                {
                    mouseActionAndCondition.ProcessEvent(eventType, owner, this);
                }
                break;
            case EventType.DragUpdated:
                break;
            case EventType.DragPerform:
                break;
            case EventType.DragExited:
                break;
            case EventType.MouseUp:
                break;
            case EventType.MouseMove:
                break;
            case EventType.MouseDrag:
                break;
            case EventType.KeyDown:
                break;
            case EventType.KeyUp:
                break;
            case EventType.ScrollWheel:
                break;
            case EventType.Repaint:
                break;
            case EventType.Layout:
                break;
            case EventType.ContextClick:
                break;
            case EventType.ValidateCommand:
                break;
            case EventType.ExecuteCommand:
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Empty and virtual: derived containers override it for setup when the component is enabled.
    /// </summary>
    public virtual void OnEnable()
    {
    }

    #region MonoBehaviour methods

    /// <summary>
    /// Read from GetInstanceID on first access and cached; a cached value of zero means not yet
    /// read.
    /// </summary>
    public int containerId
    {
        get
        {
            if (_containerId == 0)
            {
                _containerId = GetInstanceID();
            }
            return _containerId;
        }
    }
    #endregion
    /// <summary>
    /// Style name and style from the last GetStyle lookup; a different guiStyleName triggers a new
    /// skin search.
    /// </summary>
    protected string _strLastGuiStyle;
    protected GUIStyle _lastGuiStyle;

    /// <summary>
    /// Entry point for drawing a container. A root is called with no owner, and children are called
    /// by the parent's IterateContainers with the parent as owner. The box and the subtree are
    /// drawn only for roots and for children whose rect overlaps the parent.
    /// </summary>
    public virtual void OnXGUI(Event current, XGUIContainer owner = null)
    {
        // Recomputed on every event, so disabling an ancestor takes effect on the next call.
        guiEnabledInHierarchy = GetOnGuiEnabledInHierarchy(owner);

        // A disabled container skips drawing and its subtree for every event except Repaint, so it
        // stays visible.
        if (!guiEnabledInHierarchy && current.type != EventType.Repaint)
            return;

        // Covers serialized data whose settings object is missing; a fresh Settings has default
        // values.
        if (containerSettings == null)
            containerSettings = new Settings();

        // Uses the rect cached by the last CalculatePosition call; until one has run it is the
        // default zero Rect.
        Rect pos = containerSettings.GetLastCalculatedPosition();
        if (owner == null || _isInsideParentContainer)
        {
            GUIStyle style = GetStyle();

            // If the style result is null, GUIStyle.none is used so GUI.Box still draws.
            GUI.Box(pos, guiContent, style ?? GUIStyle.none);

            // Passing true makes the children's coordinates relative to this container's rect.
            IterateContainers(current, this, true);
        }
    }

    /// <summary>
    /// Also stores the result in guiEnabledInHierarchy, which is what children read as their
    /// owner's state. A root uses its own guiEnabled; a child is enabled only if its owner is
    /// enabled and it is itself.
    /// </summary>
    protected bool GetOnGuiEnabledInHierarchy(XGUIContainer owner)
    {
        if (owner == null || owner.guiEnabledInHierarchy)
            return guiEnabledInHierarchy = guiEnabled;
        else
            return guiEnabledInHierarchy = false;
    }

    /// <summary>
    /// Draws each active, enabled child in list order, so a higher drawingOrder ends up on top. For
    /// each child it swaps in GUI.enabled and GUI.color and restores them afterwards, and a
    /// rotation begin/end pair wraps the child's whole subtree. It returns early with nothing drawn
    /// when the list is empty or the owner's settings are missing.
    /// </summary>
    public void IterateContainers(Event current, XGUIContainer owner, bool beginGroup = true)
    {
        // Runs before the early return, so font settings are reset even when there are no
        // children.
        fontSettings.ResetFontSettings(GetStyle());

        int childrenCount = containers != null ? containers.Count : 0;

        if (childrenCount == 0 || owner == null || owner.containerSettings == null)
            return;

        // Paired with the EndGroup at the end under the same flag.
        if (beginGroup)
            GUI.BeginGroup(containerSettings.GetLastCalculatedPosition());

        bool reScan = false;
        // childrenCount is captured once, so the list must keep its length during the loop;
        // rescanning waits until after the loop.
        for (int i = 0; i < childrenCount; i++)
        {

            XGUIContainer container = containers[i];
            if (container != null)
            {
                if (container.gameObject.activeInHierarchy && container.enabled)
                {
                    bool oldGuienabled = GUI.enabled;
                    Color oldGUIColor = GUI.color;
                    // Uses the child's enabled flag from its previous OnXGUI call, because the
                    // child recomputes it only inside OnXGUI below.
                    GUI.enabled = container.guiEnabledInHierarchy;
                    GUI.color = container.guiColor;

                    // Computed before RotateBegin so the rotation pivot uses this frame's rect.
                    Rect position = container.containerSettings.CalculatePosition(this, container, current);

                    container.containerSettings.rotationSettings.RotateBegin(container, position);
                    container.OnXGUIBegin(current, this);

                    container.OnXGUI(current, this);

                    container.OnXGUIEnd(current, this);
                    container.containerSettings.rotationSettings.RotateEnd();

                    GUI.color = oldGUIColor;
                    GUI.enabled = oldGuienabled;
                }
            }
            else
            {
                // A destroyed or removed child leaves a null slot; the list is rebuilt once after
                // drawing.
                reScan = true;
            }
        }

        if (reScan)
        {
            // Rebuilds only this container's direct children, not deeper levels.
            RescanHierarchy(false);
        }

        if (beginGroup)
            GUI.EndGroup();
    }

    /// <summary>
    /// Event handling runs before the child draws itself.
    /// </summary>
    private void OnXGUIBegin(Event current, XGUIContainer owner)
    {
        ProcessGUIEvents(current, owner);
    }

    /// <summary>
    /// The child's rect is relative to this container's group, so this container is placed at the
    /// origin with its own size for the overlap test.
    /// </summary>
    public virtual bool IsInsideParentContainer(XGUIContainer child, Event current)
    {
        Rect parentContainerPosition = new Rect(0, 0, containerSettings.GetLastCalculatedPosition().width, containerSettings.GetLastCalculatedPosition().height);
        return XGUI.Helpers.Extentions.Intersect(parentContainerPosition, child.containerSettings.GetLastCalculatedPosition());
    }

    /// <summary>
    /// Lays out the direct children in rows for an auto-layout scroll view and returns the content
    /// size. It overwrites each active child's x and y with pixel values and clears their percent
    /// flags, so the child's own position is replaced. Row mode applies when maxContainersPerLine
    /// is above -1; a value of 0 never wraps, which leaves a single row.
    /// </summary>
    public Vector2 CalculateAutoLayoutSize(Event current, XGUIContainer owner, XGUIScrollView.AutoLayoutSettings layoutSettings)
    {
        int childrenCount = containers != null ? containers.Count : 0;

        if (childrenCount == 0 || owner == null || owner.containerSettings == null)
            return Vector2.zero;

        float width = 0;
        float currentRowWidth = 0;
        float maxRowWidth = 0;
        float lastRowHeight = 0;
        int row = 0;
        bool horisontalLayoutMode = layoutSettings.maxContainersPerLine > -1;
        int totalContainers = 0;
        float horizontalPadding;
        // Horizontal padding can be a percentage of the owner's width: width 400 and padding 5
        // give 400 * 0.01 * 5 = 20 pixels.
        if (layoutSettings.inPercents)
        {
            Rect pos = owner.containerSettings.GetLastCalculatedPosition();
            horizontalPadding = pos.width * 0.01f * layoutSettings.horizontalPadding;
        }
        else
        {
            horizontalPadding = layoutSettings.horizontalPadding;
        }

        float verticalPaddingFixed;

        // Vertical padding is converted against the owner's height in the same way when its
        // percent flag is set.
        if (layoutSettings.m_inPercents)
        {
            Rect pos = owner.containerSettings.GetLastCalculatedPosition();
            verticalPaddingFixed = pos.height * 0.01f * layoutSettings.verticalPadding;
        }
        else
        {
            verticalPaddingFixed = layoutSettings.verticalPadding;
        }

        //iterate inner containers
        for (int i = 0; i < childrenCount; i++)
        {

            XGUIContainer container = containers[i];
            if (container != null && container.gameObject.activeInHierarchy)
            {
                //find inner container position
                if (container.containerSettings.position.setter)
                {
                    // Lets an attached setter push its values before the position is read.
                    container.containerSettings.position.setter.UpdateSettings();
                }
                // Percent mode is switched off because the values written below are already in
                // pixels.
                container.containerSettings.position.x.inPercents =
                    container.containerSettings.position.y.inPercents = false;

                // Only the size from this call is used; the x and y are replaced next.
                Rect position = container.containerSettings.CalculatePosition(this, container, current);

                container.containerSettings.position.x.value =
                    horizontalPadding + (horisontalLayoutMode ? totalContainers - row * layoutSettings.maxContainersPerLine :
                            totalContainers + 1 * horizontalPadding)
                            + currentRowWidth;

                // Every child in a row gets the same y, stepped by its own height: with padding 5
                // and height 20, row 2 is placed at 5 + 25 * 2 = 55.
                container.containerSettings.position.y.value = verticalPaddingFixed + (position.height + verticalPaddingFixed) * row;

                width += position.width + horizontalPadding;
                currentRowWidth += position.width + horizontalPadding;

                // In row mode the result reports this first-row width.
                if (row == 0)
                {
                    maxRowWidth = currentRowWidth + horizontalPadding;
                }

                // Wraps after each full row: with maxContainersPerLine 3, the third child
                // (totalContainers 2) satisfies 3 == 1 * 3 and moves later children to row 1.
                if (horisontalLayoutMode && totalContainers + 1 == (1 + row) * layoutSettings.maxContainersPerLine)
                {
                    currentRowWidth = 0;
                    row++;
                }

                //get the last rows height
                lastRowHeight = container.containerSettings.position.y.value + position.height + verticalPaddingFixed;

                totalContainers++;

                if (container.containerSettings.position.x.inPercents)
                    container.containerSettings.position.x.value *= owner.containerSettings.GetLastCalculatedPosition().width *
                                                                                         0.01f;
                if (container.containerSettings.position.y.inPercents)
                    container.containerSettings.position.y.value *= owner.containerSettings.GetLastCalculatedPosition().height *
                                                                                         0.01f;
            }

        }

        //calculate autoLayoutWidth
        Vector2 v2 = new Vector2((horisontalLayoutMode ? maxRowWidth : width + horizontalPadding), lastRowHeight);

        // Rounded so the content size lands on whole pixels, as RoundRect does for rects.
        if (containerSettings.pixelPerfect)
        {
            v2.x = Mathf.Round(v2.x);
            v2.y = Mathf.Round(v2.y);
        }

        return v2;
    }

    /// <summary>
    /// Same idea as the layout above, but it rewrites only each child's y and returns a total
    /// height; here row mode needs maxContainersPerLine above 1. Returns 0 when there are no
    /// children or no owner settings.
    /// </summary>
    public float CalculateContainersHeight(Event current, XGUIContainer owner, XGUIScrollView.AutoLayoutSettings layoutSettings)
    {
        int childrenCount = containers != null ? containers.Count : 0;

        if (childrenCount == 0 || owner == null || owner.containerSettings == null)
            return 0;

        float height = 0;
        float currentRowHeight = 0;
        float lastRowHeight = 0;
        int row = 0;
        bool verticalLayoutMode = layoutSettings.maxContainersPerLine > 1;

        //iterate inner containers
        for (int i = 0; i < childrenCount; i++)
        {

            // Unlike CalculateAutoLayoutSize, this uses the list index i, which counts inactive
            // and null slots too, so skipped children still move row boundaries.
            XGUIContainer container = containers[i];
            if (container != null && container.gameObject.activeInHierarchy)
            {
                //find inner container position
                float containerHeight = container.containerSettings.CalculatePosition(this, container, current).height;

                container.containerSettings.position.y.value = layoutSettings.verticalPadding +
                                                               (verticalLayoutMode ? i - row * layoutSettings.maxContainersPerLine :
                                                                    i + 1 * layoutSettings.verticalPadding) +
                                                               currentRowHeight;

                height += containerHeight + layoutSettings.verticalPadding;
                currentRowHeight += containerHeight + layoutSettings.verticalPadding;

                if (row == 0)
                {
                    lastRowHeight = currentRowHeight + layoutSettings.verticalPadding;
                }

                // Same wrap rule as above, applied to the raw index: with 2 per line, i = 1 ends
                // row 0.
                if (verticalLayoutMode && i + 1 == (1 + row) * layoutSettings.maxContainersPerLine)
                {
                    currentRowHeight = 0;
                    row++;
                }
            }
        }

        //calculate interContainerMaxHeights
        return verticalLayoutMode ? lastRowHeight + layoutSettings.verticalPadding * 3 : height + layoutSettings.verticalPadding * 2;
    }

    /// <summary>
    /// Empty hook that runs after the child's OnXGUI and before its rotation ends.
    /// </summary>
    public virtual void OnXGUIEnd(Event current, XGUIContainer owner = null)
    {
    }

    /// <summary>
    /// Looks up the style only when guiStyleName has changed since the last call, preferring the
    /// container's own skin over GUI.skin; an empty name maps to GUIStyle.none. Every path passes
    /// the style through fontSettings.SetFontSettings, so font settings are applied on each call,
    /// not only after a new lookup.
    /// </summary>
    protected GUIStyle GetStyle()
    {
        if (_strLastGuiStyle != containerSettings.guiStyleName)
        {
            _strLastGuiStyle = containerSettings.guiStyleName;
            if (!string.IsNullOrEmpty(containerSettings.guiStyleName))
            {
                _lastGuiStyle = containerSettings.skin != null ? containerSettings.skin.FindStyle(containerSettings.guiStyleName) :
                                                                 GUI.skin.FindStyle(containerSettings.guiStyleName);
                return fontSettings.SetFontSettings(_lastGuiStyle, this);
            }
            _lastGuiStyle = GUIStyle.none;
            return fontSettings.SetFontSettings(_lastGuiStyle, this);
        }
        return fontSettings.SetFontSettings(_lastGuiStyle, this);
    }

    /// <summary>
    /// Looks up any style name without caching, in the same skin order; an empty name yields
    /// GUIStyle.none.
    /// </summary>
    protected GUIStyle GetStyle(string styleName)
    {
        if (string.IsNullOrEmpty(styleName))
            return GUIStyle.none;

        return containerSettings.skin != null ? containerSettings.skin.FindStyle(styleName) : GUI.skin.FindStyle(styleName);
    }

    /// <summary>
    /// Rebuilds the child list from the direct child transforms, taking each enabled XGUIContainer
    /// component on each one, including several on one GameObject. Children whose drawingOrder is
    /// still 0 get an order after this container's, then the list is sorted ascending. With
    /// withChildrens set, the rebuild recurses into each child.
    /// </summary>
    public void RescanHierarchy(bool withChildrens)
    {
        if (containers != null)
            containers.Clear();
        else
            containers = new List<XGUIContainer>();

        int childCount = transform.childCount;
        for (int i = 0; i < childCount; i++)
        {
            XGUIContainer[] childContainers = transform.GetChild(i).GetComponents<XGUIContainer>();
            int containersCount = childContainers.Length;
            for (int j = 0; j < containersCount; j++)
            {
                XGUIContainer child = childContainers[j];
                // Disabled components are left out entirely, so enabling one later needs another
                // rescan.
                if (!child.enabled)
                    continue;

                if (child.containerSettings != null && child.containerSettings.drawingOrder == 0)
                {
                    // With parent order 5 and two children already added, a new child gets 5 + 2 +
                    // 1 = 8. The value is stored, so later rescans keep it.
                    child.containerSettings.drawingOrder = containerSettings.drawingOrder + containers.Count + 1;
                }
                containers.Add(child);

                if (withChildrens)
                    child.RescanHierarchy(true);
            }
        }

        // List.Sort is not stable, so children with equal drawingOrder may swap places.
        containers.Sort(CompareOrder);
    }

    /// <summary>
    /// Ascending order means lower values are drawn first and higher ones on top.
    /// </summary>
    private static int CompareOrder(XGUIContainer first, XGUIContainer second)
    {
        return first.containerSettings.drawingOrder.CompareTo(second.containerSettings.drawingOrder);
    }

    /// <summary>
    /// Keeps editor selection state in static fields, so all containers share one list and one
    /// frame number.
    /// </summary>
    public class DebugEditorOnly
    {
        public static readonly List<GameObject> EditorSelectionGameObjects = new List<GameObject>();
        public static int EditorSelectionGameObjectsLastFrame;
        static Material DebugEditorMaterial;

        static void CreateDebugLineMaterial()
        {
        }

        static void DrawDebugRect(Rect rect, int pixelBorder, Color color)
        {
            rect.xMin -= 2;
            rect.xMax += 2;
            rect.yMin -= 2;
            rect.yMax += 2;
        }

        static void DrawDebugCircle(Vector2 pos, float radius, int segmentsCount, Color color)
        {
            DrawDebugCircle(pos.x, pos.y, radius, segmentsCount, color);
        }

        static void DrawDebugCircle(float cx, float cy, float radius, int segmentsCount, Color color)
        {
        }

        internal static void HilightAsMouseOver(XGUIContainer container, Event current)
        {
        }

        internal void CheckMouseEvents(XGUIContainer container, Event current)
        {
        }

        internal void CheckForSelection(XGUIContainer container, Event current)
        {
        }

        internal static void DrawSelection()
        {
        }
    }

    /// <summary>
    /// ProcessGUIEvents calls ProcessEvent on this only for a MouseDown inside the container's
    /// rect.
    /// </summary>
    [Serializable]
    public class MouseActionAndCondition
    {
        public bool mouseOver;

        Action onMouseOver;
        Action onMouseDown;
        Action onMouseUp;
        Action onMousePressed;
        Action onMouseContextClick;
        Action onMouseEnter;
        Action onMouseExit;
        Action onMouseDrag;
        Action onMouseDragOutExited;
        Action onMouseDragEnd;
        Action onMouseScrollWheel;

        /// <summary>
        /// Each listed event type returns with no action; any value outside the listed cases throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        internal void ProcessEvent(EventType eType, XGUIContainer owner, XGUIContainer xGUIContainer)
        {
            switch (eType)
            {
                case EventType.MouseDown:
                    break;
                case EventType.MouseUp:
                    break;
                case EventType.MouseMove:
                    break;
                case EventType.MouseDrag:
                    break;
                case EventType.KeyDown:
                    break;
                case EventType.KeyUp:
                    break;
                case EventType.ScrollWheel:
                    break;
                case EventType.Repaint:
                    break;
                case EventType.Layout:
                    break;
                case EventType.DragUpdated:
                    break;
                case EventType.DragPerform:
                    break;
                case EventType.ContextClick:
                    break;
                case EventType.DragExited:
                    break;
                case EventType.Ignore:
                    break;
                case EventType.Used:
                    break;
                case EventType.ValidateCommand:
                    break;
                case EventType.ExecuteCommand:
                    break;

                default:
                    throw new ArgumentOutOfRangeException("eType");
            }
        }
    }

    /// <summary>
    /// Wraps a container's drawing in a GUI.matrix rotation around a chosen pivot. RotateBegin
    /// saves the current matrix and multiplies in the rotation, and RotateEnd restores it, so the
    /// two must be called in pairs around the whole subtree.
    /// </summary>
    [Serializable]
    public class RotationSettings
    {
        public XGUISetter setter;
        [SerializeField]
        bool _useRotation;
        public float rotationAngle;
        public XGUIContainerEnums.RotationMirrorSetting mirror = XGUIContainerEnums.RotationMirrorSetting.none;
        public XGUIContainerEnums.LayoutAnchor rotationPivotPoint = XGUIContainerEnums.LayoutAnchor.MiddleCenter;
        public Vector2 movePivotPoint;
        /// <summary>
        /// Matrix saved before rotating; RotateEnd restores it.
        /// </summary>
        Matrix4x4 _currentMatrix = Matrix4x4.identity;
        /// <summary>
        /// Last matrix set by RotateBegin, or the GUI.matrix captured while rotation is off;
        /// SetLastUsedMatrix applies it again.
        /// </summary>
        Matrix4x4 _lastMatrix = Matrix4x4.identity;
        /// <summary>
        /// Frame of the last full matrix build; -1 means it was never built.
        /// </summary>
        int _lastCalculatedFrame = -1;

        public RotationSettings() { }
        public RotationSettings(RotationSettings copyFrom)
		{
            CopySettings(copyFrom);
		}

        /// <summary>
        /// Reading this while rotation is off copies the current GUI.matrix into _lastMatrix, so a
        /// later replay applies an unrotated matrix.
        /// </summary>
        public bool useRotation
        {
            get
            {
                if (!_useRotation)
                    _lastMatrix = GUI.matrix;
                return _useRotation;
            }
            set
            {
                _useRotation = value;
            }
        }

        /// <summary>
        /// Copies only the user-facing values; the setter and the cached matrices are left
        /// unchanged.
        /// </summary>
        public void CopySettings(RotationSettings copyFrom)
		{
            useRotation = copyFrom.useRotation;
            rotationAngle = copyFrom.rotationAngle;
            rotationPivotPoint = copyFrom.rotationPivotPoint;
            mirror = copyFrom.mirror;
            movePivotPoint = copyFrom.movePivotPoint;
        }

        /// <summary>
        /// When rotation is on, the first call in a rendered frame updates the setter, builds the
        /// matrix and records the frame, and later calls in that frame only replay _lastMatrix.
        /// CalculatePosition and IterateContainers both call this in one frame. The product
        /// T(pivot) * R * T(-pivot) turns about the pivot rather than the screen origin, and
        /// mirroring adds a 180 degree turn about X or Y.
        /// </summary>
        public void RotateBegin(XGUIContainer container, Rect position)
        {
            if (_lastCalculatedFrame == Time.renderedFrameCount)
            {
                _lastCalculatedFrame = Time.renderedFrameCount;
                SetLastUsedMatrix();
                return;
            }
            if (setter != null)
            {
                setter.UpdateSettings();
            }
            if (useRotation == false)
            {
                return;
            }
            // The rect is relative to the parent group, while GUI.matrix works in screen space, so
            // the parent's screen origin is added to the pivot.
            Vector2 parentContainerScreenPos = Vector2.zero;
            XGUIContainer owner = container.containerSettings.owner;
            if (owner != null)
            {
                Rect parentScreenRect = owner.containerSettings.GetScreenRect();
                parentContainerScreenPos = new Vector2(parentScreenRect.xMin, parentScreenRect.yMin);
            }
            if (rotationAngle > 360)
            {
                rotationAngle %= 360;
            }
            else if (rotationAngle < 360)
            {
                rotationAngle %= -360;
            }
            // save matrix
            _currentMatrix = GUI.matrix;

            // offset pivots
            Vector2 pivot = movePivotPoint + XGUIContainer.Settings.GetPivotPoint(position, rotationPivotPoint) + parentContainerScreenPos;

            // calc the matrix
            GUI.matrix *=
                Matrix4x4.TRS(pivot, Quaternion.Euler(mirror == XGUIContainerEnums.RotationMirrorSetting.MirrorTopBottom ? 180 : 0, 
                                                      mirror == XGUIContainerEnums.RotationMirrorSetting.MirrorLeftRight ? 180 : 0, 
                                                      rotationAngle), new Vector3(1, 1, 1)) *
                Matrix4x4.TRS(-pivot, Quaternion.identity, new Vector3(1, 1, 1));
            // Kept for the same-frame replay at the top of this method.
            _lastMatrix = GUI.matrix;
            _lastCalculatedFrame = Time.renderedFrameCount;
        }

        /// <summary>
        /// Translation part of a TRS matrix, taken from the fourth column.
        /// </summary>
        public static Vector3 GetPosition(Matrix4x4 matrix)
        {
            return matrix.GetColumn(3);
        }

        /// <summary>
        /// Rebuilds the rotation from the matrix's forward axis (third column) and up axis (second
        /// column).
        /// </summary>
        public static Quaternion GetRotation(Matrix4x4 matrix)
        {
            return Quaternion.LookRotation(matrix.GetColumn(2), matrix.GetColumn(1));
        }

        /// <summary>
        /// Scale as column lengths, so it is never negative.
        /// </summary>
        public static Vector3 GetScale(Matrix4x4 matrix)
        {
            return new Vector3(matrix.GetColumn(0).magnitude, matrix.GetColumn(1).magnitude, matrix.GetColumn(2).magnitude);
        }

        /// <summary>
        /// Applies again the matrix from the latest RotateBegin, or the one captured while rotation
        /// was off.
        /// </summary>
        public void SetLastUsedMatrix()
		{
            GUI.matrix = _lastMatrix;
        }

        /// <summary>
        /// Restores the matrix saved by RotateBegin; does nothing when rotation is off, since
        /// RotateBegin then changed nothing.
        /// </summary>
        public void RotateEnd()
        {
            if (useRotation == false)
            {
                return;
            }
            // apply previously saved rotation matrix
            GUI.matrix = _currentMatrix;
        }
    }


    /// <summary>
    /// Serializable wrapper around one tag string, empty by default.
    /// </summary>
    [Serializable]
    public class Tag
    {
        [SerializeField]
        string m_tag = string.Empty;

        public string value
        {
            get { return m_tag; }
            set { m_tag = value; }
        }
    }

    /// <summary>
    /// Per-container layout data: position and anchor inputs, skin and style name, rotation, and
    /// the results of the last CalculatePosition call.
    /// </summary>
    [Serializable]
    public class Settings
    {
        /// <summary>
        /// Set on each recalculation: owner is the parent passed in and thisContainer is the
        /// container being positioned.
        /// </summary>
        [HideInInspector]
        public XGUIContainer owner;
        [HideInInspector]
        public XGUIContainer thisContainer;

        /// <summary>
        /// Controls the drawing order. Containers with higher drawingOrder render later(on the the top of splite containers)
        /// </summary>
        [ShowExtendedGUIHierarchy]
        public int drawingOrder = 0;
        /// <summary>
        /// Controls if this container should check mouse events when mouse is over the container
        /// </summary>
        public bool checkForMouseOver;
        /// <summary>
        /// When its copyFrom is set, CalculatePosition copies values from that container before
        /// computing the rect.
        /// </summary>
        [HideInInspector]
        public CopySettings copySettingsFrom;
        public RectLayouted position;
        public XGUIContainerEnums.LayoutAnchor layoutAnchor;
        public GUISkin skin;
        [HideInInspector]
        public RotationSettings rotationSettings;
        [ShowExtendedGUISkin("skin")]
        public string guiStyleName = "box";
        /// <summary>
        /// Rounds calculated rect edges and auto-layout sizes to whole pixels.
        /// </summary>
        public bool pixelPerfect = true;

        /// <summary>
        /// Frame of the last full recalculation; CalculatePosition does not recompute again within
        /// the same rendered frame.
        /// </summary>
        int _lastPositionRecalculateFrame = 0;
        Rect _lastCalculatedPosition;

        /// <summary>
        /// Absolute position added up along the parent chain; rotation pivots use it through
        /// GetScreenRect.
        /// </summary>
        [HideInInspector]
        public Vector2 screenPosition;

        /// <summary>
        /// Rect from the last CalculatePosition, in the parent's group coordinates; zero until the
        /// first calculation.
        /// </summary>
        internal Rect GetLastCalculatedPosition()
        {
            return _lastCalculatedPosition;
        }

        /// <summary>
        /// Maps an anchor to a point of the rect: LowerRight on (10, 20, 100, 50) gives (110, 70).
        /// Any other value leaves (0, 0).
        /// </summary>
        public static Vector2 GetPivotPoint(Rect position, XGUIContainerEnums.LayoutAnchor rotationPivotPoint)
        {
            Vector2 pivot = new Vector2();
            switch (rotationPivotPoint)
            {
                case XGUIContainerEnums.LayoutAnchor.UpperLeft:
                    pivot = new Vector2(position.xMin, position.yMin);
                    break;
                case XGUIContainerEnums.LayoutAnchor.UpperCenter:
                    pivot = new Vector2(position.center.x, position.yMin);
                    break;
                case XGUIContainerEnums.LayoutAnchor.UpperRight:
                    pivot = new Vector2(position.xMax, position.yMin);
                    break;
                case XGUIContainerEnums.LayoutAnchor.MiddleLeft:
                    pivot = new Vector2(position.xMin, position.center.y);
                    break;
                case XGUIContainerEnums.LayoutAnchor.MiddleCenter:
                    pivot = new Vector2(position.center.x, position.center.y);
                    break;
                case XGUIContainerEnums.LayoutAnchor.MiddleRight:
                    pivot = new Vector2(position.xMax, position.center.y);
                    break;
                case XGUIContainerEnums.LayoutAnchor.LowerLeft:
                    pivot = new Vector2(position.xMin, position.yMax);
                    break;
                case XGUIContainerEnums.LayoutAnchor.LowerCenter:
                    pivot = new Vector2(position.center.x, position.yMax);
                    break;
                case XGUIContainerEnums.LayoutAnchor.LowerRight:
                    pivot = new Vector2(position.xMax, position.yMax);
                    break;
                default:
                    break;
            }
            return pivot;
        }

        /// <summary>
        /// value is unboxed with a cast, so it must hold exactly a float, or a Rect for the rect
        /// field; a boxed double or int throws InvalidCastException.
        /// </summary>
        internal void SetPositionField(XGUIContainer owner, object value, PositionField field)
        {
            switch (field)
            {
                case PositionField.x:
                    position.x.value = (float)value;
                    break;
                case PositionField.y:
                    position.y.value = (float)value;
                    break;
                case PositionField.width:
                    position.width.value = (float)value;
                    break;
                case PositionField.height:
                    position.height.value = (float)value;
                    break;
                case PositionField.rect:
                    position.SetPositionRect(owner, (Rect)value);
                    break;
                default:
                    break;
            }
        }

        internal enum PositionField
        {
            x,
            y,
            width,
            height,
            rect
        }

        /// <summary>
        /// Computes the child's rect once per rendered frame and caches it, so later calls that
        /// frame return the cache. The full pass copies settings if configured, converts percent
        /// values against the owner's rect (or the screen for a root), applies the layout anchor,
        /// rounds, and derives the absolute screenPosition. The inside-parent flag is refreshed on
        /// every call.
        /// </summary>
        internal Rect CalculatePosition(XGUIContainer owner, XGUIContainer thisContainer, Event current)
        {
            // The setter is updated on every call, even when the cached rect is returned.
            if (position.setter)
            {
                position.setter.UpdateSettings();
            }
            if ((_lastPositionRecalculateFrame < Time.renderedFrameCount) && _lastPositionRecalculateFrame < int.MaxValue)
            {
                // Copying happens only in play mode and only when copyInEditorOnly is false.
                if (copySettingsFrom.copyFrom && Application.isPlaying && !copySettingsFrom.copyInEditorOnly)
                {
                    copySettingsFrom.Copy(thisContainer);
                }
                this.owner = owner;
                this.thisContainer = thisContainer;

                _lastPositionRecalculateFrame = Time.renderedFrameCount;
                Rect pos = position.GetRect();
                Rect windowsPos = new Rect(pos);
                // A root is laid out against the whole screen.
                Rect ownerRect = owner != null ? owner.containerSettings.GetLastCalculatedPosition() :
                                                 new Rect(0, 0, Screen.width, Screen.height);

                if(position.isUsePercents())
                {
                    // One percent of the owner's size: with owner width 400, an x of 25 in percent
                    // gives 25 * 4 = 100 pixels.
                    float wP = ownerRect.width * 0.01f;
                    float hP = ownerRect.height * 0.01f;

                    if (position.x.inPercents)
                        windowsPos.x = pos.x * wP;
                    if (position.y.inPercents)
                        windowsPos.y = pos.y * hP;
                    if (position.width.inPercents)
                        windowsPos.width = wP * pos.width;
                    if (position.height.inPercents)
                        windowsPos.height = hP * pos.height;
                }
                // The anchor moves the rect within the owner's rect.
                windowsPos = Extentions.CalculateXGUILayouts(windowsPos, layoutAnchor, ownerRect);

                RoundRect(ref windowsPos);

                _lastCalculatedPosition = windowsPos;

                // Adds the owner's screenPosition, which the owner computed in its own earlier
                // pass, so offsets accumulate down the tree.
                screenPosition = (owner == null ? new Vector2(windowsPos.x, windowsPos.y) : new Vector2(windowsPos.x, windowsPos.y) + owner.containerSettings.screenPosition);
            
                if(owner != null)
                {
                    XGUIScrollViewMobile mobileV = owner as XGUIScrollViewMobile;
                    if(mobileV != null)
                    {
                        // Content in a mobile scroll view moves with its scroll, so the view
                        // offset and scroll position are subtracted.
                        screenPosition -= mobileV.lastOffsetViewRect + mobileV.scrollPosition;
                    }
                }

                // A window's screen position is reset to zero.
                if (thisContainer as XGUIWindow)
                {
                    screenPosition = Vector2.zero;
                }

                // The mouse-over check is bracketed by a RotateBegin/RotateEnd pair, and a hit is
                // stored in XGUIGlobal for the whole GUI.
                thisContainer.containerSettings.rotationSettings.RotateBegin(thisContainer, thisContainer.containerSettings.GetLastCalculatedPosition());
                if (checkForMouseOver && _lastCalculatedPosition.Contains(current.mousePosition))
                {
                    XGUIGlobal.MouseOverGUI = true;
                    XGUIGlobal.MouseOverXGUIContainer = thisContainer;
                }
                thisContainer.containerSettings.rotationSettings.RotateEnd();
            }

            // Runs on every call, so the flag OnXGUI reads is current even when the rect came from
            // the cache.
            if (owner == null)
                thisContainer._isInsideParentContainer = true;
            else
                thisContainer._isInsideParentContainer = owner.IsInsideParentContainer(thisContainer, current);

            return _lastCalculatedPosition;
        }

        /// <summary>
        /// Rounds the edges rather than the size, so width can change: xMin 10.4 and xMax 30.6
        /// become 10 and 31, a width of 21.
        /// </summary>
        void RoundRect(ref Rect pos)
        {
            if(pixelPerfect)
            {
                pos.xMin = Mathf.Round(pos.xMin);
                pos.yMin = Mathf.Round(pos.yMin);
                pos.xMax = Mathf.Round(pos.xMax);
                pos.yMax = Mathf.Round(pos.yMax);
            }
        }

        /// <summary>
        /// Absolute rect built from screenPosition and the last size; rotation pivots use it as the
        /// parent's origin.
        /// </summary>
        internal Rect GetScreenRect()
        {
            return new Rect(screenPosition.x, screenPosition.y, _lastCalculatedPosition.width, _lastCalculatedPosition.height);
        }

        /// <summary>
        /// Per-field switches for copying another container's settings onto this one; position
        /// fields, anchor and color are on by default and the rest are off.
        /// </summary>
        [Serializable]
        public class CopySettings
        {
            public XGUISetter setter;
            /// <summary>
            /// Copies settings from this container
            /// </summary>
            public XGUIContainer copyFrom = null;
            public bool CheckForMouse;
            public bool Skin;
            public bool GuiStyleName;
            public bool GuiContent;
            public bool copyInEditorOnly = true;
            public bool PositionX = true;
            public bool PositionY = true;
            public bool Width = true;
            public bool Height = true;
            public bool LayoutAnchor = true;
            public bool GuiColor = true;

            /// <summary>
            /// The setter update runs before the null check. Each enabled flag copies one value,
            /// and GUIContent is copied into a new object so the two containers do not share one
            /// instance.
            /// </summary>
            public void Copy(XGUIContainer copyTo)
            {
                if (setter)
                {
                    setter.UpdateSettings();
                }
                if (copyFrom == null || copyTo == null)
                {
                    return;
                }

                if (CheckForMouse)
                    copyTo.containerSettings.checkForMouseOver = copyFrom.containerSettings.checkForMouseOver;

                // Position and anchor are copied under their own flags in CopyPosition, with no
                // separate switch here.
                CopyPosition(copyTo);

                if (Skin)
                    copyTo.containerSettings.skin = copyFrom.containerSettings.skin;

                if (GuiStyleName)
                    copyTo.containerSettings.guiStyleName = copyFrom.containerSettings.guiStyleName;

                if (GuiContent)
                    copyTo.guiContent = new GUIContent(copyFrom.guiContent);

                if (GuiColor)
                    copyTo.guiColor = copyFrom.guiColor;
            }

            /// <summary>
            /// Replaces each enabled position axis with a new floatLayouted built from the
            /// source's, rather than assigning the source object.
            /// </summary>
            public void CopyPosition(XGUIContainer copyTo)
            {
                if (setter)
                {
                    setter.UpdateSettings();
                }
                if (copyFrom == null || copyTo == null)
                {
                    return;
                }

                if (PositionX)
                    copyTo.containerSettings.position.x = new floatLayouted(copyFrom.containerSettings.position.x);
                if (PositionY)
                    copyTo.containerSettings.position.y = new floatLayouted(copyFrom.containerSettings.position.y);
                if (Width)
                    copyTo.containerSettings.position.width = new floatLayouted(copyFrom.containerSettings.position.width);
                if (Height)
                    copyTo.containerSettings.position.height = new floatLayouted(copyFrom.containerSettings.position.height);

                if (LayoutAnchor)
                    copyTo.containerSettings.layoutAnchor = copyFrom.containerSettings.layoutAnchor;

            }

        }
    }

}
