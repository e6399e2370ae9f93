/*
 * Tests of the XGUI library used directly. Most tests build their own scene "Try" under a fresh
 * XGUIOnGUI root, with containers placed by ExampleScene.Add, then start it. They check where the
 * text screen reports each control, how presses reach it, and what the setter components write
 * into container settings. The root is kept in a static field so the 3D helper and the assertions
 * can reach it after the builder has run. The anchor and percent tests call the layout helpers
 * with no scene at all.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Host;
using XGUI.Helpers;
using Xunit;
using Anchor = XGUIContainerEnums.LayoutAnchor;

// The library as a caller joins it: a scene of its own, an XGUIOnGUI root, containers under it.
public class XGUILibraryTests : GameTest
{
    private static XGUIOnGUI _root;

    /// <summary>
    /// The builder runs before RescanHierarchy(true), so the containers it adds already exist when
    /// the root scans its children.
    /// </summary>
    private static void Scene(Action<Transform> build)
    {
        Engine.AddScene("Try", () =>
        {
            _root = new GameObject("XGUI").AddComponent<XGUIOnGUI>();
            build(_root.transform);
            _root.RescanHierarchy(true);
        });
        Player.Start("Try");
    }

    /// <summary>
    /// Every container gets the same "button" argument and, unless told otherwise, a 100x30 size at
    /// the upper-left anchor.
    /// </summary>
    private static T Add<T>(Transform parent, string text, float x, float y, float width = 100, float height = 30, Anchor anchor = Anchor.UpperLeft)
        where T : XGUIContainer
    {
        return ExampleScene.Add<T>(parent, text, "button", anchor, x, y, width, height);
    }

    // A 100x100 box at the middle of an 800x600 screen, showing the root's render texture.
    private static XGUI3DScreen Screen3D()
    {
        var camera = new GameObject("Camera", typeof(Camera)) { tag = "MainCamera" };
        // An orthographic size of 300 is half of 600, so one world unit matches one pixel of the
        // screen height.
        camera.camera.orthographicSize = 300;
        camera.transform.position = new Vector3(0, 0, -10);
        var screen = new GameObject("Экран", typeof(BoxCollider)).AddComponent<XGUI3DScreen>();
        screen.GetComponent<BoxCollider>().size = new Vector3(100, 100, 1);
        screen.xGuiOnGuiController = _root;
        screen.materialWithRenderTexture = new Material("screen");
        return screen;
    }

    private static Rect At(string text)
    {
        // Takes the first entry with exactly this text and throws if there is none.
        return TextScreen.Entries.First(e => e.Text == text).Rect.Value;
    }

    public class Receiver : MonoBehaviour
    {
        /// <summary>
        /// Incremented by Ping, which SendMessage reaches although it is private.
        /// </summary>
        public int Calls;

        private void Ping()
        {
            Calls++;
        }
    }

    [Fact]
    public void TheFontSetterChangesTheFontSettings()
    {
        XGUISetterFonts setter = null;
        XGUIButton button = null;
        Scene(root =>
        {
            button = Add<XGUIButton>(root, "Шрифт", 0, 0, 100, 40);
            setter = button.gameObject.AddComponent<XGUISetterFonts>();
            setter.fontStyle = FontStyle.Bold;
            setter.alignment = TextAnchor.MiddleCenter;
            setter.fontSizeInPercents = 50;
        });
        // Adding the setter links it to the button's font settings and copies its style, alignment
        // and size into them, with changeSettings switched on.
        Assert.Same(setter, button.fontSettings.setter);
        Assert.Equal(FontStyle.Bold, button.fontSettings.fontStyle);
        Assert.Equal(TextAnchor.MiddleCenter, button.fontSettings.alignment);
        Assert.Equal(50, button.fontSettings.fontSizeInPercents);
        Assert.True(button.fontSettings.changeSettings);
    }

    [Fact]
    public void TheCopyFromSetterCopiesPositionAndText()
    {
        Scene(root =>
        {
            Add<XGUIButton>(root, "Образец", 50, 60, 120, 40).containerSettings.drawingOrder = 1;
            var copy = Add<XGUIButton>(root, "Копия", 0, 0);
            copy.containerSettings.drawingOrder = 2;
            var setter = copy.gameObject.AddComponent<XGUISetterCopyFrom>();
            setter.copyFrom = UnityEngine.Object.FindObjectOfType<XGUIButton>();
        });
        var copier = UnityEngine.Object.FindObjectOfType<XGUISetterCopyFrom>();
        // Init runs before the flags change; with copyInEditorOnly off and GuiContent on, the next
        // frame shows both buttons with the text "Образец" at the sample's 50,60 120x40.
        copier.Init();
        copier.copyInEditorOnly = false;
        copier.GuiContent = true;
        copier.UpdateSettings();
        Player.Run();
        Assert.Equal(2, TextScreen.Entries.Count(e => e.Text == "Образец"));
        Assert.True(TextScreen.Entries.Where(e => e.Text == "Образец").All(e => e.Rect.ToString() == "50,60 120x40"));
    }

    // The turned button is drawn, and pressed, where the matrix puts it.
    [Fact]
    public void TheRotationSetterTurnsItsContainer()
    {
        XGUIButton button = null;
        var presses = 0;
        Scene(root =>
        {
            button = Add<XGUIButton>(root, "Поворот", 100, 100, 200, 40);
            button.gameObject.AddComponent<XGUISetterRotation>().rotationAngle = 90;
            button.onButtonPressed = () => presses++;
        });
        Player.Run();
        var settings = button.containerSettings.rotationSettings;
        Assert.True(settings.useRotation);
        Assert.Equal(90, settings.rotationAngle);
        // Turning 90 degrees about the centre (200,120) swaps the 200x40 size to 40x200, giving x
        // = 200 − 20 = 180 and y = 120 − 100 = 20.
        Assert.Equal("180,20 40x200", At("Поворот").ToString());
        // (120,120) lies inside the unturned rect but left of x 180, so it misses; (200,60) lies
        // inside the turned rect and presses.
        Player.Tap(120, 120);
        Assert.Equal(0, presses);
        Player.Tap(200, 60);
        Assert.Equal(1, presses);
    }

    [Fact]
    public void AnOwnerDropsADestroyedChild()
    {
        XGUIWindow window = null;
        XGUILabel gone = null;
        Scene(root =>
        {
            window = Add<XGUIWindow>(root, "Окно", 0, 0, 300, 200);
            gone = Add<XGUILabel>(window.transform, "Уйду", 10, 30);
            Add<XGUILabel>(window.transform, "Останусь", 10, 60);
        });
        // Two frames after the label is destroyed, it is no longer drawn, and the window's
        // container list holds only the remaining label.
        UnityEngine.Object.Destroy(gone.gameObject);
        Player.Wait(2);
        Assert.DoesNotContain(TextScreen.Entries, e => e.Text == "Уйду");
        Assert.Single(window.containers);
    }

    // Checked once a frame, in the window's Layout event, with the pointer where the last input left it.
    [Fact]
    public void MouseOverIsSeenInsideAWindow()
    {
        XGUIButton button = null;
        Scene(root =>
        {
            var window = Add<XGUIWindow>(root, "Окно", 0, 0, 300, 200);
            button = Add<XGUIButton>(window.transform, "Над", 10, 30);
            button.containerSettings.checkForMouseOver = true;
        });
        // The tap lands inside the button's 10..110 by 30..60 in a window at the origin, and the
        // flag stays set in later frames because the pointer does not move.
        Player.Tap(50, 45);
        Assert.True(XGUIGlobal.MouseOverGUI);
        Assert.Same(button, XGUIGlobal.MouseOverXGUIContainer);
        Player.Wait(5);
        Assert.True(XGUIGlobal.MouseOverGUI);
    }

    [Fact]
    public void TheMessageButtonSendsItsMessages()
    {
        Receiver receiver = null;
        GameObject gone = null;
        Scene(root =>
        {
            receiver = new GameObject("Получатель").AddComponent<Receiver>();
            gone = new GameObject("Ушедший", typeof(Receiver));
            var button = Add<XGUIButtonUnityMessage>(root, "Сообщить", 10, 10);
            button.unityMessages = new[] { "Ping", "Ping" };
            button.targetObjects = new[] { receiver.gameObject, gone };
            button.sendMessageOptions = SendMessageOptions.RequireReceiver;
        });
        // The second target is destroyed before the press; the receiver still counts two calls,
        // one per listed message, and no error is logged even with RequireReceiver.
        UnityEngine.Object.Destroy(gone);
        Player.Click("Сообщить");
        Assert.Equal(2, receiver.Calls);
        Assert.Empty(Engine.Errors);
    }

    // Pixel-perfect, the texture repeats at its own size; else it spans the rect as often as its tiling says.
    // Children are drawn, and pressed, inside the material's rect, with or without a texture.
    [Fact]
    public void TheMaterialDrawsItsQuadAndItsChildren()
    {
        var presses = 0;
        Scene(root =>
        {
            var material = Add<XGUIMaterial>(root, "", 20, 30, 64, 32);
            material.material = new Material("blank") { mainTexture = new Texture2D(16, 16) { name = "Узор" } };
            Add<XGUIButton>(material.transform, "Внутри", 5, 5, 40, 20).onButtonPressed = () => presses++;
            var tiled = Add<XGUIMaterial>(root, "", 100, 30, 64, 32);
            tiled.material = material.material;
            tiled.pixelPerfect = false;
            tiled.tilingX = 3;
            var bare = Add<XGUIMaterial>(root, "", 200, 30, 64, 32);
            bare.material = new Material("blank");
            Add<XGUILabel>(bare.transform, "Без текстуры", 5, 5);
        });
        var quads = TextScreen.Entries.Where(e => e.Kind == "quad").ToList();
        // The 64x32 rect holds four 16-pixel repeats across and two down; the copy that is not
        // pixel-perfect uses its tilingX of 3 and one repeat down; the material without a texture
        // draws no quad.
        Assert.Equal(new[] { "Узор 4x2", "Узор 3x1" }, quads.Select(q => q.Text));
        Assert.Equal("20,30 64x32", quads[0].Rect.ToString());
        // Children are offset from the material's corner, 20 + 5 and 30 + 5, and the tap at
        // (45,45) falls within 25..65 by 35..55; the untextured material's child gets the default
        // 100x30 at 205,35.
        Assert.Equal("25,35 40x20", At("Внутри").ToString());
        Player.Tap(45, 45);
        Assert.Equal(1, presses);
        Assert.Equal("205,35 100x30", At("Без текстуры").ToString());
    }

    // A press taken out of the button lets go of the mouse, so the other controls answer again.
    [Fact]
    public void AButtonReleasedOutsideLetsGoOfTheMouse()
    {
        int inList = 0, other = 0;
        Scene(root =>
        {
            var listed = Add<XGUIButton>(root, "В списке", 10, 10);
            listed.drawInsideScrollView = true;
            listed.onButtonPressed = () => inList++;
            Add<XGUIButton>(root, "Другая", 10, 100).onButtonPressed = () => other++;
        });
        // The drag starts on the list button (10..110 by 10..40) and ends far outside it, so it is
        // not counted as a press.
        Player.Drag(60, 25, 300, 300);
        Player.Click("Другая");
        Assert.Equal(0, inList);
        Assert.Equal(1, other);
    }

    [Fact]
    public void The3DScreenHandsTheRenderTextureToItsMaterial()
    {
        XGUI3DScreen screen = null;
        Scene(root =>
        {
            _root.settings3D.renderToTexture = true;
            Add<XGUIButton>(root, "На экране", 0, 0);
            screen = Screen3D();
        });
        Player.Tap(400, 300);
        var texture = _root.settings3D.renderTexture;
        Assert.NotNull(texture);
        Assert.Equal(80, texture.width);
        Assert.Same(texture, screen.materialWithRenderTexture.mainTexture);
        // After the frame the render texture is on the screen's material, RenderTexture.active is
        // null again, and the engine logged no errors.
        Assert.Null(RenderTexture.active);
        Assert.Empty(Engine.Errors);
    }

    // A 400x300 texture on a 100x100 box: the point (350 + 100u, 250 + 100v) lies at texture coordinate (u, v).
    [Fact]
    public void The3DScreensPointerGivesTheButtonUnderItItsOverLook()
    {
        Scene(root =>
        {
            _root.settings3D.renderToTexture = true;
            // Half of the 800x600 screen each way makes the render texture 400x300.
            _root.settings3D.position = new RectLayouted { width = new floatLayouted { value = 50, inPercents = true }, height = new floatLayouted { value = 50, inPercents = true } };
            Add<XGUIButton>(root, "Кнопка", 80, 36);
            Screen3D();
        });
        // (380,265) maps to u 0.3, v 0.15, which is texture point (120,45), inside the button's
        // 80..180 by 36..66, so the button takes the "box" look.
        Player.Tap(380, 265);
        Assert.Equal("box", TextScreen.Entries.Single(e => e.Text == "Кнопка").Kind);
        // (430,330) maps to u 0.8, v 0.8, which is point (320,240), outside the button, so it
        // draws as "button" again.
        Player.Tap(430, 330);
        Assert.Equal("button", TextScreen.Entries.Single(e => e.Text == "Кнопка").Kind);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AnchorsPlaceWithinTheOwner()
    {
        var owner = new Rect(0, 0, 200, 100);
        var pos = new Rect(5, 5, 20, 10);
        // Offsets are added after anchoring: UpperCenter gives x = (200 − 20) / 2 + 5 = 95,
        // MiddleRight gives x = 200 − 20 + 5 = 185 and y = (100 − 10) / 2 + 5 = 50, and the lower
        // anchors give y = 100 − 10 + 5 = 95; Anchor.none leaves the rect as it is.
        Assert.Equal(new Rect(5, 5, 20, 10), pos.CalculateXGUILayouts(Anchor.UpperLeft, owner));
        Assert.Equal(new Rect(95, 5, 20, 10), pos.CalculateXGUILayouts(Anchor.UpperCenter, owner));
        Assert.Equal(new Rect(185, 50, 20, 10), pos.CalculateXGUILayouts(Anchor.MiddleRight, owner));
        Assert.Equal(new Rect(5, 95, 20, 10), pos.CalculateXGUILayouts(Anchor.LowerLeft, owner));
        Assert.Equal(new Rect(185, 95, 20, 10), pos.CalculateXGUILayouts(Anchor.LowerRight, owner));
        Assert.Equal(pos, pos.CalculateXGUILayouts(Anchor.none, owner));
    }

    [Fact]
    public void APercentPositionSurvivesARoundTrip()
    {
        var position = new RectLayouted();
        position.width.inPercents = false;
        // The expected values are 80/800, 60/600 and 120/600 as percentages of an 800x600 screen;
        // width stays at 200 pixels because its inPercents was turned off.
        position.SetPositionRect(null, new Rect(80, 60, 200, 120));
        Assert.Equal(10f, position.x.value, 3);
        Assert.Equal(10f, position.y.value, 3);
        Assert.Equal(200f, position.width.value);
        Assert.Equal(20f, position.height.value, 3);
    }

    [Fact]
    public void AutoLayoutStacksTheChildren()
    {
        XGUIScrollViewMobile list = null;
        Scene(root =>
        {
            list = Add<XGUIScrollViewMobile>(root, "", 0, 0, 200, 100);
            // Two per line gives rows at y 10, 40 and 70, 30 apart for buttons 20 high; the first
            // and third share an x, and the second starts more than a button width to the right.
            list.autoLayoutSettings.autoLayouting = true;
            list.autoLayoutSettings.maxContainersPerLine = 2;
            for (int i = 1; i <= 5; i++) Add<XGUIButton>(list.transform, "Пункт " + i, 0, 0, 50, 20);
        });
        Player.Run();
        var y = list.containers.Select(c => c.containerSettings.position.y.value).ToList();
        var x = list.containers.Select(c => c.containerSettings.position.x.value).ToList();
        Assert.Equal(new float[] { 10, 10, 40, 40, 70 }, y);
        Assert.Equal(x[0], x[2]);
        Assert.True(x[1] > x[0] + 50);
    }
}
