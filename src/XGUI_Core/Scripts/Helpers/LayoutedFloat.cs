using UnityEngine;
using XGUI.Helpers;

namespace XGUI.Helpers {
	[System.Serializable]
	public class floatLayouted {
		public float value;
		public bool inPercents;

		/// <summary>
		/// Copies both fields from copyFrom, which must not be null.
		/// </summary>
		public floatLayouted (floatLayouted copyFrom) {
			value = copyFrom.value;
			inPercents = copyFrom.inPercents;
		}

		public floatLayouted() {}
	}
}
