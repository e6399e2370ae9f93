/*
 * Shows a full-screen loading view while a scene loads in the background, starting with "Main".
 * Load starts the LoadLevel coroutine, which reports progress, and OnLevelWasLoaded ends the view.
 * Update turns the spinner and OnGUI draws the view, and every field they share is static.
 */
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

public sealed class Loader : MonoBehaviour
{
    public Texture2D Splash;
    public Texture2D Loading;
    public GUIStyle TextStyle;
    private static Texture2D _background;
    private static AsyncOperation _async;
    /// <summary>
    /// Splash size after scaling, recomputed on every GUI pass.
    /// </summary>
    private static Vector2 _splash;
    private static Vector2 _screen;
    private static float _angle;
    private static float _progress;
    private static float _scale;
    private static float _currentProgress;
    private static bool _loading;
    private static bool _done;
    public static Hashtable Data;

    private void Awake()
    {
        // The screen size is cached once here, so OnGUI does not follow a later resolution change.
        _screen.x = Screen.width;
        _screen.y = Screen.height;

        _background = new Texture2D(2, 2);
        _background.SetPixels(new[] { Color.white, Color.white, Color.white, Color.white});
        _background.Apply();
    }

    private void Start()
    {
        Load("Main");
    }

    private void Update()
    {
        if(_loading)
        {
            // Turns the spinner 360 degrees per second and wraps the angle back after a full turn
            // so it does not grow without bound.
            _angle -= Time.deltaTime * 360;
            if(_angle < -360) _angle += 360;
        }
    }

    private void OnGUI()
    {
        if(!_loading) return;
        GUI.DrawTexture(new Rect(0, 0, _screen.x, _screen.y), _background);
        if(Splash)
        {
            _splash.x = Splash.width;
            _splash.y = Splash.height;
            // Shrinks only, never enlarges, keeping the aspect ratio. For example, a 1024x512
            // splash on an 800-wide screen gets scale 0.78125 and is drawn at 800x400.
            if(_splash.x > _screen.x)
            {
                _scale = _screen.x / _splash.x;
                _splash.x *= _scale;
                _splash.y *= _scale;
            }
            GUI.DrawTexture(new Rect((_screen.x - _splash.x) * 0.5f, (_screen.y - _splash.y) * 0.5f, _splash.x, _splash.y), Splash);
        }
        // Truncated to a whole percent, so 0.456 shows as 45.
        _currentProgress = (int)(_progress*100);
        if(_currentProgress < 100)
        {
            // Rotates around the spinner's centre, which is 28 pixels in from the bottom-right
            // corner.
            GUIUtility.RotateAroundPivot(_angle, new Vector2(_screen.x - 28, _screen.y - 28));
            GUI.DrawTexture(TempGUIFixer.FixRect(_screen.x - 56, _screen.y - 56, 56, 56), Loading, ScaleMode.ScaleToFit, true);
            // Resetting the matrix keeps the percent label and later GUI from being drawn rotated.
            GUI.matrix = Matrix4x4.identity;
            GUI.Label(new Rect(_screen.x - 52, _screen.y - 36, 50, 20), _currentProgress.ToString(CultureInfo.InvariantCulture));
        }
    }

    private void OnLevelWasLoaded(int level)
    {
        _loading = false;
    }

    public void Load(String level)
    {
        // A second call while a load is running is ignored.
        if(_loading) return;
        _angle = 0;
        _progress = 0;
        _loading = true;
        StartCoroutine(LoadLevel(level));
    }

    private IEnumerator LoadLevel(String level)
    {
        _async = Application.LoadLevelAsync(level);
        // With activation held back, the operation's progress stops at 0.9, so the loop below
        // treats 0.9 as finished and then lets the scene switch.
        _async.allowSceneActivation = false;
        yield return new WaitForSeconds(0.01f);

        _done = false;
        while(!_done)
        {
            _progress = _async.progress;
            yield return new WaitForSeconds(0.01f);
            if(_async.progress >= 0.9f)
            {
                _progress = 1;
                _async.allowSceneActivation = true;
                _done = true;
            }
        }
        yield return _async;
    }
}
