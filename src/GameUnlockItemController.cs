/*
 * Plays a rewarded video ad and, when the ad reports success, shows a one-off unlock particle
 * effect on this object. ShowRewardAdsUnlockItem runs as a coroutine and hands a callback to the
 * shared ad controller. That callback starts the effect coroutine and then passes the result on to
 * the caller's optional action. The effect routine removes a particle system already under this
 * object, spawns the prefab as a child, plays it (with sound when music is on), and destroys it
 * two seconds later.
 */
using System.Collections;
using UnityEngine;

using ZenmeNiaAdsSdkForUnity;

public class GameUnlockItemController : MonoBehaviour
{
    /// <summary>
    /// 可购买时显示特效的prefab.
    /// </summary>
    public GameObject unlockEffectObjectPrefab;

    #region MonoBehaviour functions

    void Start()
	{
	
	}

	void Update()
	{
	
	}

    #endregion

    #region public functions
    /// <summary>
    /// 播放广告显示是否解锁.
    /// </summary>
    /// <returns>The ads unlock dress.</returns>
    /// <param name="pAction">观看广告之后回调，主要用于在观看广告之后直接购买成功</param>
    public IEnumerator ShowRewardAdsUnlockItem(System.Action<bool> pAction = null)
    {
        // The caller's action runs for both outcomes, after the effect coroutine has started, so a
        // failed ad still reports false.
        yield return StartCoroutine(TallenorAdRewardController.SharedController.PlayRewardVideo((bool pResult) => 
        {
            if (pResult)
            {
                StartCoroutine(ShowUnlockEffect());
            }

            if (pAction != null)
            {
                pAction(pResult);
            }
        }));
    }
    #endregion

    #region private functions
    /// <summary>
    /// 显示解锁特效.
    /// </summary>
    /// <returns>The unlock effect.</returns>
    private IEnumerator ShowUnlockEffect()
    {
        if (unlockEffectObjectPrefab == null)
        {
            Debug.LogWarning("GameUnlockStyleItemController->DressShowUnlockEffect: dress unlock effect prefab is null, will not show any effect.");
            yield break;
        }

        // Removes an earlier effect first so repeated unlocks do not stack; only the first
        // particle system found under this object is removed.
        ParticleSystem oldEffects = gameObject.GetComponentInChildren<ParticleSystem>();
        if (oldEffects != null)
        {
            oldEffects.Stop();
            if (oldEffects.GetComponent<AudioSource>() != null)
            {
                oldEffects.GetComponent<AudioSource>().Stop();
            }
            Destroy(oldEffects.gameObject);
        }
        GameObject effectObj = Instantiate(unlockEffectObjectPrefab) as GameObject;
        if (effectObj != null)
        {
            // Parenting the effect and resetting its local transform puts it at this object's
            // origin with unit scale and no rotation.
            effectObj.transform.parent = this.transform;
            effectObj.transform.localPosition = Vector3.zero;
            effectObj.transform.localRotation = Quaternion.identity;
            effectObj.transform.localScale = Vector3.one;
        }

        // The new effect's own particle system, on its root or in its children.
        ParticleSystem unlockEffect = effectObj.GetComponentInChildren<ParticleSystem>();
        if (unlockEffect == null)
        {
            Debug.LogWarning("GameUnlockStyleItemController->DressShowUnlockEffect: unlock effect object not be set, will not show any effect.");
            yield break;
        }

        // Sound plays only when the game's music setting is on; the particles play either way.
        if (GameMainController.SharedController.MusicIsOn && unlockEffect.GetComponent<AudioSource>() != null)
        {
            unlockEffect.GetComponent<AudioSource>().Play();
        }

        // 播放特效
        unlockEffect.Play();

        // 等待特效结束后删除,大概结束时间为2s
        yield return new WaitForSeconds(2f);

        unlockEffect.Stop();
        if (unlockEffect.GetComponent<AudioSource>() != null)
        {
            unlockEffect.GetComponent<AudioSource>().Stop();
        }
        // Destroys the object that holds the particle system, which may be a child of the spawned
        // prefab rather than its root.
        Destroy(unlockEffect.gameObject);
    }

    #endregion
}
