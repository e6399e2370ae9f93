/*
 * Links an item id to a Unity texture image and a description string.
 */
using UnityEngine;

public struct ItemDescription
{
	public int Id;

	public Texture2D Image;

	public string Description;
}
