// XGUI's example: plays Unity's part — the scene, then the console loop.
using System;
using UnityEngine.Host;

public static class Program
{
	public static void Main()
	{
		ExampleScene.Add();
		Player.Console("XGUI", Console.In, Console.Out);
	}
}
