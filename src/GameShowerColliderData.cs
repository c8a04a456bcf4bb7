using UnityEngine;

/// <summary>
/// What a shower collider stands for (body, hair, leaf), read by the shower tools when they touch it.
/// </summary>
public class GameShowerColliderData : MonoBehaviour
{
	public ShowerColliderType selfShowerColliderType;
}
