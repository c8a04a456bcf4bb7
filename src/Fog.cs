using UnityEngine;

public class Fog : MonoBehaviour {
	public Color fogColor;
	// Use this for initialization
	void Start () {
		// RenderSettings apply to the whole scene. This runs once, so later edits to fogColor have
		// no effect.
		RenderSettings.fogColor = fogColor; // 把fogColor赋值给fog
	}
}
