using UnityEngine;

/// <summary>
/// The indoor scene's sleep tips (the hints pointing at the bed): shown while the pony asks for sleep (AllowShowTips)
/// and is not sleeping.
/// </summary>
public class GameSleepTipsController : MonoBehaviour
{
	private bool mAllowShowTips;
	private bool mIsSleeping;

	void Start()
	{
		UpdateTips();
	}

	public bool AllowShowTips
	{
		get { return mAllowShowTips; }
		set
		{
			mAllowShowTips = value;
			UpdateTips();
		}
	}

	public void OnSleepStart()
	{
		mIsSleeping = true;
		UpdateTips();
	}

	public void OnSleepEnd()
	{
		mIsSleeping = false;
		UpdateTips();
	}

	// The tips are this object's children, so the component itself stays active.
	private void UpdateTips()
	{
		bool show = mAllowShowTips && !mIsSleeping;
		foreach (Transform child in transform)
		{
			child.gameObject.SetActive(show);
		}
	}
}
