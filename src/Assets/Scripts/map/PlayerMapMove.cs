/*
 * Moves the object toward the world point under the last left-button release at 100 units per
 * second, stopping on arrival; input is read in Update and movement applied in LateUpdate.
 */
using UnityEngine;

public class PlayerMapMove : MonoBehaviour
{
    private bool _isMove;
    private Vector3 _moveTarget;

    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
        DoInput();
    }

    private void LateUpdate()
    {
        if (_isMove)
        {
            DoMove();
        }
    }

    private void DoMove()
    {
        transform.position = Vector3.MoveTowards(transform.position, _moveTarget, 100*Time.deltaTime);
        if (transform.position == _moveTarget)
        {
            _isMove = false;
        }
    }

    private void DoInput()
    {
        if (!Input.GetMouseButtonUp(0)) return;
        _moveTarget = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        _moveTarget.Set(_moveTarget.x, _moveTarget.y, 0f);
        _isMove = true;
    }
}
