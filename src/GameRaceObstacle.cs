using UnityEngine;

/// <summary>
/// A thing on the race track (trigger): a coin, a shield, flight or magnet prop, a vine, a tutorial tip. The player
/// touching it, or a coin reaching the magnet's collider, tells the race manager (GetObstacleMessage); a rival
/// touching a vine tells that rival.
/// </summary>
public class GameRaceObstacle : MonoBehaviour
{
	public GameObstacleType obstacleType;

	void OnTriggerEnter(Collider pCollider)
	{
		GameRaceSceneManager raceController = GameRaceSceneManager.SharedRaceController;
		if (pCollider.CompareTag("Player") || (obstacleType == GameObstacleType.Coin && pCollider.CompareTag("MagnetCollider")))
		{
			if (raceController != null) raceController.GetObstacleMessage(obstacleType, gameObject);
			// A coin is taken once.
			if (obstacleType == GameObstacleType.Coin) gameObject.SetActive(false);
			return;
		}
		GameAIPlayerController aiController = pCollider.GetComponent<GameAIPlayerController>();
		if (aiController != null) aiController.GetObstacleMessage(obstacleType);
	}
}
