using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A queue of modal message boxes shown one at a time. Show enqueues a caption, a text and either
/// Button values or button labels, and it raises IsExist. Draw renders only the oldest message over
/// a dark tint. A click calls its callback and then dequeues the message, clearing IsExist when the
/// queue is empty.
/// </summary>
public static class Message
{
    public delegate void MessageCallback(MessageResult result);

    private static MessageCallback _callback;

    private struct MessageData
    {
        public MessageCallback Callback;
        public string Caption;
        public string Message;
        public Button[] Buttons;
        public string[] ButtonNames;
        public Hashtable Data;
    }

    private static readonly Queue<MessageData> Messages = new Queue<MessageData>();
    /// <summary>
    /// Full width, 200 high and centred vertically, using the screen size when the class is
    /// initialized.
    /// </summary>
    private static readonly Rect MessRect = new Rect(0, Screen.height/2 - 100, Screen.width, 200);
    private static Vector2 _scroll;
    /// <summary>
    /// Tells callers whether Draw has a message to render.
    /// </summary>
    public static bool IsExist = false;
    private static readonly Texture2D Tint = new Texture2D(2, 2, TextureFormat.RGBA32, false);
    private static readonly Rect TintRect = new Rect(0, 0, Screen.width, Screen.height);
    
    static Message()
    {
        // Black at 40% opacity, drawn over the whole screen behind the box.
        Tint.SetPixels(new[] { new Color(0, 0, 0, 0.4f), new Color(0, 0, 0, 0.4f), new Color(0, 0, 0, 0.4f), new Color(0, 0, 0, 0.4f) });
        Tint.Apply();
    }

    public static void Show(string caption, string message)
    {
        // new Button[1] holds one default Button value, so the box gets a single button.
        Show(null, caption, message, new Button[1]);
    }

    public static void Show(MessageCallback callback, string caption, string message, params Button[] buttons)
    {
        Show(callback, caption, message, null, buttons);
    }

    public static void Show(MessageCallback callback, string caption, string message, Hashtable data, params Button[] buttons)
    {
        Messages.Enqueue(new MessageData { Callback = callback, Caption = caption, Message = message, Data = data, Buttons = buttons });
        IsExist = true;
    }

    public static void Show(MessageCallback callback, string caption, string message, Hashtable data, params string[] buttonNames)
    {
        Messages.Enqueue(new MessageData {Callback = callback, Caption = caption, Message = message, Data = data, ButtonNames = buttonNames});
        IsExist = true;
    }

    public static void Draw()
    {
        GUI.DrawTexture(TintRect, Tint);
        // Peek throws InvalidOperationException on an empty queue, so call Draw only while IsExist
        // is true.
        var data = Messages.Peek();

        GUILayout.BeginArea(MessRect, Game.MessageBox);
        GUILayout.Label(Str.Get(data.Caption), Game.LabelCaptionStyle, LayoutOptions.None);

        // The scroll position is shared by all messages and is not reset between them.
        _scroll = GUILayout.BeginScrollView(_scroll, LayoutOptions.None);
        GUILayout.Label(Str.Get(data.Message));
        GUILayout.EndScrollView();
        
        GUILayout.BeginHorizontal(LayoutOptions.None);
        GUILayout.FlexibleSpace();
        for(var i = 0; data.ButtonNames != null && i < data.ButtonNames.Length; i++)
        {
            if(GUILayout.Button(data.ButtonNames[i], LayoutOptions.Width100))
            {
                // A label's index is cast to Button, so the first label reports the same value as
                // (Button)0.
                if(data.Callback != null) data.Callback(new MessageResult {Button = (Button)i, Data = data.Data});
                Use();
            }
        }
        // A null Buttons array, as in the labels overload, is treated as having no buttons.
        foreach(Button t in data.Buttons ?? new Button[0])
        {
            if(GUILayout.Button(t.ToString(), LayoutOptions.Width100))
            {
                if(data.Callback != null) data.Callback(new MessageResult {Button = t, Data = data.Data});
                // The callback runs before the message is dequeued, so a Show call inside it
                // queues a message behind the current one.
                Use();
            }
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        GUILayout.EndArea();
    }

    private static void Use()
    {
        Messages.Dequeue();
        if(Messages.Count <= 0) IsExist = false;
    }
}
