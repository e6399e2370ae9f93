/*
 * Tests of the example XGUI scene. The constructor registers and starts it and waits 40 frames, so
 * each test sees the finished layout and the logo at rest. The tests then check drawn rectangles,
 * the input handling of each control kind, and the setter and motion components. Text fields are
 * addressed by their numbers on the screen, 2 to 6.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Host;
using Xunit;
using Anchor = XGUIContainerEnums.LayoutAnchor;

public class XGUIExampleTests : GameTest
{
    public XGUIExampleTests()
    {
        ExampleScene.Add();
        Player.Start("XGUI");
        Player.Wait(40);
    }

    private static ScreenEntry Entry(string kind, string text = null)
    {
        // Kind must match exactly, and so must text when it is given; a null text matches the
        // first entry of that kind.
        return TextScreen.Entries.FirstOrDefault(e => e.Kind == kind && (text == null || e.Text == text));
    }

    private static string At(string kind, string text = null)
    {
        var entry = Entry(kind, text);
        Assert.True(entry != null, kind + " " + text + " is not on the screen:\n" + TextScreen.Text);
        return entry.Rect.ToString();
    }

    private static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    [Fact]
    public void ControlsDrawAtTheirComputedPlaces()
    {
        // Window children are offset from the window's corner: the label at 26,43 sits 10,25
        // beyond 16,18.
        Assert.Equal("16,18 360x360", At("window"));
        Assert.Equal("26,43 200x20", At("label", "Привет!"));
        Assert.Equal("26,68 140x30", At("button", "Нажми"));
        Assert.Equal("590,20 200x20", At("slider"));
        Assert.Equal("10,440 200x150", At("scroll"));
        Assert.Equal("726,526 64x64", At("texture", "Логотип"));
        Assert.Equal("240,575 320x20", At("label", "Место задано сеттером"));
        var kinds = TextScreen.Entries.Select(e => e.Kind).ToList();
        // Entries come in drawing order, so the window, slider and scroll must appear in that
        // sequence.
        Assert.True(kinds.IndexOf("window") < kinds.IndexOf("slider") && kinds.IndexOf("slider") < kinds.IndexOf("scroll"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheButtonChangesTheLabelThroughXGet()
    {
        Player.Click("Нажми");
        Player.Click("Нажми");
        Assert.NotNull(Entry("label", "Нажато: 2"));
    }

    [Fact]
    public void FieldsTakeWhatTheirKindAllows()
    {
        Player.Type(2, "Привет мир");
        Assert.Equal("Привет мир", Find<XGUITextField>().guiContent.text);

        var number = Find<XGUIIntField>();
        Player.Type(3, "42");
        Assert.Equal(42, number.fieldValue);
        // Text that is not an integer clears the display but keeps the last value, 42; a lone
        // minus sign is kept as the start of a negative number.
        Player.Type(3, "12x");
        Assert.Equal(string.Empty, number.guiContent.text);
        Assert.Equal(42, number.fieldValue);
        Player.Type(3, "-");
        Assert.Equal("-", number.guiContent.text);

        var real = Find<XGUIFloatField>();
        Player.Type(4, "3.14159");
        Assert.Equal(3.14159f, real.fieldValue, 5);
        Player.Type(4, "abc");
        // Invalid text brings back the last value, shown to two decimals as "3.14".
        Assert.Equal("3.14", real.guiContent.text);
        Player.Type(4, "-");
        Assert.Equal("-", real.guiContent.text);

        Player.Type(5, "secret");
        Assert.Equal("secret", Find<XGUIPasswordField>().guiContent.text);
        // The password entry shows one asterisk for each of the six letters of "secret".
        Assert.NotNull(Entry("password", "******"));

        Player.Type(6, "очень длинный текст для области");
        // The text area keeps only the first 20 characters, ending with the space after "текст".
        Assert.Equal("очень длинный текст ", Find<XGUITextArea>().guiContent.text);
    }

    [Fact]
    public void TheToggleAndTheSlidersAnswer()
    {
        Player.Click("Включено");
        Assert.True(Find<XGUIToggle>().value);
        Player.Tap(655, 30);
        Assert.Equal(3f, Find<XGUIHorizontalSlider>().sliderValue);
        Player.Tap(780, 135);
        Assert.Equal(0.5f, Find<XGUIVerticalSlider>().sliderValue, 2);
    }

    [Fact]
    public void TheScrollViewAndTheWindowAreDragged()
    {
        Assert.Null(Entry("box", "Пункт 6"));
        // Dragging up by 130 pixels scrolls more than 50 and brings "Пункт 6" into view, and the
        // scroll keeps moving the same way over the next 30 frames.
        Player.Drag(100, 580, 100, 450);
        var dragged = Find<XGUIScrollViewMobile>().scrollPosition.y;
        Assert.True(dragged > 50);
        Assert.NotNull(Entry("box", "Пункт 6"));
        Player.Wait(30);
        Assert.True(Find<XGUIScrollViewMobile>().scrollPosition.y > dragged, "the slide goes on the way of the drag");

        // Dragging the title bar by 100,100 moves the window from 16,18 to about 116,118; its
        // label stays 10 pixels right of the window edge, and the width is unchanged.
        Player.Drag(300, 25, 400, 125);
        var window = Entry("window").Rect.Value;
        Assert.InRange(window.x, 105, 116);
        Assert.InRange(window.y, 108, 118);
        Assert.Equal(window.x + 10, Entry("label", "Привет!").Rect.Value.x);
        Assert.Equal(360, window.width);
    }

    [Fact]
    public void AColourIsPickedFromThePalette()
    {
        Player.Tap(655, 570);
        Assert.Equal(new Color(0, 1, 0), Find<XGUIColorPicker>().selectedColor);
        Player.Tap(700, 540);
        Assert.Equal(Color.white, Find<XGUIColorPicker>().selectedColor);
        // The colour label shows the white pick only after a further run.
        Player.Run();
        Assert.NotNull(Entry("label", "Цвет: 1 1 1"));
    }

    [Fact]
    public void ThePositionSetterPlacesItsContainer()
    {
        var setter = Find<XGUISetterPosition>();
        // Upper-left with offsets 10,10 replaces the place the setter gave at start, 240,575.
        setter.layoutAnchor = Anchor.UpperLeft;
        setter.x = 10;
        setter.y = 10;
        Player.Run();
        Assert.Equal("10,10 320x20", At("label", "Место задано сеттером"));
    }

    [Fact]
    public void TheFadeReachesFullAlpha()
    {
        // The scene is restarted so the fade begins again: partway after 10 frames, then at full
        // alpha and finished after 30 more.
        Player.Start("XGUI");
        Player.Wait(10);
        Assert.InRange(Entry("texture", "Логотип").Alpha, 0.05f, 0.95f);
        Player.Wait(30);
        Assert.Equal(1f, Entry("texture", "Логотип").Alpha);
        Assert.False(Find<XGUIMotionFx>().fxInProgress);
    }
}
