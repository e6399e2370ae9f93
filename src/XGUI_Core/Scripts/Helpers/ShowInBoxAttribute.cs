using System;
using UnityEngine;

namespace XGUI.Helpers {
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
	public sealed class ShowInBoxAttribute : PropertyAttribute {
		public Color backgroundColor = Color.white;
		public int fixedHeight = 0;

		public ShowInBoxAttribute (float r, float g, float b, float a) {
			backgroundColor = new Color (r,g,b,a);
		}

		/// <summary>
		/// Colour components run 0..1; the four-argument form leaves fixedHeight at zero.
		/// </summary>
		public ShowInBoxAttribute (float r, float g, float b, float a, int fixedHeight) {
			backgroundColor = new Color (r,g,b,a);
			this.fixedHeight = fixedHeight;
		}
	}
}
