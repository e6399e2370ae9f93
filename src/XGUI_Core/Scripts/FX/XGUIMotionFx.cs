using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("XGUI/FX/MotionFx")]
public class XGUIMotionFx : MonoBehaviour {
	[System.Serializable]
	public class TargetContainerSettings {
		public string name;
		public List<XGUIContainer> containers;
		public WorkBy workBy;
		public float waitBeforeAction = 0.0f;
		public WorkAs workAs;
		public float curveTimeMultiplier;
		public AnimationCurve curve = AnimationCurve.EaseInOut (0, 0, 1, 1);
		public int customTimeWaveOrder = 0;
		internal float timeWaveFactor;
	}

	public enum WorkAs {
		Appearance, Alpha, Motion, Rotation
	}

	public enum WorkBy {
		ByStart, ByUnityMessage
	}

	public List<TargetContainerSettings> observed;
	public float timeWaveFactor = 0;
	public bool fxInProgress = false;
	private Dictionary<TargetContainerSettings, List<Rect>> AppieranceData = new Dictionary<TargetContainerSettings, List<Rect>>();
	private Dictionary<TargetContainerSettings, List<Color>> AlphaData = new Dictionary<TargetContainerSettings, List<Color>>();

	/// <summary>
	/// Starts only ByUnityMessage entries. The stagger counter advances only while the global
	/// timeWaveFactor is nonzero.
	/// </summary>
	public void PlayFx() {
		int order = 0;
		foreach (var cnts in observed) {
			if (cnts != null && cnts.workBy == WorkBy.ByUnityMessage) {
				if (Mathf.Abs (timeWaveFactor) > 0) {
					// Example: with factor 0.2, the third started entry (order 2) gets 0.4 s. With
					// customTimeWaveOrder 3 it becomes 0.4 - 2*2 = -3.6, which the animation loop
					// treats as no pause.
					cnts.timeWaveFactor = Mathf.Abs (timeWaveFactor) * order;
					if (Mathf.Abs (cnts.customTimeWaveOrder) > 0) {
						cnts.timeWaveFactor -= Mathf.Abs (cnts.customTimeWaveOrder - 1) * order;
					}
					order++;
				}

				StartExecution (cnts);
			}
		}
	}

	/// <summary>
	/// Containers stay hidden until StartExecution activates them. StartFX waits for the end of the
	/// frame before starting ByStart entries.
	/// </summary>
	void OnEnable() {
		foreach (var curSettings in observed) {
			foreach (var container in curSettings.containers) {
				if (container) {
					container.gameObject.SetActive (false);
				}
			}
		}
		StartCoroutine ("StartFX");
	}

	/// <summary>
	/// Restores the rects and colors saved by interrupted animations, then stops their coroutines.
	/// The saved lists match containers by index, including placeholders for null entries.
	/// </summary>
	void OnDisable() {
		fxInProgress = false;
		foreach (var saved in AppieranceData) {
			var cnts = saved.Key;
			if (cnts != null) {
				int count = cnts.containers.Count;
				for (int i = 0; i < count; i++) {
					var c = cnts.containers [i];
					if (c == null) {
						continue;
					}
					c.containerSettings.position.SetRect (saved.Value [i]);
				}
			}
		}
		AppieranceData.Clear ();

		foreach (var saved in AlphaData) {
			var cnts = saved.Key;
			if (cnts != null) {
				int count = cnts.containers.Count;
				for (int i = 0; i < count; i++) {
					var c = cnts.containers [i];
					if (c == null) {
						continue;
					}
					c.guiColor = saved.Value [i];
				}
			}
		}
		AlphaData.Clear ();

		StopAllCoroutines ();
	}

	IEnumerator StartFX() {
		yield return new WaitForEndOfFrame ();

		int count = observed.Count; 
		int order = 0;
		for(int i = 0; i < count; i++ ) {
			var cnts = observed [i];
			if (cnts.curve == null) {
				cnts.curve = AnimationCurve.EaseInOut (0, 0, 1, 1);
			}
			if (cnts != null && cnts.workBy == WorkBy.ByStart) {
				if (Mathf.Abs (timeWaveFactor) > 0) {
					cnts.timeWaveFactor = Mathf.Abs (timeWaveFactor) * order;
					if (Mathf.Abs (cnts.customTimeWaveOrder) > 0) {
						cnts.timeWaveFactor -= Mathf.Abs (cnts.customTimeWaveOrder - 1) * order;
					}
					order++;
				}

				StartExecution (cnts);
			}
		}
	}

	/// <summary>
	/// Activates every container of every entry, not only those of cnts. Motion and Rotation start
	/// no coroutine.
	/// </summary>
	void StartExecution( TargetContainerSettings cnts ) {
		foreach (var curSettings in observed) {
			foreach (var container in curSettings.containers) {
				if (container) {
					container.gameObject.SetActive (true);
				}
			}
		}
		fxInProgress = true;
		switch (cnts.workAs) {
		case WorkAs.Appearance:
			StartCoroutine ("Appierance", cnts);
			break;
		case WorkAs.Alpha:
			StartCoroutine ("Alpha", cnts);
			break;
		case WorkAs.Motion:
			break;
		case WorkAs.Rotation:
			break;
		}
	}

