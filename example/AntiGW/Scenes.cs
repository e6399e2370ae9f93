// The game's scenes, built in code as the scene files would hold them; art is a blank placeholder.
using UnityEngine;
using UnityEngine.Host;

public static class Scenes
{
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
    }
}
