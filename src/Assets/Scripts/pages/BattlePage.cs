/*
 * Draws the battle screen with Unity's immediate-mode GUI: a column for each team on the sides and
 * the player's turn choices in the middle. The aim and dodge toggles write into Controller.User
 * only when the choice changes. The target dropdown's button is laid out through ShowTargets, and
 * DrawPopups draws its open list last so it sits above everything else. The button advances the
 * battle through Controller.Battle.NextStep. The chosen aim and dodge values are static, so they
 * carry over between instances and turns.
 */
using System;
using UnityEngine;

public sealed class BattlePage : IPage
{
    private static int _target;
    private readonly ComboBox _comboBoxControl;
    private GUIContent[] _comboBoxList = new GUIContent[] {};

    public BattlePage() 
    {
        var listStyle = new GUIStyle
        {
            normal = {textColor = Color.white}
        };
        
        // A 2x2 all-white texture used as the hover background of the list rows.
        var tex = new Texture2D(2, 2);
        Color[] texColors = new Color[4];
        for (int i = 0; i < texColors.Length; i++)
        {
            texColors[i] = Color.white;
        }
        tex.SetPixels(texColors);
        tex.Apply();
        listStyle.hover.background = tex;
        listStyle.onHover.background = tex;
        listStyle.padding.bottom = listStyle.padding.top = listStyle.padding.right = listStyle.padding.left = 4;
        _comboBoxControl = new ComboBox(_comboBoxList, listStyle);
    }

    /// <summary>
    /// Each starts at Center, which is the toggle shown as selected on the first draw.
    /// </summary>
    private static Move _rightShoot = Move.Center;
    private static Move _leftShoot = Move.Center;
    private static Move _move = Move.Center;

    public void Draw()
    {
        // While the dropdown list is open, the rest of the page is disabled so that clicks reach
        // only the list. An alpha above 1 keeps the disabled controls from looking faded.
        if (_comboBoxControl.IsClickedComboButton)
        {
            GUI.enabled = false;
            GUI.color = new Color(1f, 1f, 1f, 2f);
        }

        
        GUILayout.BeginHorizontal();		
        DrawTeam(0);
        GUILayout.BeginVertical();
        
        GUILayout.Label("Бой", Game.LabelCaptionStyle);
        if(!Battle.BattleEnd){
            if (!Controller.User.IsDead)
            {
                GUILayout.BeginHorizontal();
                GUILayout.FlexibleSpace();
                // The dodge column is shown only when at least one weapon slot is filled.
                if (Controller.User.Slots[2] != null || Controller.User.Slots[1] != null)
                {

                    if (Controller.User.Slots[2] != null)
                    {
                        GUILayout.BeginVertical();
                        GUILayout.Label("<color=#003300ff>"+Controller.User.Slots[2].Get().Name+":</color>");
                        // Slot 2's toggles drive _rightShoot and Shoot[1], and slot 1 further down
                        // drives _leftShoot and Shoot[0]. GUILayout.Toggle also returns true for
                        // the toggle that is already selected, and SetRightFireToogle ignores it
                        // because the value already matches. Unticking that toggle returns false,
                        // which is also ignored, so one of the three always stays selected.
                        SetRightFireToogle(GUILayout.Toggle(GetToogle(_rightShoot, Move.Left), Str.Get("Стрелять левее")),Move.Left);
                        SetRightFireToogle(GUILayout.Toggle(GetToogle(_rightShoot, Move.Center), Str.Get("Стрелять прямо")),Move.Center);
                        SetRightFireToogle(GUILayout.Toggle(GetToogle(_rightShoot, Move.Right), Str.Get("Стрелять правее")),Move.Right);
                        GUILayout.EndVertical();
                    }

                    GUILayout.BeginVertical();
                    GUILayout.Label("<color=#003300ff>Уворот:</color>");
                    SetMoveToogle(GUILayout.Toggle(GetToogle(_move, Move.Left), Str.Get("Отойти влево")), Move.Left);
                    SetMoveToogle(GUILayout.Toggle(GetToogle(_move, Move.Center), Str.Get("Остаться на месте")), Move.Center);
                    SetMoveToogle(GUILayout.Toggle(GetToogle(_move, Move.Right), Str.Get("Отойти вправо")), Move.Right);
                    GUILayout.EndVertical();

                    if (Controller.User.Slots[1] != null)
                    {
                        GUILayout.BeginVertical();
                        GUILayout.Label("<color=#003300ff>"+Controller.User.Slots[1].Get().Name+":</color>");
                        SetLeftFireToogle(GUILayout.Toggle(GetToogle(_leftShoot, Move.Left), Str.Get("Стрелять левее")), Move.Left);
                        SetLeftFireToogle(GUILayout.Toggle(GetToogle(_leftShoot, Move.Center), Str.Get("Стрелять прямо")), Move.Center);
                        SetLeftFireToogle(GUILayout.Toggle(GetToogle(_leftShoot, Move.Right), Str.Get("Стрелять правее")), Move.Right);
                        GUILayout.EndVertical();
                    }
                }
                GUILayout.FlexibleSpace();
                GUILayout.EndHorizontal();
            }

            GUILayout.BeginHorizontal();		
            GUILayout.FlexibleSpace();
            
            GUILayout.BeginVertical();            
            GUILayout.EndVertical();

            GUILayout.BeginVertical();
            GUILayout.FlexibleSpace();
            if (!Controller.User.IsDead)
            {
                // Rebuilds the target list and lays out the dropdown button; its list is drawn
                // later, in DrawPopups.
                ShowTargets();
                // The approach toggle appears only when the battle allows this user to move
                // closer.
                if (Controller.Battle.CheckGo(Controller.User))
                {
                    Controller.User.WannaGo = GUILayout.Toggle(Controller.User.WannaGo, Str.Get("Подойти ближе"));
                }
            }
            if (GUILayout.Button(new GUIContent("Сделать ход", "NextStep"), GUILayout.ExpandWidth(true)))
            {
                Controller.Battle.NextStep();                
            }
            GUILayout.FlexibleSpace();
            GUILayout.EndVertical();

            GUILayout.BeginVertical();            
            GUILayout.EndVertical();            
            
            GUILayout.FlexibleSpace();
            
            GUILayout.EndHorizontal();            
        }

        
        GUILayout.Label(Str.Get(Battle.SurfaceBattle));
        GUILayout.EndVertical();
        DrawTeam(1);
        
        
        
        GUILayout.EndHorizontal();
        // Undoes the disabling above so that the popup drawn next can be clicked.
        if (_comboBoxControl.IsClickedComboButton)
        {
            GUI.color = Color.white;
            GUI.enabled = true;
        }
        
        // The popup is drawn after the whole layout so its list overlays the columns. It is
        // skipped under the same conditions that skip laying out its button: the user is dead or
        // the battle has ended.
        if (!Controller.User.IsDead && !Battle.BattleEnd)
        {
            DrawPopups();
        }
    }

