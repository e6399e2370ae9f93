/*
 * Pairs the chosen Button with a non-generic Hashtable of extra data.
 */
using System.Collections;

public struct MessageResult
{
	public Button Button;

	public Hashtable Data;
}
