/*
 * Clones the TestCreate prefab at start, gives its MapObject a new id and places it here.
 */
using UnityEngine;

public class TestCreateAndLoad : MonoBehaviour {

    public GameObject TestCreate;
	void Start ()
	{
	    var target = Instantiate(TestCreate) as GameObject;
	    MapObject mapObject = target.GetComponent<MapObject>();
	    mapObject.GenerateId();
	    mapObject.transform.position = transform.position;
	}
}
