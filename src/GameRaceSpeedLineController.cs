using UnityEngine;

/// <summary>
/// A speed line effect: while on, its renderers show in the chosen colour and their texture scrolls at the set speed.
/// </summary>
public class GameRaceSpeedLineController : MonoBehaviour
{
	public Color[] useColors = new Color[] { Color.white, Color.yellow };
	public float uvChangeSpeed = 1f;
	public bool startOn;

	private Renderer[] mRenderers;
	private bool mIsUvChanging;

	void Awake()
	{
		mRenderers = GetComponentsInChildren<Renderer>(true);
		StartOrStopUvChange(startOn);
	}

	void Update()
	{
		if (!mIsUvChanging) return;
		foreach (Renderer lineRenderer in mRenderers)
		{
			if (lineRenderer == null) continue;
			Vector2 offset = lineRenderer.material.mainTextureOffset;
			// Scrolls left and wraps at 0, as the UV animations do.
			float offsetX = offset.x - Time.deltaTime * uvChangeSpeed;
			if (offsetX < 0f) offsetX += 1f;
			lineRenderer.material.mainTextureOffset = new Vector2(offsetX, offset.y);
		}
	}

	public void StartOrStopUvChange(bool pStart)
	{
		mIsUvChanging = pStart;
		foreach (Renderer lineRenderer in mRenderers)
		{
			if (lineRenderer != null) lineRenderer.enabled = pStart;
		}
	}

	public void SetUvChangeSpeed(float pSpeed)
	{
		uvChangeSpeed = pSpeed;
	}

	public void SetCurUseColor(int pColorIndex)
	{
		if (useColors == null || pColorIndex < 0 || pColorIndex >= useColors.Length) return;
		foreach (Renderer lineRenderer in mRenderers)
		{
			if (lineRenderer != null) lineRenderer.material.color = useColors[pColorIndex];
		}
	}
}
