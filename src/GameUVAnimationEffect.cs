// 动态替换贴图坐标
using System.Collections;
using UnityEngine;

public class GameUVAnimationEffect : MonoBehaviour
{
    public float delayTime;

    // shader属性变化速率
    public float uvChangeSpeed = 1f;

    private bool mShouldChangeUV;

    public float playTime = 1f;

    #region monobehaviour functions

    void Start()
    {
        StartCoroutine(StartChangeUV());
    }

    void Update()
    {
        if (mShouldChangeUV)
        {
            UpdateUvEffect();
        }
    }

    #endregion

    #region Coroutine functions

    /// <summary>
    /// Waits delayTime, scrolls for playTime seconds and then stops; a delay or play time of zero
    /// or less skips that wait, so a playTime of 0 sets the flag on and off within the same frame
    /// and Update never scrolls.
    /// </summary>
    IEnumerator StartChangeUV()
    {
        if (delayTime > 0)
        {
            yield return new WaitForSeconds(delayTime);
        }

        mShouldChangeUV = true;

        if (playTime > 0)
        {
            yield return new WaitForSeconds(playTime);
        }

        mShouldChangeUV = false;
    }

    #endregion

    #region governor

    void UpdateUvEffect()
    {
        Vector2 uvOffset = GetComponent<Renderer>().material.mainTextureOffset;
        // Decreases the x offset by uvChangeSpeed per second, for example by about 0.0167 per
        // frame at speed 1 and 60 fps; once it drops below 0 it wraps to 1, and y is reset to 0
        // every frame.
        float textureOffset = uvOffset.x - Time.deltaTime*uvChangeSpeed;
        if (textureOffset < 0)
        {
            textureOffset = 1;
        }

        uvOffset = new Vector2(textureOffset, 0);

        GetComponent<Renderer>().material.mainTextureOffset = uvOffset;
    }

    #endregion
}