    public void DrawPopups()
    {
        _target = _comboBoxControl.ShowPopup();
        // An index within the current targets sets both entries of User.Target to that target's
        // Idx. A value of -1 (nothing chosen) or an index past the list leaves the target
        // unchanged. ShowPopup itself returns 0 for an index past its list, so after the list
        // shrinks the choice falls back to the first target.
        if(_target>-1 && _target<Battle.UserTargets.Count){Controller.User.Target[0]=Battle.UserTargets[_target].Idx;Controller.User.Target[1]=Battle.UserTargets[_target].Idx;}
    }

    private void ShowTargets()
    {
        // Resizing the field in place before passing it to Show keeps the dropdown's items matched
        // one-to-one with Battle.UserTargets, which DrawPopups indexes by the same position.
        Array.Resize(ref _comboBoxList, Battle.UserTargets.Count);
        for (int i = 0; i < Battle.UserTargets.Count; i++)
        {
            Target ch = Battle.UserTargets[i];
            _comboBoxList[i] = new GUIContent(ch.Description);
        }
        _comboBoxControl.Show(ref _comboBoxList);
    }

    private void SetRightFireToogle(bool check, Move need)
    {
        if (check && _rightShoot != need)
        {
            _rightShoot = need;
            Controller.User.Shoot[1] = (int)_rightShoot;
        }
    }

    private void SetLeftFireToogle(bool check, Move need)
    {
        if (check && _leftShoot != need)
        {
            _leftShoot = need;
            Controller.User.Shoot[0] = (int)_leftShoot;
        }
    }

    private void SetMoveToogle(bool check, Move need)
    {
        if (check && _move != need)
        {
            _move = need;
            Controller.User.Move = (int)_move;
        }
    }

    private bool GetToogle(Move real, Move need)
    {
        return real == need;
    }
    private bool GetToogle(int real, int need)
    {
        return real == need;
    }

    private void DrawTeam(byte id)
    {
        // Once the battle ends, both team columns keep their width but show nothing.
        GUILayout.BeginVertical(LayoutOptions.Team);
        
        if(!Battle.BattleEnd){
            GUILayout.Label(id == 0 ? "Красные" : "Синие", Game.LabelCaptionStyle);
            GUILayout.Label(Battle.SurfaceTeam[id]);
        }
        GUILayout.EndVertical();
    }
}
