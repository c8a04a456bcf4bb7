using UnityEngine;

/// <summary>
/// The screenshot taker the hospital and race scenes hold a place for; they never take one.
/// </summary>
public class GameScreenshotCapture : MonoBehaviour
{
}
