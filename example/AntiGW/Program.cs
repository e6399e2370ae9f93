// The game's start: plays Unity's part — the scenes, then the console loop from the first scene, "Loader".
using System;
using UnityEngine.Host;

public static class Program
{
    public static void Main()
    {
        Scenes.Add();
        Player.Console("Loader", Console.In, Console.Out);
    }
}
