/*
 * Keeps map objects in PlayerPrefs and recreates them on Start. Each non-static object owns a
 * numbered slot key ("MapObject" plus a number) that holds its ObjectId, and "MapObjectCount"
 * holds the highest slot number handed out. Each object's visibility is stored as 0 or 1 under its
 * own ObjectId. LoadMap rebuilds the slot dictionary and the stack of empty slots, and SaveObject
 * and RemoveObject then keep both in step with PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapController : MonoBehaviour
{
    /// <summary>
    /// Slot numbers left empty by deletions; SaveObject reuses these before it grows the count.
    /// </summary>
    private readonly Stack<int> _freeCells = new Stack<int>(50);
    private readonly Dictionary<int, string> _indexer = new Dictionary<int, string>(50);
    private int _objectCount = 0;
    
    public GameObject Test;

    public void Start()
    {
        LoadMap();
    }

    private void LoadMap()
    {
        _objectCount = PlayerPrefs.GetInt("MapObjectCount", 0);
        if(_objectCount==0)return;
        for (int i = 1; i <= _objectCount; i++)
        {
            // A gap goes onto the free stack. For example, with a count of 3 and slot 2 deleted,
            // the next new object takes slot 2 instead of 4.
            if (PlayerPrefs.HasKey("MapObject" + i))
            {
                _indexer.Add(i, PlayerPrefs.GetString("MapObject" + i));
                var target = Instantiate(Test) as GameObject;
                MapObject mapObject = target.GetComponent<MapObject>();
                mapObject.ObjectId = PlayerPrefs.GetString("MapObject" + i);
                mapObject.IsVisible = PlayerPrefs.GetInt(mapObject.ObjectId, 0) == 1;
                mapObject.transform.position = transform.position;
            }
            else
            {
                _freeCells.Push(i);
            }
        }
    }

    public void LoadObject(MapObject mapObject)
    {
        mapObject.IsVisible = PlayerPrefs.GetInt(mapObject.ObjectId, 0) == 1;
    }

    public void SaveObject(MapObject mapObject)
    {
        // Static objects and objects that already hold a slot only get their visibility written
        // below.
        if (!mapObject.IsStatic && !_indexer.ContainsValue(mapObject.ObjectId))
        {
            int id;
            if (_freeCells.Count == 0)
            {
                _objectCount++;
                id = _objectCount;
                PlayerPrefs.SetInt("MapObjectCount", _objectCount);
            }
            else
            {
                id = _freeCells.Pop();
            }
            PlayerPrefs.SetString("MapObject" + id, mapObject.ObjectId);
            _indexer.Add(id, mapObject.ObjectId);
        }
        PlayerPrefs.SetInt(mapObject.ObjectId, mapObject.IsVisible ? 1 : 0);
    }

    public void RemoveObject(MapObject mapObject)
    {
        mapObject.enabled = false;
        PlayerPrefs.DeleteKey(mapObject.ObjectId);
        Destroy(mapObject.gameObject);
        if (mapObject.IsStatic) return;
        foreach (var cell in _indexer)
        {
            if (cell.Value != mapObject.ObjectId) continue;
            PlayerPrefs.DeleteKey("MapObject" + cell.Key);
            _freeCells.Push(cell.Key);
            _indexer.Remove(cell.Key);
            break;
        }
        // The count is not reduced, so freed slot numbers stay below it and are still scanned on
        // the next load.
        PlayerPrefs.SetInt("MapObjectCount", _objectCount);
    }
}
