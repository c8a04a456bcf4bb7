/*
 * Plays a scripted two-character intro over a mask, then hides the mask. Start gets the
 * AudioSource and launches the showPrincessAcademy coroutine. The coroutine slides the princess in
 * and pops up her speech bubble. It then waits up to three seconds or until the mask is pressed,
 * does the same for the pony, and slides both characters out. UserPress is hooked to the mask's
 * press event and only sets the flag that the waits poll. ProcessBackEvent hides the mask and
 * clears the showing flag at once.
 */
using UnityEngine;
using System.Collections;
using TallenorPlay;

/**
 *  自定義插入MapScene的Mask
 */
public class GameMapPrincessAcademy : MonoBehaviour
{
	public GameObject mPrincessAcademyMask;
    public GameObject mPrincessObj;
    public GameObject mPrincessTalkObj;
    public GameObject mPonyObj;
    public GameObject mPonyTalkObj;
    public AudioClip mPrincessAudio;
	public AudioClip mPonyAudio;
    
    private AudioSource mAudioSource;
    private bool mUserPress;
    /// <summary>
    /// Starts true, so PrincessAcademyShowing reads true even before Start has launched the
    /// coroutine.
    /// </summary>
    private bool mPrincessAcademyShowing = true;

	void Start()
    {
        mAudioSource = GetComponent<AudioSource>();
        StartCoroutine(showPrincessAcademy());
	}

    void Update()
    {
    }

    public bool PrincessAcademyShowing
    {
        get { return mPrincessAcademyShowing; }
    }

	public void ProcessBackEvent()
	{
        mPrincessAcademyMask.SetActive(false);
        mPrincessAcademyShowing = false;
	}

    private IEnumerator showPrincessAcademy()
    {
        mPrincessAcademyShowing = true;
        mPrincessAcademyMask.SetActive(true);
        // Each press on the mask sets mUserPress, which lets the two timed waits below end before
        // their three seconds are up.
        UIEventListener.Get(mPrincessAcademyMask).onPress += UserPress;

        mPrincessObj.transform.localPosition = new Vector3(240f, 160, 0);
        mPonyObj.transform.localPosition = new Vector3(-300f, 120f, 0);

        // The bubbles start at zero scale, so the ScaleTo tweens below grow them from nothing to
        // full size.
        mPrincessTalkObj.transform.localScale = Vector3.zero;
        mPonyTalkObj.transform.localScale = Vector3.zero;

        iTween.MoveTo(mPrincessObj, iTween.Hash("position", new Vector3(-240f, 160f, 0), "islocal", true, "time", 0.5f, "easetype", iTween.EaseType.easeOutCubic));
        yield return new WaitForSeconds(0.5f);

        if (GameMainController.SharedController.MusicIsOn)
        {
            mAudioSource.clip = mPrincessAudio;
            mAudioSource.Play();
        }
        // MoveFrom animates from the given local position back to the bubble's current one, so the
        // bubble slides in while it scales up.
        iTween.MoveFrom(mPrincessTalkObj, iTween.Hash("position", new Vector3(76f, 100, 0), "islocal", true, "time", 0.5f, "easetype", iTween.EaseType.easeOutCubic));
        iTween.ScaleTo(mPrincessTalkObj, iTween.Hash("scale", Vector3.one, "time", 0.5f, "easetype", iTween.EaseType.easeOutCubic));

        yield return new WaitForSeconds(0.5f);
        // The flag is cleared just before waiting, so a press made during the slide-in does not
        // skip this wait; the loop ends on a press or after 3 seconds of Time.time, checked once
        // per frame.
        mUserPress = false;
        float tStartTime = Time.time;
        while (!mUserPress && (Time.time - tStartTime) < 3)
        {
            yield return new WaitForEndOfFrame();
        }

        iTween.MoveTo(mPonyObj, iTween.Hash("position", new Vector3(200f, 120f, 0), "islocal", true, "time", 0.5f, "easetype", iTween.EaseType.easeOutCubic));
        yield return new WaitForSeconds(0.5f);

        // Stopping first cuts off the princess clip even when music is off and no pony clip is
        // played.
        mAudioSource.Stop();
        if (GameMainController.SharedController.MusicIsOn)
        {
            mAudioSource.clip = mPonyAudio;
            mAudioSource.Play();
        }
        iTween.MoveFrom(mPonyTalkObj, iTween.Hash("position", new Vector3(30f, 62, 0), "islocal", true, "time", 0.5f, "easetype", iTween.EaseType.easeOutCubic));
        iTween.ScaleTo(mPonyTalkObj, iTween.Hash("scale", Vector3.one, "time", 0.5f, "easetype", iTween.EaseType.easeOutCubic));

        yield return new WaitForSeconds(0.5f);
        mUserPress = false;
        tStartTime = Time.time;
        while (!mUserPress && (Time.time - tStartTime) < 3)
        {
            yield return new WaitForEndOfFrame();
        }

        iTween.MoveTo(mPrincessObj, iTween.Hash("position", new Vector3(240f, 160f, 0), "islocal", true, "time", 0.5f, "easetype", iTween.EaseType.easeOutCubic));
        iTween.MoveTo(mPonyObj, iTween.Hash("position", new Vector3(-300f, 120f, 0), "islocal", true, "time", 0.5f, "easetype", iTween.EaseType.easeOutCubic));
        yield return new WaitForSeconds(0.5f);

        mPrincessAcademyMask.SetActive(false);
        mPrincessAcademyShowing = false;
    }

    private void UserPress(GameObject go, bool isPressed)
    {
        if (isPressed) mUserPress = true;
    }

}
