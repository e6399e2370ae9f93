using System;
using UnityEngine;

[Serializable]
public class FontSettings {
	public XGUISetter	setter;
	public bool			changeSettings;
	public Font			font;
	public FontStyle	fontStyle;
	public TextAnchor	alignment;
	public bool			wordWrap;
	public bool			richText;
	[Range(0, 100)]
	public int			fontSizeInPercents;

	int			_originalFontSize;
	Font		_originalFont;
	FontStyle	_originalFontStyle;
	TextAnchor	_originalAlignment;
	bool		_originalWordWrap;
	bool		_originalRichText;
	GUIStyle	_style;
	FontSettings fontSettings;
	/// <summary>
	/// The setter and the captured originals are not copied, so the copy captures its own originals
	/// on first use.
	/// </summary>
	public FontSettings(FontSettings copyFrom) {
		changeSettings = copyFrom.changeSettings;
		font = copyFrom.font;
		fontStyle = copyFrom.fontStyle;
		alignment = copyFrom.alignment;
		wordWrap = copyFrom.wordWrap;
		richText = copyFrom.richText;
		fontSizeInPercents = copyFrom.fontSizeInPercents;
	}
	public FontSettings() {}

	/// <summary>
	/// Originals are captured only when a different style object arrives, so ResetFontSettings
	/// restores what that style held when first seen here.
	/// </summary>
	void Init (GUIStyle style, XGUIContainer container) {
		if (_style != style && style != null) {
			_style = style;
			_originalFont = style.font;
			_originalFontStyle = style.fontStyle;
			_originalFontSize = style.fontSize;
			_originalAlignment = style.alignment;
			_originalWordWrap = style.wordWrap;
			_originalRichText = style.richText;
		}
	}

	internal void ResetFontSettings (GUIStyle style) {
		if (changeSettings) {
			style.font = _originalFont;
			style.fontStyle = _originalFontStyle;
			style.fontSize = _originalFontSize;
			style.alignment = _originalAlignment;
			style.wordWrap = _originalWordWrap;
			style.richText = _originalRichText;
		}
	}

	internal GUIStyle SetFontSettings (GUIStyle style, XGUIContainer container) {
		if (setter != null) {
			setter.UpdateSettings ();
		}
		Init (style, container);
		if (changeSettings) {
			if (fontSizeInPercents != 0) {
				// Size follows the container's last calculated height, so height 40 at 25 percent
				// gives 10, truncated to int. A value of 0 leaves the style's size.
				style.fontSize = (int)(container.containerSettings.GetLastCalculatedPosition ().height * 0.01f * fontSizeInPercents);
			}
			style.font = font;
			style.fontStyle = fontStyle;
			style.alignment = alignment;
			style.wordWrap = wordWrap;
			style.richText = richText;
		}
		return style;
	}
}
