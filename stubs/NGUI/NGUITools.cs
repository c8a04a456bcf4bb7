// Stand-in for NGUI's NGUITools: AddChild, SetActive, PlaySound, GetRoot, IsChild, FindInParents, FindCameraForLayer.
using UnityEngine;

public static class NGUITools
{
	public static float soundVolume = 1f;
	static AudioSource sSource;

	// Plays a clip on NGUI's own sound object (the source keeps the clip, volume and pitch of the last sound); null when not played.
	public static AudioSource PlaySound(AudioClip clip) { return PlaySound(clip, 1f, 1f); }
	public static AudioSource PlaySound(AudioClip clip, float volume) { return PlaySound(clip, volume, 1f); }
	public static AudioSource PlaySound(AudioClip clip, float volume, float pitch)
	{
		volume *= soundVolume;
		if (clip == null || volume <= 0.01f) return null;
		if (sSource == null)
		{
			var go = new GameObject("NGUITools.PlaySound");
			Object.DontDestroyOnLoad(go);
			sSource = go.AddComponent<AudioSource>();
			sSource.playOnAwake = false;
		}
		sSource.clip = clip;
		sSource.volume = volume;
		sSource.pitch = pitch;
		sSource.Play();
		return sSource;
	}

	public static GameObject AddChild(GameObject parent) { return AddChild(parent, (GameObject)null); }

	// An instance of the prefab (a new empty object without one) under parent, at its origin, in its layer; keeps the prefab's name.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go;
		if (prefab == null) go = new GameObject("GameObject");
		else
		{
			go = parent != null ? Object.Instantiate(prefab, parent.transform) : Object.Instantiate(prefab);
			go.name = prefab.name;
		}
		if (parent != null)
		{
			var t = go.transform;
			if (t.parent != parent.transform) t.SetParent(parent.transform, false);
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	public static T AddChild<T>(GameObject parent) where T : Component
	{
		var go = AddChild(parent);
		go.name = typeof(T).Name;
		return go.AddComponent<T>();
	}

	public static void SetActive(GameObject go, bool state) { if (go != null) go.SetActive(state); }
	public static void SetActive(GameObject go, bool state, bool compatibilityMode) { SetActive(go, state); }
	public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }
	public static bool GetActive(Behaviour mb) { return mb != null && mb.enabled && mb.gameObject.activeInHierarchy; }
	public static void SetActiveSelf(GameObject go, bool state) { SetActive(go, state); }

	public static GameObject GetRoot(GameObject go)
	{
		if (go == null) return null;
		return go.transform.root.gameObject;
	}

	// True when child is parent itself or somewhere below it.
	public static bool IsChild(Transform parent, Transform child)
	{
		if (parent == null || child == null) return false;
		for (var t = child; t != null; t = t.parent) if (t == parent) return true;
		return false;
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (var t = go.transform; t != null; t = t.parent)
		{
			var c = t.GetComponent<T>();
			if (c != null) return c;
		}
		return null;
	}
	public static T FindInParents<T>(Transform trans) where T : Component { return trans != null ? FindInParents<T>(trans.gameObject) : null; }

	// A camera that draws the layer: one with a UICamera first, else any.
	public static Camera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		Camera any = null;
		foreach (var cam in Camera.allCameras)
		{
			if ((cam.cullingMask & mask) == 0) continue;
			if (cam.GetComponent<UICamera>() != null) return cam;
			if (any == null) any = cam;
		}
		return any;
	}

	public static void Destroy(Object obj)
	{
		if (obj == null) return;
		var go = obj as GameObject;
		if (go != null) go.transform.parent = null;
		Object.Destroy(obj);
	}

	public static void MarkParentAsChanged(GameObject go)
	{
		if (go == null) return;
		foreach (var w in go.GetComponentsInChildren<UIWidget>()) w.MarkAsChanged();
	}
}
