// XGUI's example scene, built in code as a scene file would hold it; art is a blank placeholder, but for the
// colour picker's palette, whose four quarters are red, green, blue and white.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Host;
using XGUI.Helpers;
using Anchor = XGUIContainerEnums.LayoutAnchor;

public static class ExampleScene
{
	public static void Add()
	{
		// Registers Build under the scene name XGUI, the name Program passes to Player.Console.
		Engine.AddScene("XGUI", Build);
	}

	private static void Build()
	{
		var root = new GameObject("XGUI").AddComponent<XGUIOnGUI>();

		// The window alone is placed in percents of its owner; the controls inside it are in
		// pixels.
		var window = Add<XGUIWindow>(root.transform, "Окно XGUI", "window", Anchor.UpperLeft, 2, 3, 45, 60, true);
		var label = Add<XGUILabel>(window.transform, "Привет!", "label", Anchor.UpperLeft, 10, 25, 200, 20);
		var button = Add<XGUIButton>(window.transform, "Нажми", "button", Anchor.UpperLeft, 10, 50, 140, 30);
		// Greeting goes on the label's own object. It keeps only the button in a field and writes
		// the text through XGet.label, counting presses, so the first press shows «Нажато: 1».
		label.gameObject.AddComponent<Greeting>().button = button;
		Add<XGUITextField>(window.transform, "", "textfield", Anchor.UpperLeft, 10, 90, 200, 22);
		Add<XGUIIntField>(window.transform, "", "textfield", Anchor.UpperLeft, 10, 115, 100, 22);
		Add<XGUIFloatField>(window.transform, "", "textfield", Anchor.UpperLeft, 120, 115, 100, 22);
		Add<XGUIPasswordField>(window.transform, "", "textfield", Anchor.UpperLeft, 10, 140, 200, 22);
		Add<XGUITextArea>(window.transform, "", "textarea", Anchor.UpperLeft, 10, 165, 200, 50).maxLenght = 20;
		Add<XGUIToggle>(window.transform, "Включено", "toggle", Anchor.UpperLeft, 10, 220, 200, 20);

		Add<XGUIHorizontalSlider>(root.transform, "", "horizontalslider", Anchor.UpperRight, -10, 20, 200, 20).drawAsIntSlider = true;
		Add<XGUIVerticalSlider>(root.transform, "", "verticalslider", Anchor.UpperRight, -10, 60, 20, 150).maxValue = 1;

		var list = Add<XGUIScrollViewMobile>(root.transform, "", "box", Anchor.LowerLeft, 10, -10, 200, 150);
		list.autoLayoutSettings.autoLayouting = true;
		list.hideScrollBars = true;
		// The eight buttons, «Пункт 1» to «Пункт 8», are all given 0,0 and drawInsideScrollView,
		// with autoLayouting already set on the list.
		for (int i = 1; i <= 8; i++)
			Add<XGUIButton>(list.transform, "Пункт " + i, "button", Anchor.UpperLeft, 0, 0, 150, 30).drawInsideScrollView = true;

		var logo = Add<XGUITexture>(root.transform, "", "box", Anchor.LowerRight, -10, -10, 64, 64);
		logo.guiContent.image = new Texture2D(64, 64) { name = "Логотип" };
		var picker = Add<XGUIColorPicker>(root.transform, "", "box", Anchor.LowerRight, -90, -10, 64, 64);
		picker.guiContent.image = Palette();
		// ColorEcho rewrites this label on every Update from the picker's selectedColor. It uses
		// at most two decimals and a dot in any culture, so pure red reads «Цвет: 1 0 0».
		picker.gameObject.AddComponent<ColorEcho>().target =
			Add<XGUILabel>(root.transform, "", "label", Anchor.LowerRight, -10, -80, 150, 20);

		var placed = Add<XGUILabel>(root.transform, "Место задано сеттером", "label", Anchor.UpperLeft, 0, 0, 10, 10);
		// Only width is in percents here, 40 of the owner; y and height stay in pixels.
		var setter = placed.gameObject.AddComponent<XGUISetterPosition>();
		setter.y = -5;
		setter.width = 40;
		setter.widthInPercents = true;
		setter.height = 20;
		setter.layoutAnchor = Anchor.LowerCenter;

		var fx = root.gameObject.AddComponent<XGUIMotionFx>();
		fx.observed.Add(new XGUIMotionFx.TargetContainerSettings
		{
			name = "Появление",
			containers = new List<XGUIContainer> { logo, picker },
			workBy = XGUIMotionFx.WorkBy.ByStart,
			workAs = XGUIMotionFx.WorkAs.Alpha
		});

		// This call comes last, once every container under the root exists.
		root.RescanHierarchy(true);
	}

	// A container on its own object under the parent, placed in pixels or in percents of its owner.
	public static T Add<T>(Transform parent, string text, string style, Anchor anchor, float x, float y, float width, float height,
	                        bool percents = false) where T : XGUIContainer
	{
		// All four coordinates share the one percents flag. So Add<XGUIButton>(…, 10, 50, 140, 30)
		// gives an object named XGUIButton with a 140 by 30 pixel rect at 10,50, returned typed
		// for chaining.
		var go = new GameObject(typeof(T).Name);
		go.transform.SetParent(parent);
		var container = go.AddComponent<T>();
		container.guiContent.text = text;
		container.containerSettings.guiStyleName = style;
		container.containerSettings.layoutAnchor = anchor;
		container.containerSettings.position = new RectLayouted
		{
			x = new floatLayouted { value = x, inPercents = percents },
			y = new floatLayouted { value = y, inPercents = percents },
			width = new floatLayouted { value = width, inPercents = percents },
			height = new floatLayouted { value = height, inPercents = percents }
		};
		return container;
	}

	private static Texture2D Palette()
	{
		var texture = new Texture2D(64, 64) { name = "Палитра" };
		var pixels = new Color[64 * 64];
		for (int i = 0; i < pixels.Length; i++)
		{
			// The pixels run row by row, so i % 64 is the column and i / 64 the row. SetPixels
			// counts rows from the bottom, so top means the upper half. For i = 2570, column 10
			// and row 40 fall in the upper left, which is red.
			bool right = i % 64 >= 32, top = i / 64 >= 32;
			pixels[i] = top ? (right ? Color.white : new Color(1, 0, 0)) : (right ? new Color(0, 0, 1) : new Color(0, 1, 0));
		}
		texture.SetPixels(pixels);
		return texture;
	}
}
