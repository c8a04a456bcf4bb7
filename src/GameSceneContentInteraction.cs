using UnityEngine;

/// <summary>
/// A race track zone (trigger): a runner entering it, the player or a rival, gets its interaction (jump limit, its
/// end, the finish line) through GetInteractionMessage.
/// </summary>
public class GameSceneContentInteraction : MonoBehaviour
{
	public GameInteractionType interactionType;

	void OnTriggerEnter(Collider pCollider)
	{
		if (pCollider.CompareTag("Player"))
		{
			GameRaceSceneManager raceController = GameRaceSceneManager.SharedRaceController;
			if (raceController != null) OnPlayerEnter(raceController);
			return;
		}
		GameAIPlayerController aiController = pCollider.GetComponent<GameAIPlayerController>();
		if (aiController != null) OnAIPlayerEnter(aiController);
	}

	protected virtual void OnPlayerEnter(GameRaceSceneManager pRaceController)
	{
		pRaceController.GetInteractionMessage(interactionType);
	}

	protected virtual void OnAIPlayerEnter(GameAIPlayerController pAIController)
	{
		pAIController.GetInteractionMessage(interactionType);
	}
}
