// Stand-in for NGUI's UIRect: the common base of widgets and panels, an alpha and cached transform; draws nothing.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
	public virtual float finalAlpha { get { return alpha; } }
	public Transform cachedTransform { get { return transform; } }
	public GameObject cachedGameObject { get { return gameObject; } }
}
