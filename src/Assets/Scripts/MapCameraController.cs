/*
 * Follows Target each LateUpdate with SmoothDamp, clamping the camera position to a rectangle
 * computed once in Start from the main camera's orthographic size.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class MapCameraController : MonoBehaviour
{
    private const float DampTime = 0.5f;
    private Camera _mapCamera;
    private Rect _cameraBounds; 
    //НИКОГДА не правь это значение здесь, меняй в инспекторе. И пожалуйста, не используй статические переменные, ибо всё сломаешь!!
    public Transform Target;

    private Vector3 _velocity = Vector3.zero;

    private void Start()
    {
        _mapCamera = GetComponent<Camera>();
        // Simplifies to Screen.height / 2, one world unit per pixel; 720 pixels high gives 360.
        _mapCamera.orthographicSize = Screen.width/((float) Screen.width/Screen.height*2f);

        var worldScreenHeight = Camera.main.camera.orthographicSize; 
        var worldScreenWidth = worldScreenHeight*Screen.width/Screen.height;
        // Keeps the half view inside ±2560 (512*5): half height 360 and half width 640 clamp x to
        // [-1920, 1920] and y to [-2200, 2200].
        _cameraBounds = new Rect{xMin = worldScreenWidth - 512*5, xMax = 512*5 - worldScreenWidth, yMin = worldScreenHeight - 512*5, yMax = 512*5 - worldScreenHeight}; 
    }

    private void Update()
    {
    }
    
    private void LateUpdate()
    {
        _mapCamera.orthographicSize = Screen.width / ((float)Screen.width / Screen.height * 2f);
        DoMoveCamera();
    }

    private void DoMoveCamera()
    {
        var position = transform.position;

        var viewPointToTarget = camera.WorldToViewportPoint(Target.position);
        var deltaPos = Target.position -  camera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, viewPointToTarget.z));

        
        var targetPosition = position + deltaPos;

        position = Vector3.SmoothDamp(position, targetPosition, ref _velocity, DampTime);
        position.x = Mathf.Clamp(position.x, _cameraBounds.xMin, _cameraBounds.xMax);
        position.y = Mathf.Clamp(position.y, _cameraBounds.yMin, _cameraBounds.yMax);
        transform.position = position;
    }
}
