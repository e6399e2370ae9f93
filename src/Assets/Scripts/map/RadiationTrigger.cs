/*
 * Map object that asks MapController to remove it when any collider enters its trigger.
 */
using UnityEngine;

public class RadiationTrigger : MapObject
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        PMapController.RemoveObject(this);
    }

    private void OnTriggerStay2D(Collider2D other)
    {
    }

    private void OnTriggerExit2D(Collider2D other)
    {
    }
}
