using UnityEngine;

// Marks a character's ground shadow object; the scenes find it under the character and place, scale, show and hide it themselves.
namespace RenreRia.GlobalCommon
{
	public class TallenorSceneObjectShadow : MonoBehaviour
	{
	}
}
