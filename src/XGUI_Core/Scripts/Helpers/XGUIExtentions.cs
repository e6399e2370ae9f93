using UnityEngine;
using System;
using System.Reflection;
using System.Collections.Generic;

namespace XGUI.Helpers {
	public static class Extentions {
		/// <summary>
		/// Keeps only the position; width and height are dropped.
		/// </summary>
		public static Vector2 GetVector2 (this Rect r) {
			return new Vector2 (r.x, r.y);
		}

		/// <summary>
		/// Transform.position returns a copy, so the vector is edited and then assigned back.
		/// </summary>
		public static void SetX (this Transform transform, float x) {
			Vector3 tr = transform.position;
			tr.x = x; 
			transform.position = tr;
		}

		public static void SetY(this Transform transform, float y) {
			Vector3 tr = transform.position;
			tr.y = y;
			transform.position = tr;
		}

		public static void SetZ(this Transform transform, float z) {
			Vector3 tr = transform.position;
			tr.z = z;
			transform.position = tr;
		}

		/// <summary>
		/// Depth-first search of public fields for an exact name and type match. Returns
		/// {FieldInfo, value}, or null when nothing matches or targetObject is null.
		/// </summary>
		public static object[] FindField (Type fieldType, string fieldName, object targetObject, List<Type> alreadySearched = null) {
			if (targetObject == null) {
				return null;
			}
			if (alreadySearched == null) {
				alreadySearched = new List<Type> ();
			}
			foreach (var field in targetObject.GetType().GetFields()) {
				if (field.Name == fieldName && field.FieldType == fieldType) {
					return new object[]{field, field.GetValue(targetObject)};
				}
				object obj = field.GetValue (targetObject);
				// Only reference-type fields are descended into. Each field type is searched once
				// per call, even on a different object, which also stops reference cycles.
				if (field.FieldType.IsClass && alreadySearched.Contains(field.FieldType) == false) {
					alreadySearched.Add (field.FieldType);
					object[] res = FindField (fieldType, fieldName, obj, alreadySearched);
					if (res != null) {
						return res;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Touching edges count as intersecting, because the comparisons are strict. Example:
		/// (0,0,10,10) and (10,0,5,5) give true.
		/// </summary>
		public static bool Intersect (this Rect rect, Rect otherRect) {
			if (rect.yMax < otherRect.yMin)
				return false;
			if (rect.yMin > otherRect.yMax)
				return false;
			if (rect.xMax < otherRect.xMin)
				return false;
			if (rect.xMin > otherRect.xMax)
				return false;
			return true;
		}

		/// <summary>
		/// pos.x and pos.y act as offsets from the anchor, and only the owner's size is used.
		/// Example: owner width 100, pos width 20, x 5, UpperCenter gives x = 50 - 10 + 5 = 45.
		/// Unlisted values return pos unchanged.
		/// </summary>
		public static Rect CalculateXGUILayouts (this Rect pos, XGUIContainerEnums.LayoutAnchor layoutAnchor, Rect ownerRect) {
			switch (layoutAnchor) {
			case XGUIContainerEnums.LayoutAnchor.UpperLeft:
				break;	
			// Behaves the same as UpperLeft.
			case XGUIContainerEnums.LayoutAnchor.none:
				break;
			case XGUIContainerEnums.LayoutAnchor.UpperCenter:
				pos.x = ownerRect.width * 0.5f - pos.width * 0.5f + pos.x;
				break;		
			case XGUIContainerEnums.LayoutAnchor.UpperRight:
				pos.x = ownerRect.width - pos.width + pos.x;
				break;
			case XGUIContainerEnums.LayoutAnchor.MiddleLeft:
				pos.y = ownerRect.height * 0.5f - pos.height * 0.5f + pos.y;
				break;
			case XGUIContainerEnums.LayoutAnchor.MiddleCenter:
				pos.x = ownerRect.width * 0.5f - pos.width * 0.5f + pos.x;
				pos.y = ownerRect.height * 0.5f - pos.height * 0.5f + pos.y;
				break;
			case XGUIContainerEnums.LayoutAnchor.MiddleRight:
				pos.x = ownerRect.width - pos.width + pos.x;
				pos.y = ownerRect.height * 0.5f - pos.height * 0.5f + pos.y;
				break;
			case XGUIContainerEnums.LayoutAnchor.LowerLeft:
				pos.y = ownerRect.height - pos.height + pos.y;
				break;
			case XGUIContainerEnums.LayoutAnchor.LowerCenter:
				pos.x = ownerRect.width * 0.5f - pos.width * 0.5f + pos.x;
				pos.y = ownerRect.height - pos.height + pos.y;
				break;
			case XGUIContainerEnums.LayoutAnchor.LowerRight:
				pos.y = ownerRect.height - pos.height + pos.y;
				pos.x = ownerRect.width - pos.width + pos.x;
				break;
			}
			return pos;
		}
	}
}
