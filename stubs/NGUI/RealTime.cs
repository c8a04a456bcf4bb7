// Stand-in for NGUI's RealTime: the player's unscaled clock (Time.unscaledTime / unscaledDeltaTime), which runs while timeScale is 0.
using UnityEngine;

public class RealTime : MonoBehaviour
{
	public static float time { get { return Time.unscaledTime; } }
	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
