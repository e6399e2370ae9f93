/*
 * A dropdown for Unity's immediate-mode GUI that takes two calls per frame. Show lays out the
 * button and records its rectangle. ShowPopup, called after the rest of the layout, draws the open
 * list below that rectangle and reports the selection. IsClickedComboButton carries the open state
 * between the two calls, and static fields shared by every instance track which button was clicked
 * last.
 */
using UnityEngine;

public class ComboBox
{
    private int _controlId;

    private static int _useControlId = -1;
    private readonly string _buttonStyle;
    private static bool _forceToUnShow;
    private readonly string _boxStyle;
    private GUIContent _buttonContent;
    private GUIContent[] _comboBoxList;
    private readonly GUIStyle _listStyle;
    private Rect _buttonRect;
    private Rect _listRect;
    /// <summary>
    /// Stays -1 until the user picks an item.
    /// </summary>
    private int _selectedItemIndex = -1;
    public bool IsClickedComboButton;     
    private int _newSelectedItemIndex;
    private bool _done;

    public ComboBox(GUIContent[] listContent, GUIStyle listStyle)
    {
        _buttonContent = new GUIContent("none");
        _comboBoxList = listContent;
        _buttonStyle = "button";
        _boxStyle = "box";
        _listStyle = listStyle;
    }

    public int ShowPopup()
    {
        _done = false;
        _controlId = GUIUtility.GetControlID(FocusType.Passive);

        switch (Event.current.GetTypeForControl(_controlId))
        {
            // Any mouse release while the list is open closes it, after the selection grid below
            // has handled the same click.
            case EventType.MouseUp:
                if (IsClickedComboButton)
                {
                    _done = true;
                }
                break;
        }
        
        if (IsClickedComboButton)
        {
            // Rows are sized from the first item, so the list needs at least one entry while it is
            // open. The list starts one row height below the top edge of the button.
            _listRect = new Rect(_buttonRect.x, _buttonRect.y + _listStyle.CalcHeight(_comboBoxList[0], 1.0f), _buttonRect.width,
				_listStyle.CalcHeight(_comboBoxList[0], 1.0f) * _comboBoxList.Length);

			GUI.Box(_listRect, "", _boxStyle);
			_newSelectedItemIndex = GUI.SelectionGrid(_listRect, _selectedItemIndex, _comboBoxList, 1, _listStyle);
			
			if (!Equals(_newSelectedItemIndex, _selectedItemIndex))
		        _selectedItemIndex = _newSelectedItemIndex;
        }

	    if (_done)
	    {
		    Event.current.Use();
		    IsClickedComboButton = false;
            if (_selectedItemIndex > -1)
            {
                _buttonContent = _comboBoxList[_selectedItemIndex > _comboBoxList.Length -1? 0 :_selectedItemIndex];
            }
        }

        // An index past the end is reported as 0; for example, 4 becomes 0 after the list shrinks
        // to 3 items. A value of -1 passes through unchanged.
        return _selectedItemIndex > _comboBoxList.Length - 1 ? 0 : _selectedItemIndex;
    }

    public void Show(ref GUIContent[] _comboBoxList)
    {
        this._comboBoxList = _comboBoxList;
        if (_forceToUnShow)
        {
            _forceToUnShow = false;
            IsClickedComboButton = false;
        }
        if (_selectedItemIndex > -1)
        {
            _buttonContent = _comboBoxList[_selectedItemIndex > _comboBoxList.Length -1? 0 :_selectedItemIndex];
        }

        _controlId = GUIUtility.GetControlID(FocusType.Passive);


        
        if (GUILayout.Button(_buttonContent, _buttonStyle, GUILayout.MinWidth(200.0f)))
        {
            if (_useControlId == -1)
            {
	            _useControlId = _controlId;
	            IsClickedComboButton = false;
            }

            // A click on a button whose control id differs from the last one sets the shared flag,
            // which closes the open list on the next Show call of any instance.
            if (_useControlId != _controlId)
            {
	            _forceToUnShow = true;
	            _useControlId = _controlId;
            }

            IsClickedComboButton = true;
        }
        _buttonRect = GUILayoutUtility.GetLastRect();
    } 
    public int SelectedItemIndex
    {
	    get { return _selectedItemIndex; }
        set { _selectedItemIndex = value; }
    }
}
