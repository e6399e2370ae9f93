/*
 * Drives a Unity IMGUI front end of several pages, kept in a static list indexed by the integer
 * value of the Page enum. Awake builds the top menu and the pages, then sizes named skin styles
 * through TempGUIFixer and keeps some of them in static fields for other code. Update turns a
 * one-finger drag into the shared scroll offset and adds a decaying vertical glide after release.
 * OnGUI draws the top menu on every page but Login, then the current page inside a scroll view fed
 * by that offset, and any pending message over a disabled page.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class Game : MonoBehaviour
{
    #region MainCicle

    private static readonly List<IPage> Pages = new List<IPage>();
    private static int _currentPage = (int) Page.Login;

    public static Page CurrentPage
    {
        get { return (Page) _currentPage; }
        set { _currentPage = (int) value; }
    }

    #endregion

    #region UnityMethods

    private void Awake()
    {
        TempGUIFixer.Initialize(1f);
        _topMenu = new TopMenu();
        // Add order fixes each page's index, and OnGUI picks Pages[_currentPage], so this order
        // must match the numeric values of Page.
        Pages.Add(new LoginPage());
        Pages.Add(new MainPage());
        Pages.Add(new ShopPage());
        Pages.Add(new HelpPage());
        Pages.Add(new InventoryPage());
        Pages.Add(new NewBattlePage());
        Pages.Add(new BattlePage());
        Pages.Add(new MapPage());

        // GUIStyle is a reference type, so setting sizes on the style GetStyle returns also
        // changes it inside the skin.
        LabelCaptionStyle = Skin.GetStyle("LabelCaption");
        LabelCaptionStyle.fixedHeight = TempGUIFixer.GetSize(18f);
        LabelCaptionStyle.fontSize = TempGUIFixer.GetSize(14);

        TopMenuStyle = Skin.GetStyle("TopMenu");
        TopMenuStyle.fixedHeight = TempGUIFixer.GetSize(24f);
        TopMenuStyle.fontSize = TempGUIFixer.GetSize(14);

        SkillsBoxStyle = Skin.GetStyle("SkillsBox");
        SkillsBoxStyle.fixedHeight = TempGUIFixer.GetSize(14f);
        SkillsBoxStyle.fontSize = TempGUIFixer.GetSize(14);

        MessageBox = Skin.GetStyle("MessageBox");

        Box = Skin.GetStyle("Box");

        GUIStyle style = Skin.GetStyle("button");
        style.fixedHeight = TempGUIFixer.GetSize(30f);

        Skin.textArea.fontSize = TempGUIFixer.GetSize(14);
        Skin.button.fontSize = TempGUIFixer.GetSize(14);
        Skin.label.fontSize = TempGUIFixer.GetSize(14);
        Skin.toggle.fontSize = TempGUIFixer.GetSize(14);
    }

    private static Vector2 _scrol;
    private static LoginPage _loginPage;
    private static MainPage _mainPage;
    private static ShopPage _shopPage;
    private static TopMenu _topMenu;
    private static HelpPage _help;
    public static InventoryPage Inventory;
    private static NewBattlePage _newBattlePage;
    private static BattlePage _battlePage;
    public GUISkin Skin;
    public static GUIStyle LabelCaptionStyle;
    public static GUIStyle TopMenuStyle;
    public static GUIStyle SkillsBoxStyle;
    public static GUIStyle MessageBox;
    public static GUIStyle Box;
    private Touch _touchDelta;
    private static float _scrollVelocity=0;
    private static float _touchEndTime =0;
    private void Update()
    {
        if (Input.touchCount == 1)
        {
            Touch touch = Input.touches[0];
            if(touch.phase==TouchPhase.Began){
                _scrollVelocity= 0;
                _touchDelta = touch;
            }
            else if (touch.phase == TouchPhase.Moved)
            {
                _scrol.y+=touch.deltaPosition.y;
                _scrol.x+=touch.deltaPosition.x;
                _touchDelta = touch;
            }
            else if (touch.phase == TouchPhase.Ended)
            {
                // Velocity comes from the last stored touch, not the ending one, and the int cast
                // truncates only deltaPosition.y: 12.7 over 0.02 s gives 12 / 0.02 = 600 units per
                // second.
                _scrollVelocity = (int)_touchDelta.deltaPosition.y / _touchDelta.deltaTime;
                _touchEndTime = Time.time;
            }
        }
        else{
            if(Mathf.Abs(_scrollVelocity)>0){
                // Fraction of the 0.5 s glide elapsed; Lerp clamps it to 1, so 600 decays to 300
                // at 0.25 s and to 0 from 0.5 s on, and only y glides.
                float touchResponseTime = (Time.time - _touchEndTime)/0.5f; 
                
                float currentVelocity =Mathf.Lerp(_scrollVelocity,0,touchResponseTime); 
                _scrol.y+= currentVelocity*Time.deltaTime;                   
                if (touchResponseTime >= 1.0f) _scrollVelocity =0;
            }
        }
    }

    private void OnGUI()
	{
        GUI.skin = Skin;

        // While a message is shown the page draws disabled; GUI is re-enabled below before
        // Message.Draw so only the message responds.
        if (Message.IsExist)
	    {
            GUI.enabled = false;
	        GUI.color = new Color(1f, 1f, 1f, 2f);
	    }

        GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height));
        
		
        if (CurrentPage != Page.Login)
            _topMenu.Draw();

        _scrol = GUILayout.BeginScrollView(_scrol, LayoutOptions.None);
        Pages[_currentPage].Draw();
        GUILayout.EndScrollView();

		
		GUILayout.EndArea();
        
        if (Message.IsExist)
        {
            GUI.color = Color.white;
            GUI.enabled = true;
            Message.Draw();
        }
	}
    #endregion
}
