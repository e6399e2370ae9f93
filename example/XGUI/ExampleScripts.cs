// The example's own scripts, as a Unity project would hold them beside the library.
using UnityEngine;

// On the label: the button's press changes the label's text.
public class Greeting : XBehaviour
{
	public XGUIButton button;
	private int presses;

	private void Start()
	{
		button.onButtonPressed += () => XGet.label.guiContent.text = "Нажато: " + ++presses;
	}
}

// On the colour picker: shows the picked colour in a label.
public class ColorEcho : XBehaviour
{
	public XGUILabel target;

	private void Update()
	{
		var c = XGet.colorPicker.selectedColor;
		target.guiContent.text = string.Format(System.Globalization.CultureInfo.InvariantCulture, "Цвет: {0:0.##} {1:0.##} {2:0.##}", c.r, c.g, c.b);
	}
}
