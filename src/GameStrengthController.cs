using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The pony's power and feeling (0 to 100 each), kept in PlayerPrefs; a change raises onPowerChanged or onFeelingChanged.
/// </summary>
public class GameStrengthController : MonoBehaviour
{
	public const float MaxStrengthValue = 100f;
	private const string PowerValueKey = "GameStrength_PowerValue";
	private const string FeelingValueKey = "GameStrength_FeelingValue";

	private static GameStrengthController mSharedController;

	public List<EventDelegate> onPowerChanged = new List<EventDelegate>();
	public List<EventDelegate> onFeelingChanged = new List<EventDelegate>();

	// Power lost per second while AllowAutoReducePower is on.
	public float autoReducePowerSpeed = 0.1f;

	private float mPowerValue;
	private float mFeelingValue;

	public static GameStrengthController SharedController
	{
		get
		{
			if (mSharedController == null)
			{
				GameObject obj = new GameObject("GameStrengthController");
				DontDestroyOnLoad(obj);
				mSharedController = obj.AddComponent<GameStrengthController>();
			}
			return mSharedController;
		}
	}

	void Awake()
	{
		mPowerValue = Mathf.Clamp(PlayerPrefs.GetFloat(PowerValueKey, 0f), 0f, MaxStrengthValue);
		mFeelingValue = Mathf.Clamp(PlayerPrefs.GetFloat(FeelingValueKey, 0f), 0f, MaxStrengthValue);
		InteractSleepFirstTime = true;
		// Power drains on its own except where a scene turns this off (the feed scenes).
		AllowAutoReducePower = true;
	}

	void Update()
	{
		if (AllowAutoReducePower && mPowerValue > 0f)
		{
			SetPowerValue(mPowerValue - autoReducePowerSpeed * Time.deltaTime);
		}
	}

	#region Values

	public bool AllowAutoReducePower { get; set; }

	// True until the pony has gone to sleep once in this feed visit.
	public bool InteractSleepFirstTime { get; set; }

	public float CurrentPowerValue { get { return mPowerValue; } }
	public float CurrentFeelingValue { get { return mFeelingValue; } }
	public float CurrentPowerPercent { get { return mPowerValue / MaxStrengthValue; } }
	public float CurrentFeelingPercent { get { return mFeelingValue / MaxStrengthValue; } }
	public bool IsCharacterPowerFull { get { return mPowerValue >= MaxStrengthValue; } }
	public bool IsCharacterFeelingFull { get { return mFeelingValue >= MaxStrengthValue; } }

	// Sleep raises power only when the interaction table gives sleep some power and power is not yet full.
	public bool SleepShouldAddPower
	{
		get
		{
			if (IsCharacterPowerFull) return false;
			GameInteractionAddStrengthData sleepData = GameData.SharedData.GetInteractionAddStrengthData(GameFeedCategory.Sleep);
			return sleepData != null && sleepData.addPowerValue > 0;
		}
	}

	public void AddStrengthValue(float pPowerValue, float pFeelingValue)
	{
		if (pPowerValue != 0f) SetPowerValue(mPowerValue + pPowerValue);
		if (pFeelingValue != 0f) SetFeelingValue(mFeelingValue + pFeelingValue);
	}

	// Called when a feed scene is left: ends that visit's state. Power and feeling stay, as the map's race gate (95 power),
	// the indoor entry (no gift above 99) and the race and balloon flight, which spend them, all expect.
	public void ClearPowerAndFeedling()
	{
		InteractSleepFirstTime = true;
	}

	private void SetPowerValue(float pValue)
	{
		pValue = Mathf.Clamp(pValue, 0f, MaxStrengthValue);
		if (pValue == mPowerValue) return;
		mPowerValue = pValue;
		PlayerPrefs.SetFloat(PowerValueKey, mPowerValue);
		EventDelegate.Execute(onPowerChanged);
	}

	private void SetFeelingValue(float pValue)
	{
		pValue = Mathf.Clamp(pValue, 0f, MaxStrengthValue);
		if (pValue == mFeelingValue) return;
		mFeelingValue = pValue;
		PlayerPrefs.SetFloat(FeelingValueKey, mFeelingValue);
		EventDelegate.Execute(onFeelingChanged);
	}

	#endregion

	#region Categories

	// One of the given categories at random; None when there is none.
	public GameFeedCategory GenerateRandomCategory(List<GameFeedCategory> pCategorys)
	{
		if (pCategorys == null || pCategorys.Count == 0) return GameFeedCategory.None;
		return pCategorys[Random.Range(0, pCategorys.Count)];
	}

	// What the pony asks for when idle: indoors food with stock left (or sleep, if not slept yet) until
	// power is full; outdoors a toy with stock left until feeling is full. None when nothing is wanted.
	public GameFeedCategory GetFeedPromptCategory(GameFeedMainCategory pMainCategory)
	{
		GameData data = GameData.SharedData;
		List<GameFeedCategory> candidates = new List<GameFeedCategory>();
		if (pMainCategory == GameFeedMainCategory.Indoor)
		{
			if (IsCharacterPowerFull) return GameFeedCategory.None;
			if (InteractSleepFirstTime) candidates.Add(GameFeedCategory.Sleep);
		}
		else if (IsCharacterFeelingFull)
		{
			return GameFeedCategory.None;
		}

		List<GameFeedCategory> stepCategorys = data.FeedStepOrderCategorys(pMainCategory);
		if (stepCategorys != null)
		{
			foreach (GameFeedCategory category in stepCategorys)
			{
				if (data.FeedHasRemainingCount(category)) candidates.Add(category);
			}
		}
		return GenerateRandomCategory(candidates);
	}

	#endregion
}
