/*
 * Holds plain records for scenes and scene transitions, plus a user-data object that keeps player
 * values in memory and mirrors them in PlayerPrefs. GameGlobelUserData expects InitUserData to run
 * first. It loads each saved key, or seeds a default and writes that default back. After that,
 * SetUserData changes a field and its saved key together. GetUserDataValue copies one chosen value
 * into mGoodsNum for the caller to read.
 */
using UnityEngine;

#region Scenes

internal class GameSceneData
{
	public GameSceneId sceneId;			// 关卡场景ID

	public string managerNameInResources;	// 场景管理类资源名称

	public bool isAdditive;				// 是否是叠加场景

	/// <summary>
	/// isAdditive defaults to false, so a scene is non-additive unless the caller says otherwise.
	/// </summary>
	public GameSceneData(GameSceneId pSceneId,string pManagerName,bool pIsAdditive = false)
	{
		sceneId = pSceneId;
		managerNameInResources = pManagerName;
		isAdditive = pIsAdditive;
	}
}

#endregion

#region Scene transition

internal class GameTransitionData
{
	public string nameInResources;			// 转场资料名称

	public string inAnimationName;			// 进入动画

	public string idleAnimationName;		// 稳定动画

	public string outAnimationName;			// 结束动画

	public GameTransitionData(string pName,string pInAnim,string pIdleAnim,string pOutAnim)
	{
		nameInResources = pName;
		inAnimationName = pInAnim;
		idleAnimationName = pIdleAnim;
		outAnimationName = pOutAnim;
	}
}

#endregion

#region User data

public class GameGlobelUserData
{
	public float mStatusValue
	{
		get;
		set;
	}

	public int mGoldValue
	{
		get;
		set;
	}

	public int mCarrotNumValue
	{
		get;
		set;
	}

	public int mStrawberryNumValue
	{
		get;
		set;
	}

	public int mIceCreamNumValue
	{
		get;
		set;
	}

	public int mGoodsNum
	{
		get;
		set;
	}

	public float StatusReduceValue
	{
		get;
		set;
	}

	public bool StopStatusReduce
	{
		get;
		set;
	}

	public float StatusReduceDuration
	{
		get;
		set;
	}

	public string FlySceneModelName
	{
		get;
		set;
	}

	public GameGlobelUserData()
	{

	}

	/// <summary>
	/// A pValue of 0 (the default) leaves mStatusValue unchanged and only saves its current value.
	/// Any other value replaces the field and is saved, so this argument cannot set the status to
	/// 0.
	/// </summary>
	public void SetStatusValue(float pValue = 0)
	{
		if (pValue == 0)
		{
			PlayerPrefs.SetFloat("mStatusValue", mStatusValue);
		}
		else
		{
			mStatusValue = pValue;
			PlayerPrefs.SetFloat("mStatusValue", pValue);
		}
	}

	public void InitUserData()
	{
		if (PlayerPrefs.HasKey("mStatusValue"))
		{
			mStatusValue = PlayerPrefs.GetFloat("mStatusValue");
		}
		else
		{
			// A first run seeds 10 and then calls SetStatusValue() with no argument, which writes
			// that 10 to PlayerPrefs.
			mStatusValue = 10;
			SetStatusValue();
		}
		if (PlayerPrefs.HasKey("mGoldValue"))
		{
			mGoldValue = PlayerPrefs.GetInt("mGoldValue");
		}
		else
		{
			mGoldValue = 100;
			// The saved keys are "mGoldValue", "mCarrotValue", "mStrawberryValue" and
			// "mIceCreamValue". They must match the cases in SetUserData and GetUserDataValue, and
			// they differ from the property names (for example mCarrotNumValue).
			SetUserData("mGoldValue", 100);
		}
		if (PlayerPrefs.HasKey("mCarrotValue"))
		{
			mCarrotNumValue = PlayerPrefs.GetInt("mCarrotValue");
		}
		else
		{
			mCarrotNumValue = 3;
			SetUserData("mCarrotValue", 3);
		}
		if (PlayerPrefs.HasKey("mStrawberryValue"))
		{
			mStrawberryNumValue = PlayerPrefs.GetInt("mStrawberryValue");
		}
		else
		{
			mStrawberryNumValue = 1;
			SetUserData("mStrawberryValue", 1);
		}
		if (PlayerPrefs.HasKey("mIceCreamValue"))
		{
			mIceCreamNumValue = PlayerPrefs.GetInt("mIceCreamValue");
		}
		else
		{
			mIceCreamNumValue = 1;
			SetUserData("mIceCreamValue", 1);
		}
		// These reduction settings are never saved, so each InitUserData call resets them to 0.4,
		// true and 1.
		StatusReduceValue = 0.4f;
		StopStatusReduce = true;
		StatusReduceDuration = 1;
	}

	/// <summary>
	/// An unrecognised name matches no case, so neither the field nor PlayerPrefs changes.
	/// </summary>
	public void SetUserData(string pNeedSetValueName, int pValue)
	{
		switch (pNeedSetValueName)
		{
			case "mGoldValue":
				mGoldValue = pValue;
				PlayerPrefs.SetInt("mGoldValue", pValue);
				break;
			case "mCarrotValue":
				mCarrotNumValue = pValue;
				PlayerPrefs.SetInt("mCarrotValue", pValue);
				break;
			case "mStrawberryValue":
				mStrawberryNumValue = pValue;
				PlayerPrefs.SetInt("mStrawberryValue", pValue);
				break;
			case "mIceCreamValue":
				mIceCreamNumValue = pValue;
				PlayerPrefs.SetInt("mIceCreamValue", pValue);
				break;
		}
	}

	/// <summary>
	/// The result goes into mGoodsNum rather than a return value. For example, after a first-run
	/// init, "mCarrotValue" sets mGoodsNum to 3. An unknown name sets it to 0.
	/// </summary>
	public void GetUserDataValue(string pNeedGetValueName)
	{
		switch (pNeedGetValueName)
		{
			case "mGoldValue":
				mGoodsNum = mGoldValue;
				return;
			case "mCarrotValue":
				mGoodsNum = mCarrotNumValue;
				return;
			case "mStrawberryValue":
				mGoodsNum = mStrawberryNumValue;
				return;
			case "mIceCreamValue":
				mGoodsNum = mIceCreamNumValue;
				return;
			default:
				mGoodsNum = 0;
				return;
		}
	}
}

#endregion
