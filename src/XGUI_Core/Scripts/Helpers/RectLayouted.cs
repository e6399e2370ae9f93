/*
 * Holds a rectangle as four floatLayouted values, each either an absolute number or a percentage,
 * defaulting to a 1% offset and a 10% size. GetRect and SetRect move the raw stored numbers in and
 * out of a Rect with no unit conversion. SetPositionRect turns a pixel rect into the stored form,
 * using percents of the owner's last calculated position, or of the screen when there is no owner.
 */
using UnityEngine;

namespace XGUI.Helpers {
	[System.Serializable]
	public class RectLayouted {
		[HideInInspector]
		public	XGUISetter		setter;
		public	floatLayouted	x = new floatLayouted {value = 1, inPercents = true},
								y = new floatLayouted {value = 1, inPercents = true},
								width = new floatLayouted {value = 10, inPercents = true},
								height = new floatLayouted {value = 10, inPercents = true};


		/// <summary>
		/// Builds a new floatLayouted for each axis from the source; setter is not copied.
		/// </summary>
		public RectLayouted (RectLayouted position) {
			x = new floatLayouted (position.x);
			y = new floatLayouted (position.y);
			width = new floatLayouted (position.width);
			height = new floatLayouted (position.height);
		}

		public RectLayouted() {}

		/// <summary>
		/// Percentage axes come out as percent numbers, not pixels.
		/// </summary>
		public Rect GetRect () {
			return new Rect (x.value, y.value, width.value, height.value);
		}

		/// <summary>
		/// True if any one of the four axes is percentage-based.
		/// </summary>
		public bool isUsePercents() {
			return x.inPercents || y.inPercents || width.inPercents || height.inPercents;
		}

		internal void SetRect(Rect pos) {
			x.value = pos.xMin;
			y.value = pos.yMin;
			width.value = pos.width;
			height.value = pos.height;
		}

		public void SetPositionRect (XGUIContainer owner, Rect rect) {
			// Only the owner's width and height are used as the divisors below; its offset is
			// ignored.
			Rect ownerRect = owner != null ? owner.containerSettings.GetLastCalculatedPosition () : new Rect(0, 0, 
				Screen.width, 
				Screen.height);
			if (x.inPercents) {
				// Example: an owner 400 wide and rect.xMin 100 give x.value 25.
				x.value = rect.xMin / ownerRect.width * 100;
			} else {
				x.value = rect.xMin;
			}

			if (y.inPercents) {
				y.value = rect.yMin / ownerRect.height * 100;
			} else {
				y.value = rect.yMin;
			}

			if (width.inPercents) {
				width.value = rect.width / ownerRect.width * 100;
			} else {
				width.value = rect.width;
			}

			if (height.inPercents) {
				height.value = rect.height / ownerRect.height * 100;
			} else {
				height.value = rect.height;
			}
		}
	}
}
