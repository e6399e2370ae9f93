/*
 * Records, by rendered frame, whether the pointer was over GUI and which container it was over, so
 * other code can ask during that frame or the next.
 */
using UnityEngine;

public static class XGUIGlobal
{
	public static bool MouseOverGUI
	{
		// Stays true for one extra frame: set at frame 100, reads true at frames 100 and 101 and
		// false from 102.
		get{ return (Time.renderedFrameCount <= _lastFrameOverGUI + 1); }
		set{ 
			if(value) 
				_lastFrameOverGUI = Time.renderedFrameCount; 			
		}
	}
	static int _lastFrameOverGUI = 0;
	
	
	public static XGUIContainer MouseOverXGUIContainer
	{
		get{ 
			if( Time.renderedFrameCount <= _lastFrameOverXGUIContainer + 1)
				return _currentContainer;
			else
				_currentContainer = null;
			
			return null;
		}
		set{ 
			if(value != null)
			{
				_lastFrameOverXGUIContainer = Time.renderedFrameCount; 			
				_currentContainer = value;
			}
		}
	}

	static int _lastFrameOverXGUIContainer = 0;
	static XGUIContainer _currentContainer = null;

}
