using UnityEngine;

/// <summary>
/// The outdoor scene's holder of the fly gift popup (flyGiftPopupManagerPrefab); the scene shows the popup itself.
/// </summary>
public class GameFeedFlyGiftPopupManager : MonoBehaviour
{
}
