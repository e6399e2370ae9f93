/*
 * Map-scene tests that read the text screen: sprites are found by their object name and checked by
 * their place and alpha. Taps move the player, and frames are waited out for the walk. What the
 * radar reveals is checked in PlayerPrefs: a fixed object under its own key, and a dropped object
 * under a 32-character id, listed as MapObject1, MapObject2 and so on, with MapObjectCount.
 * Player.Start("Map") starts the scene again on the same prefs file, so saved objects must come
 * back.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Host;
using Xunit;

public class MapTests : ScreenTest
{
    /// <summary>
    /// Gives null while no sprite with that name is drawn, which is how hidden objects are checked.
    /// </summary>
    private static ScreenEntry Sprite(string name)
    {
        return TextScreen.Entries.FirstOrDefault(e => e.Kind == "sprite" && e.Text == name);
    }

    // Taps the screen point over a world point and waits until the player is there.
    private static void WalkTo(float x, float y)
    {
        var camera = Camera.main.transform.position;
        // The world point's offset from the camera is added to the screen centre, with the y
        // offset subtracted.
        Player.Tap(x - camera.x + UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f - (y - camera.y));
        // A fixed 900 frames, enough for the walks in these tests.
        Player.Wait(30 * 30);
    }

    [Fact]
    public void TheMapOpensFromTheMapPage()
    {
        Create("Вася");
        Click("Карта");
        Click("Открыть карту");
        Assert.Equal("Map", Engine.Scene);
        Assert.Contains("camera at 0,0 size 300", Screen);
        Assert.NotNull(Sprite("Игрок"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ThePlayerWalksToATapAndTheCameraFollowsWithinTheBounds()
    {
        Player.Start("Map");
        Player.Tap(700, 200);
        Player.Wait(20);
        var halfWay = Object.FindObjectOfType<PlayerMapMove>().transform.position;
        // After 20 frames, the player must be partway to the tap, not yet at its end.
        Assert.True(halfWay.x > 0 && halfWay.x < 300 && halfWay.y > 0);
        Player.Wait(200);
        Assert.Contains("sprite \"Игрок\" at 300,100", Screen);
        Assert.Contains("camera at 300,100", Screen);

        WalkTo(2500, 100);
        Assert.Contains("sprite \"Игрок\" at 2500,100", Screen);
        // The player reaches 2500 but the camera stops at 2160, 340 short, at the bound of the
        // map.
        Assert.Contains("camera at 2160,100", Screen);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheRadarRevealsObjectsAndRemovesRadiation()
    {
        Player.Start("Map");
        Assert.Null(Sprite("Дерево"));
        WalkTo(250, 0);
        // A tree just revealed is drawn fading in; 300 frames later it is opaque and saved as
        // "tree" = 1, while the house is not yet seen.
        Assert.True(Sprite("Дерево").Alpha < 1);
        Player.Wait(300);
        Assert.Equal(1f, Sprite("Дерево").Alpha, 2);
        Assert.Equal(1, PlayerPrefs.GetInt("tree"));
        Assert.Null(Sprite("Дом"));
        Assert.False(PlayerPrefs.HasKey("house"));

        Assert.NotNull(Object.FindObjectOfType<RadiationTrigger>());
        WalkTo(200, -250);
        // Reaching 200,-250 removes the radiation trigger, and no dropped object is saved by that.
        Assert.Null(Object.FindObjectOfType<RadiationTrigger>());
        Assert.False(PlayerPrefs.HasKey("MapObjectCount"));
    }

    [Fact]
    public void TheDroppedObjectIsRevealedAndSavedAsDynamic()
    {
        Player.Start("Map");
        Assert.Null(Sprite("Тайник(Clone)"));
        WalkTo(500, 0);
        // The drop shows at 600,0, whole numbers as the sprite entry writes them, and its id is
        // saved both in the list and as a key of its own with the value 1.
        Assert.Equal("at 600,0", Sprite("Тайник(Clone)").Place);
        Assert.Equal(1, PlayerPrefs.GetInt("MapObjectCount"));
        var id = PlayerPrefs.GetString("MapObject1");
        Assert.Equal(32, id.Length);
        Assert.Equal(1, PlayerPrefs.GetInt(id));
    }

    [Fact]
    public void WhatWasRevealedComesBackAfterARestart()
    {
        Player.Start("Map");
        WalkTo(500, 0);
        WalkTo(250, 0);
        var saved = PlayerPrefs.GetString("MapObject1");

        Player.Start("Map");
        Assert.NotNull(Sprite("Дерево"));
        // After a restart, the saved drop comes back once, at 500,-150.
        Assert.Single(TextScreen.Entries, e => e.Kind == "sprite" && e.Text == "Тайник(Clone)" && e.Place == "at 500,-150");

        // Shown again, it keeps its one saved entry; the new drop is hidden until the radar finds it.
        Player.Wait(10);
        // A few frames later the list still has its one entry and the same id; only walking to
        // 500,0 again finds and saves a second, new one.
        Assert.Equal(1, PlayerPrefs.GetInt("MapObjectCount"));
        Assert.Equal(saved, PlayerPrefs.GetString("MapObject1"));
        Assert.False(PlayerPrefs.HasKey("MapObject2"));
        WalkTo(500, 0);
        Assert.Equal(2, PlayerPrefs.GetInt("MapObjectCount"));
        Assert.NotEqual(saved, PlayerPrefs.GetString("MapObject2"));
    }

    // A dynamic object taken off the map frees its saved slot; the one saved after it still comes back.
    [Fact]
    public void ARemovedDynamicObjectLeavesTheOthers()
    {
        Player.Start("Map");
        WalkTo(500, 0);
        var first = PlayerPrefs.GetString("MapObject1");
        Player.Start("Map");
        WalkTo(500, 0);
        MapObject found;
        while ((found = Object.FindObjectOfType<MapObject>()).IsStatic) Object.DestroyImmediate(found.gameObject);
        Assert.Equal(first, found.ObjectId);
        Object.FindObjectOfType<MapController>().RemoveObject(found);
        // Removing the first drop deletes MapObject1, yet after a restart the drop saved after it
        // still shows.
        Assert.False(PlayerPrefs.HasKey("MapObject1"));

        Player.Start("Map");
        Assert.Single(TextScreen.Entries, e => e.Kind == "sprite" && e.Text == "Тайник(Clone)" && e.Place == "at 500,-150");
        Assert.Empty(Engine.Errors);
    }
}
