/*
 * Unity component whose Start and Update hooks are empty, so each call does nothing.
 */
using UnityEngine;

public class XGUIWatcher : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
