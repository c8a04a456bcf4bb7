using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Creates, finds and removes the feed scenes' interaction objects (food, gift, toys), one for each category.
/// </summary>
public class GameFoodController
{
	private static GameFoodController mSharedController;

	private Dictionary<GameFeedCategory, GameObject> mInteractionObjects = new Dictionary<GameFeedCategory, GameObject>();
	// Food put out for the pony and not yet eaten (removed).
	private List<GameFeedCategory> mWillEatFoods = new List<GameFeedCategory>();

	public static GameFoodController SharedController
	{
		get
		{
			if (mSharedController == null) mSharedController = new GameFoodController();
			return mSharedController;
		}
	}

	// Loads the category's prefab (GameData.GetInteractionPrefabName) under pParent; an older object of the category is removed first.
	public GameObject GenerateInteractionObject(GameObject pParent, GameFeedCategory pCategory)
	{
		DestroyInteractionObject(pCategory);

		GameData data = GameData.SharedData;
		string prefabName = data.GetInteractionPrefabName(pCategory);
		GameObject prefab = string.IsNullOrEmpty(prefabName) ? null : Resources.Load(prefabName, typeof(GameObject)) as GameObject;
		if (prefab == null)
		{
			Debug.LogWarning("GameFoodController->GenerateInteractionObject: no prefab for " + pCategory);
			return null;
		}

		GameObject obj = (GameObject)Object.Instantiate(prefab);
		obj.name = prefab.name;
		if (pParent != null) obj.transform.parent = pParent.transform;
		mInteractionObjects[pCategory] = obj;
		if (data.CategoryIsFood(pCategory)) mWillEatFoods.Add(pCategory);
		return obj;
	}

	public GameObject GetInteractionObject(GameFeedCategory pCategory)
	{
		GameObject obj;
		if (!mInteractionObjects.TryGetValue(pCategory, out obj) || obj == null) return null;
		return obj;
	}

	public void DestroyInteractionObject(GameFeedCategory pCategory)
	{
		GameObject obj;
		if (mInteractionObjects.TryGetValue(pCategory, out obj))
		{
			if (obj != null) Object.Destroy(obj);
			mInteractionObjects.Remove(pCategory);
		}
		mWillEatFoods.Remove(pCategory);
	}

	public void DestroyAllInteractionObjects()
	{
		foreach (GameObject obj in mInteractionObjects.Values)
		{
			if (obj != null) Object.Destroy(obj);
		}
		mInteractionObjects.Clear();
	}

	public void ClearWillEatFood()
	{
		mWillEatFoods.Clear();
	}
}
