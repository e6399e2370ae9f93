// The game's scenes, built in code as the scene files would hold them; art is a blank placeholder.
using UnityEngine;
using UnityEngine.Host;

/// <summary>
/// Map objects are all placed at z 0.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Registers the Loader, Main and Map scenes with Engine.AddScene, each with a lambda that
    /// creates its objects. Loader and Map are the names that Program and MapPage pass to
    /// Player.Console and Application.LoadLevel.
    /// </summary>
    public static void Add()
    {
        Engine.AddScene("Loader", () =>
        {
            var loader = new GameObject("Loader").AddComponent<Loader>();
            loader.Splash = new Texture2D(400, 200) { name = "Splash" };
            loader.Loading = new Texture2D(56, 56) { name = "Loading" };
        });
        Engine.AddScene("Main", () =>
        {
            var skin = new GUISkin { name = "AntiGW" };
            skin.customStyles = new[]
            {
                new GUIStyle { name = "LabelCaption" }, new GUIStyle { name = "TopMenu" }, new GUIStyle { name = "SkillsBox" },
                new GUIStyle { name = "MessageBox" }, new GUIStyle { name = "Box" }
            };
            new GameObject("Game").AddComponent<Game>().Skin = skin;
            new GameObject("FPS").AddComponent<ShowFps>();
        });
        Engine.AddScene("Map", () =>
        {
            var player = new GameObject("Игрок", typeof(SpriteRenderer), typeof(PlayerMapMove));
            // The radar is a child of the player, so it moves with the player. Its collider
            // reaches 150 units, against 20 for the cache and each map object.
            var radar = new GameObject("Радар", typeof(CircleCollider2D)) { tag = "Radar" };
            radar.transform.SetParent(player.transform);
            radar.GetComponent<CircleCollider2D>().radius = 150;

            var camera = new GameObject("Main Camera") { tag = "MainCamera" };
            // The camera stands 10 units back on z from the map objects.
            camera.transform.position = new Vector3(0, 0, -10);
            camera.AddComponent<MapCameraController>().Target = player.transform;

            var cache = Engine.Prefab("Тайник", typeof(MapObject));
            cache.GetComponent<CircleCollider2D>().radius = 20;
            var controller = new GameObject("MapController").AddComponent<MapController>();
            controller.transform.position = new Vector3(500, -150);
            // One prefab serves both the controller and the TestCreateAndLoad object.
            controller.Test = cache;
            var drop = new GameObject("TestCreateAndLoad").AddComponent<TestCreateAndLoad>();
            drop.transform.position = new Vector3(600, 0);
            drop.TestCreate = cache;

            AddMapObject<MapObject>("Дерево", "tree", 300, 100);
            AddMapObject<MapObject>("Дом", "house", -500, 400);
            AddMapObject<MapObject>("Колодец", "well", 1200, -300);
            // RadiationTrigger goes through the same helper, which needs T to derive from
            // MapObject.
            AddMapObject<RadiationTrigger>("Радиация", "radiation", 200, -250);
        });
    }

    private static void AddMapObject<T>(string name, string id, float x, float y) where T : MapObject
    {
        var mapObject = new GameObject(name).AddComponent<T>();
        mapObject.IsStatic = true;
        mapObject.ObjectId = id;
        mapObject.transform.position = new Vector3(x, y);
        // Only T is added here, so this line relies on T's component bringing a CircleCollider2D
        // with it.
        mapObject.GetComponent<CircleCollider2D>().radius = 20;
    }
}
