/*
 * Gives each derived behaviour one getter container, created on first access, for its own
 * GameObject.
 */
using UnityEngine;

public class XBehaviour : MonoBehaviour
{
	private XGUIGetterContainer cachedXGet;
	
	public XGUIGetterContainer XGet {
		get {
			return cachedXGet ?? (
				cachedXGet = new XGUIGetterContainer(gameObject)
			);
		}
	}
}