	IEnumerator Appierance(TargetContainerSettings target) {
		if (target == null) {
			yield break;
		}
		if (target.waitBeforeAction > 0) {
			yield return new WaitForSeconds (target.waitBeforeAction);
		}
		// A multiplier of zero is treated as 1. With the last key at 1 and multiplier 2, the run
		// lasts 2 s, and currentTime moves at half speed so the curve ends as time runs out.
		float multiplier = (target.curveTimeMultiplier > 0 || target.curveTimeMultiplier < 0) ? target.curveTimeMultiplier : 1;
		float timeLenght = target.curve.keys [target.curve.length - 1].time * multiplier;
		float endTime = Time.realtimeSinceStartup + timeLenght;
		int count = target.containers.Count;
		List<Rect> targetSettings = new List<Rect> ();
		for (int i = 0; i < count; ++i) {
			var cnt = target.containers [i];
			if (cnt != null) {
				targetSettings.Add (cnt.containerSettings.position.GetRect());
			} else {
				// The placeholder keeps indexes aligned with containers for the restore in
				// OnDisable.
				targetSettings.Add (new Rect ());
			}
		}
		// Add throws if this entry is already animating, so starting it a second time before it
		// ends fails here.
		AppieranceData.Add (target, targetSettings);
		float currentTime = 0;
		while (Time.realtimeSinceStartup < endTime) {
			yield return null;
			currentTime += Time.deltaTime / multiplier;
			for (int i = 0; i < count; ++i) {
				var cnt = target.containers [i];
				if (cnt != null) {
					float delta = target.curve.Evaluate (currentTime);
					cnt.containerSettings.position.width.value = targetSettings[i].width * delta;
					cnt.containerSettings.position.height.value = targetSettings[i].height * delta;
					Rect pos = cnt.containerSettings.position.GetRect ();
					Rect rRect = targetSettings[i];
					rRect.width *= delta;
					rRect.height *= delta;
					// Size is scaled from the saved rect, and the layout anchor then gives the x
					// and y for that scaled size.
					pos = XGUI.Helpers.Extentions.CalculateXGUILayouts (
						pos,
						cnt.containerSettings.layoutAnchor,
						rRect);
					cnt.containerSettings.position.x.value = pos.x;
					cnt.containerSettings.position.y.value = pos.y;
				}
			}
			// The stagger is a single pause after the first frame. endTime moves by the same
			// amount so the visible run keeps its length.
			if (target.timeWaveFactor > 0) {
				yield return new WaitForSeconds (target.timeWaveFactor);
				endTime += target.timeWaveFactor;
				target.timeWaveFactor = 0;
			}
		}

		for (int i = 0; i < count; ++i) {
			var cnt = target.containers [i];
			if (cnt != null) {
				// The saved rects are restored exactly, so the end state does not depend on the
				// last curve sample.
				cnt.containerSettings.position.SetRect (targetSettings[i]);
			}
		}
		if (AppieranceData.ContainsKey(target)) {
			AppieranceData.Remove (target);
		}
		fxInProgress = false;
	}

	IEnumerator Alpha(TargetContainerSettings target) {
		if (target == null) {
			yield break;
		}
		if (target.waitBeforeAction > 0) {
			yield return new WaitForSeconds (target.waitBeforeAction);
		}
		float multiplier = (target.curveTimeMultiplier > 0 || target.curveTimeMultiplier < 0) ? target.curveTimeMultiplier : 1;
		float timeLenght = target.curve.keys [target.curve.length - 1].time * multiplier;
		float endTime = Time.realtimeSinceStartup + timeLenght;
		int count = target.containers.Count;
		List<Color> targetSettings = new List<Color> ();
		for (int i = 0; i < count; ++i) {
			var cnt = target.containers [i];
			if (cnt != null) {
				targetSettings.Add (cnt.guiColor);
			} else {
				targetSettings.Add (new Color ());
			}
		}
		AlphaData.Add (target, targetSettings);
		float currentTime = 0;
		while (Time.realtimeSinceStartup < endTime) {
			yield return null;
			currentTime += Time.deltaTime / multiplier;
			for (int i = 0; i < count; ++i) {
				var cnt = target.containers [i];
				if (cnt != null) {
					float delta = target.curve.Evaluate (currentTime);
					// Fades from transparent toward the saved color, which is reached at delta 1.
					cnt.guiColor = Color.Lerp (new Color(cnt.guiColor.r, cnt.guiColor.g, cnt.guiColor.b, 0), targetSettings[i], delta);
				}
			}
			if (target.timeWaveFactor > 0) {
				yield return new WaitForSeconds (target.timeWaveFactor);
				endTime += target.timeWaveFactor;
				target.timeWaveFactor = 0;
			}
		}

		for (int i = 0; i < count; ++i) {
			var cnt = target.containers [i];
			if (cnt != null) {
				cnt.guiColor = targetSettings[i];
			}
		}
		AlphaData.Remove (target);
		fxInProgress = false;
	}
}
