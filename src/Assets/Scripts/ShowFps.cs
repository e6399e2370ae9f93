/*
 * Measures frame rate over one-second real-time windows and shows it in a hidden GUIText object
 * created when the first window completes. Update counts frames and, once a window passes,
 * computes the average FPS and milliseconds per frame, updates the stored best and worst values,
 * writes all three plus the instantaneous 1/deltaTime rate as rich text, then starts a new window.
 * All state is static, so every instance shares it.
 */
using UnityEngine;

public sealed class ShowFps : MonoBehaviour
{
    #region Fields

    private const float UpdateInterval = 1F;
    private static GUIText _gui;
    private static double _lastInterval;
    private static float _frames;
    private static GameObject _go;
    private static float _timeNow;
    private static Fpsdata _current;
    private static Fpsdata _max;
    private static Fpsdata _min;

    #endregion

    #region UnityMethods

    private void Start()
    {
        _lastInterval = Time.realtimeSinceStartup;
        _frames = 0;
        useGUILayout = false;
    }

    private void OnDisable()
    {
        if (_gui)
        {
            DestroyImmediate(_gui.gameObject);
        }
    }

    private void Update()
    {
        ++_frames;
        _timeNow = Time.realtimeSinceStartup;

        if (_timeNow > _lastInterval + UpdateInterval)
        {
            if (!_gui)
            {
                // HideAndDontSave keeps the object out of the hierarchy and out of saved scenes,
                // so OnDisable destroys it explicitly.
                _go = new GameObject("FPS Display", new[] {typeof (GUIText)}) {hideFlags = HideFlags.HideAndDontSave};
                _go.transform.position = new Vector3(0, 0, 0);
                _gui = _go.guiText;
                _gui.pixelOffset = new Vector2(5, 20);
            }

            // Average over the window: 58 frames in 1.02 s gives 56.86 FPS and about 17.6 ms.
            _current.Fps = (float) (_frames / (_timeNow - _lastInterval));

            _current.Ms = 1000F/Mathf.Max(_current.Fps, 0.00001F);

            // A stored value of zero means none yet, so the first window fills it; the else lets
            // only one of max or min change per window.
            if (_current.Fps > _max.Fps || _max.Fps <= 0F)
            {
                _max.Fps = _current.Fps;
            }
            else if (_current.Fps < _min.Fps || _min.Fps <= 0F)
            {
                _min.Fps = _current.Fps;
            }

            if (_current.Ms < _max.Ms || _max.Ms <= 0F)
            {
                _max.Ms = _current.Ms;
            }
            else if (_current.Ms > _min.Ms || _min.Ms <= 0F)
            {
                _min.Ms = _current.Ms;
            }

            _gui.text =  "<color='black'><b>"+_current.Ms.ToString("f1") + "ms " + _current.Fps.ToString("f2") + "FPS </b></color>" +
                         "<color='green'><b>" + _max.Ms.ToString("f1") + "ms " + _max.Fps.ToString("f2") + "FPS </b></color>" +
                         "<color='red'><b>" + _min.Ms.ToString("f1") + "ms " + _min.Fps.ToString("f2") + "FPS </b></color>"+
                        "//"+(1F/Time.deltaTime).ToString("f2");
            _frames = 0;
            _lastInterval = _timeNow;
        }
    }

    #endregion

    ///<summary>Struct for min max and current state of FPS (MS - Milliseconds, FPS - Frames Per Second)</summary>
    private struct Fpsdata
    {
        public float Ms;
        public float Fps;
    }
}
