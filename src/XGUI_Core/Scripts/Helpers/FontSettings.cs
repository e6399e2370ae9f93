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

	internal void ResetFontSettings (GUIStyle gUIStyle) {
		if (changeSettings) {
			gUIStyle.font = _originalFont;
			gUIStyle.fontStyle = _originalFontStyle;
			gUIStyle.fontSize = _originalFontSize;
			gUIStyle.alignment = _originalAlignment;
			gUIStyle.wordWrap = _originalWordWrap;
			gUIStyle.richText = _originalRichText;
		}
	}

	internal GUIStyle SetFontSettings (GUIStyle gUIStyle, XGUIContainer container) {
		if (setter != null) {
			setter.UpdateSettings ();
		}
		Init (gUIStyle, container);
		if (changeSettings) {
			if (fontSizeInPercents != 0) {
				gUIStyle.fontSize = (int)(container.containerSettings.GetLastCalculatedPosition ().height * 0.01f * fontSizeInPercents);
			}
			gUIStyle.font = font;
			gUIStyle.fontStyle = fontStyle;
			gUIStyle.alignment = alignment;
			gUIStyle.wordWrap = wordWrap;
			gUIStyle.richText = richText;
		}
		return gUIStyle;
	}
}
