/*
 * Scroll view container whose nested serializable settings hold auto-layout options; defaults give
 * one container per line, 3 horizontal and 10 vertical padding.
 */
using System;
using UnityEngine;

public class XGUIScrollView : XGUIContainer
{
	[Serializable]
	public class AutoLayoutSettings
	{
		public bool autoLayouting;

		public bool inPercents;

		public bool m_inPercents;

		public int maxContainersPerLine = 1;

		public float horizontalPadding = 3f;

		public float verticalPadding = 10f;
	}
}
