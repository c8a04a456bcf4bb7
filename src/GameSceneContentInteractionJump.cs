using UnityEngine;

/// <summary>
/// A race jump pad: a runner crossing it takes its pass speed and, unless the pad is limited, jumps to mJumpTopPosY
/// and lands at mJumpFallPosY.
/// </summary>
public class GameSceneContentInteractionJump : GameSceneContentInteraction
{
	public float mPassSpeed = 2.5f;
	public float mJumpTopPosY = 5f;
	public float mJumpFallPosY = 0f;
	public bool mIsLimitUse;

	protected override void OnPlayerEnter(GameRaceSceneManager pRaceController)
	{
		pRaceController.InteractionJumpActive(this);
	}

	protected override void OnAIPlayerEnter(GameAIPlayerController pAIController)
	{
		pAIController.InteractionJumpActive(this);
	}
}
