using UnityEngine;

// A tappable prop of the indoor feed scene: its open and close clips and whether it is open.
public class GameIndoorSceneItemData : MonoBehaviour
{
	public string animOpenName;
	public string animCloseName;

	public bool IsOpening { get; set; }
}
