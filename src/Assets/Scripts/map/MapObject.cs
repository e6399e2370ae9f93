/*
 * Map sprite that starts hidden and fades in once shown, either at start when IsVisible is already
 * set or when a collider tagged Radar enters its trigger. Static objects are passed to
 * MapController.LoadObject in Start before the IsVisible check, and showing an object saves it
 * through MapController.SaveObject.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof (SpriteRenderer))]
[RequireComponent(typeof (CircleCollider2D))]
public class MapObject : MonoBehaviour
{
    public bool IsStatic;
    [HideInInspector]
    public bool IsVisible;
    private SpriteRenderer _sprite;
    public string ObjectId = string.Empty;
    protected MapController PMapController;

    // Use this for initialization
    private void Start ()
    {
	    _sprite = GetComponent<SpriteRenderer>();
        _sprite.enabled = false;
        
        PMapController = FindObjectOfType<MapController>();
        if (IsStatic)
        {
            LoadStatic();
        }
        else
        {
            LoadDinamic();
        }
	}

    private void LoadStatic()
    {
        PMapController.LoadObject(this);
        if (IsVisible) 
        {
            ShowObject();
        }
    }

    private void LoadDinamic()
    {
        if (IsVisible)
        {
            ShowObject();
        }
    }

	public void GenerateId()
	{
		// The N format gives 32 hex digits with no hyphens.
		ObjectId = System.Guid.NewGuid().ToString("N");
	}

    protected void OnTriggerEnter2D(Collider2D other)
    {
        if (IsVisible || other.tag != "Radar") return;
        ShowObject();
    }

    private void ShowObject()
    {
        IsVisible = true;
        _sprite.enabled = true;
        StartCoroutine(ShowSprite());
        PMapController.SaveObject(this);
    }

    private IEnumerator ShowSprite()
    {
        Color color = _sprite.color;
        color.a = 0f;
        _sprite.color = color;
        color.a = 1f;
        bool done = false;
        while (!done)
        {
            // Each 0.05 s step moves alpha 3.5% of the remaining way to 1, so 0 goes to 0.035,
            // then to about 0.069.
            _sprite.color = Color.Lerp(_sprite.color, color, 0.035f);
            yield return new WaitForSeconds(0.05f);
            if (_sprite.color.a >= 1f)
                done = true;
        }
    }
}
