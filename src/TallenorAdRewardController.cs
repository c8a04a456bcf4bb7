/*
 * Wraps the PSDK ad, location, banner and analytics services behind a lazily created singleton
 * MonoBehaviour that survives scene loads. InitAdReward must run first: it subscribes to PSDK
 * events, calls Setup, caches the services and stores the GameMainController used for music
 * handling. Rewarded videos are played by a coroutine that polls flags set by the close-result
 * callback. The session start popup is shown by a coroutine that first waits for any rewarded
 * video to finish. Location and lifecycle events update public flags, pause or restore game music,
 * block UI touches and trigger the popup on resume.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TabTale.Plugins.PSDK;
using System;

public class TallenorAdRewardController : MonoBehaviour {
	#region Variables

	public bool IsSessionStartLocationSucceed = false;
	public bool isSceneTransitionLocationEnd = false;

	IPsdkRewardedAds _rewardedAdsService;
	IPsdkLocationManagerService _locationManager;

	bool _logMgrVisible = false; 
	private IPsdkAnalytics analyticsService;
	private GameMainController mGameMainController;
	private bool isRvAdsClosed = false;
	
	private bool mResultNotified = false;
	private bool mShouldReward = false;

	private bool mIsRvAdsPlaying = false;
	private bool mIsBannerShowing = false;

	public System.Action RefreshRvEvent;
	private bool recordMusicIsOn = false;

	private bool _showSessionStartCoroInProgress;

	bool mIsFirstOpenGame = true;

	/// <summary>
	/// Set only through SharedController; the getter creates a new GameObject carrying this
	/// component the first time it is read.
	/// </summary>
	private static TallenorAdRewardController mTallenorAdRewardController = null;
	
	public static TallenorAdRewardController SharedController {
		get	{
			if( mTallenorAdRewardController == null ) {
				GameObject obj = new GameObject("TallenorAdRewardController");
				mTallenorAdRewardController = obj.AddComponent<TallenorAdRewardController>();
			}
			return mTallenorAdRewardController;
		}
	}


	#endregion

	#region Ad Initiation Methods
	
	public void InitAdReward() {
		
		// Reading SharedController creates the singleton when none exists. On any other instance,
		// this check destroys the component and returns, so only the instance held in the static
		// field goes on.
		if (SharedController != null && SharedController != this) {
			Destroy (this);
			return;
		}
		
		DontDestroyOnLoad(this);
		
		ResetRvAdsStatus();
		
		mGameMainController = GameMainController.SharedController;
		// When true, DontShowInterstitialLimitProcess clears mIsFirstOpenGame after 120 seconds;
		// until then ShowSceneTransitionLocation returns false without trying.
		mIsFirstOpenGame = GameData.SharedData.IsFristCheckNewVersion;
		if (mIsFirstOpenGame) {
			StartCoroutine(DontShowInterstitialLimitProcess(120));
		}
		
		// Handlers are attached before Setup is called, so they are in place for any event the SDK
		// raises from then on.
		PsdkSingleton<PsdkEventSystem>.Instance.onRewardedAdWillShowEvent += OnRvWillShow;
		PsdkSingleton<PsdkEventSystem>.Instance.onRewardedAdIsNotReadyEvent += OnRvNotReady;
		PsdkSingleton<PsdkEventSystem>.Instance.onRewardedAdIsReadyEvent += OnRvReady;
		PsdkSingleton<PsdkEventSystem>.Instance.onRewardedAdDidClosedWithResultEvent += OnRewardedVideoClosedWithResult;
		PsdkSingleton<PsdkEventSystem>.Instance.onLocationLoadedEvent += OnLocationLoaded;
		PsdkSingleton<PsdkEventSystem>.Instance.onLocationFailedEvent += OnLocationFailed;
		PsdkSingleton<PsdkEventSystem>.Instance.onShownEvent += OnLocationShown;
		PsdkSingleton<PsdkEventSystem>.Instance.onClosedEvent += OnLocationClosed;
		PsdkSingleton<PsdkEventSystem>.Instance.onConfigurationLoadedEvent += OnConfigurationLoaded;
		PsdkSingleton<PsdkEventSystem>.Instance.pauseGameMusicEvent += OnPauseGameMusicEvent;
		PsdkSingleton<PsdkEventSystem>.Instance.onBlockTouches += OnBlockTouchesEvent;
		PsdkSingleton<PsdkEventSystem>.Instance.onPlaySoundEvent += OnPlaySoundEvent;
		PsdkSingleton<PsdkEventSystem>.Instance.onResumeEvent += onPsdkResumeEvent;
		PsdkSingleton<PsdkEventSystem>.Instance.onBannerConfigurationUpdateEvent += onBannerConfigurationUpdateEvent;
		PsdkSingleton<PsdkEventSystem>.Instance.onBannerFailedEvent += onBannerFailedEvent;
		PsdkSingleton<PsdkEventSystem>.Instance.onBannerShownEvent += onBannerShownEvent;

		// If Setup returns false the service fields stay null, so IsRvAdsReady returns false and
		// PlayRewardVideo reports false at once.
		if (PSDKMgr.Instance.Setup (null, null)) {
			
			_rewardedAdsService = PSDKMgr.Instance.GetRewardedAdsService();
			_locationManager = PSDKMgr.Instance.GetLocationManagerService();
			analyticsService = PSDKMgr.Instance.GetAnalyticsService(); 
			if (analyticsService == null)
			{
				Debug.LogError("PSDK Analytics was not initialized, please check psdk json configuration !");
				// Returning here skips the lifecycle configuration, though the rewarded and
				// location services are already stored.
				return;
			}
			IPsdkAppLifeCycleManager al = PSDKMgr.Instance.GetAppLifecycleManager();
			if (al != null)
			{
				al.SetConfigParams(300,3600,10); // 5minutes break, 1hour max session, 10seconds between background,foregorund
			}
		}
	}

	private IEnumerator DontShowInterstitialLimitProcess(float pLimitTime = 0) 
	{
		int pTime = 0;
		// Counts whole one-second waits, so the flag clears after pLimitTime seconds of scaled
		// game time.
		while (pTime < pLimitTime) {
			yield return new WaitForSeconds (1);
			pTime ++;
		}
		mIsFirstOpenGame = false;
	}

	public void ReportPurchase (string price, string currency, string productId) {
		analyticsService = PSDKMgr.Instance.GetAnalyticsService(); 
		if (analyticsService == null)
		{
			return;
		}
		analyticsService.ReportPurchase(price,currency,productId);
	}



	#endregion

	#region Banners

	private void onBannerConfigurationUpdateEvent()
	{
		Debug.Log("Banners - onBannerConfigurationUpdateEvent");
	}

	private void onBannerFailedEvent()
	{
		Debug.Log("Banners - onBannerFailedEvent");

	}
	
	private void onBannerShownEvent()
	{
		Debug.Log("Banners - onBannerShownEvent");
	}

	public bool IsBannerShowing {

		get {

			return mIsBannerShowing;
		}
    }

	public void showBannersCoro() 
    {
		var banner = PSDKMgr.Instance.GetBannersService();
		if (banner == null)
		{
			return;
		}

		// mIsBannerShowing only reflects calls to showBannersCoro and hideBannersCoro, not the
		// banner shown or failed events.
		mIsBannerShowing = true;

		banner.Show();
	}
	
	public void hideBannersCoro()
    {

		var banner = PSDKMgr.Instance.GetBannersService();
		if (banner == null)
		{
			return;
		}

		mIsBannerShowing = false;
		
		banner.Hide();
	}

	public float getBannersHight() 
	{
		var banner = PSDKMgr.Instance.GetBannersService();

		if (banner == null) {
			
			return 0;
		}
		
		// The diagonal in pixels divided by the screen width in inches gives a pixels-per-inch
		// figure, and dividing that by 160 gives the scale applied to the SDK height. Example:
		// 1080x1920 at 440 dpi gives a diagonal of about 2203 px over 2.45 in, a ratio near 897.5,
		// so a 50-unit ad becomes about 280.
		float ratio = (float)System.Math.Sqrt ((double)(Screen.width * Screen.width + Screen.height * Screen.height)) / ((float)Screen.currentResolution.width / Screen.dpi);

		return  banner.GetAdHeight () * (ratio / 160);
    }

	public bool isBannerActive() 
	{	
		var banner = PSDKMgr.Instance.GetBannersService();
		if (banner == null)
		{
			return false;
		}

		return banner.IsActive ();
	}

	IEnumerator showingHidingBannersCoro()
	{
		var banner = PSDKMgr.Instance.GetBannersService();
		if (banner == null) 
		{
			yield break;
		}

		// Alternates 40 seconds shown and 5 seconds hidden until the coroutine is stopped or this
		// object is destroyed.
		while (true) {

			Debug.Log("Showing Banners");
			banner.Show();

			yield return new WaitForSeconds(40);
			Debug.Log("Hiding Banners");
			banner.Hide();

			yield return new WaitForSeconds(5);
		}
    }

	#endregion

	#region Number Count & Time Count

	/// <summary>
	/// Passed unchanged as the first argument of every LogEvent call below.
	/// </summary>
	private long _targets = 1;
	public void ActivitiesNumberCountNotWithPara(string pEvent) {
		analyticsService = PSDKMgr.Instance.GetAnalyticsService(); 
		if (analyticsService == null)
		{
			return;
		}
		Debug.LogWarning("Number Count Not Para -> : " + pEvent);
		Debug.Log ("TallenorAdRewardController -> ActivitiesNumberCountNotWithPara");
		// The final argument is false for number counts and true for time counts; a time count is
		// closed later through EndLogEvent with the same event name.
		analyticsService.LogEvent (_targets, pEvent, null, false);
	}
	public void ActivitiesTimeCountNotWithPara(string pEvent) {
		analyticsService = PSDKMgr.Instance.GetAnalyticsService(); 
		if (analyticsService == null)
		{
			return;
		}
		Debug.LogWarning("Time Count -> : " + pEvent);
		Debug.Log ("TallenorAdRewardController -> ActivitiesTimeCountNotWithPara");
		analyticsService.LogEvent (_targets, pEvent, null, true);
	}
	public void EndActivitiesTimeCountNotWithPara(string pEvent) {
		analyticsService = PSDKMgr.Instance.GetAnalyticsService(); 
		if (analyticsService == null)
		{
			return;
		}
		Debug.LogWarning("End Time Count -> : " + pEvent);
		Debug.Log ("TallenorAdRewardController -> EndActivitiesTimeCountNotWithPara");

		Dictionary<string, object> para = new Dictionary<string, object> ();
		analyticsService.EndLogEvent (pEvent, para);
	}
	public void ActivitiesNumberCount(string pEvent, Dictionary<string, object> pPara) {
		analyticsService = PSDKMgr.Instance.GetAnalyticsService(); 
		if (analyticsService == null)
		{
			return;
		}
		Debug.LogWarning("Number Count -> : " + pEvent);
		// pPara is enumerated here, so it must not be null.
		foreach (KeyValuePair<string, object> pair in pPara) {
			Debug.LogWarning("key is : " +pair.Key + " & value is : " +pair.Value);
		}
		Debug.Log ("TallenorAdRewardController -> ActivitiesNumberCountWithPara");
		analyticsService.LogEvent (_targets, pEvent, pPara, false);
	}
	public void ActivitiesTimeCount(string pEvent, Dictionary<string, object> pPara) {
		analyticsService = PSDKMgr.Instance.GetAnalyticsService (); 
		if (analyticsService == null) {
			return;
		}
		Debug.Log ("TallenorAdRewardController -> ActivitiesTimeCountWithPara");
		analyticsService.LogEvent (_targets, pEvent, pPara, true);
	}
	public void EndActivitiesTimeCount(string pEvent, Dictionary<string, object> pPara) {
		analyticsService = PSDKMgr.Instance.GetAnalyticsService (); 
		if (analyticsService == null) {
			return;
		}

		Debug.Log ("TallenorAdRewardController -> EndActivitiesTimeCountWithPara");
		analyticsService.EndLogEvent (pEvent, pPara);
	}

	#endregion

	#region Reward Video

	/// <summary>
	/// Returns at once without calling pEndAction while a previous play is still in progress.
	/// Otherwise pEndAction gets false when no ad is ready or ads are removed, and gets the close
	/// callback's reward flag when a video ran.
	/// </summary>
	public IEnumerator PlayRewardVideo(Action<bool> pEndAction)
	{
		if (mIsRvAdsPlaying) {
			yield break;
		}

		bool result = false;

		if (IsRvAdsReady()) 
		{
			// Set before any yield, so a second call in the same frame is turned away. It stays
			// true until the close result arrives, and until then it also holds back
			// showSessionStartCoro.
			mIsRvAdsPlaying = true;

			bool pIsMusicOn = mGameMainController.MusicIsOn;
			if (pIsMusicOn) {
				// Music is muted for the video and set back to its earlier value once the ad
				// reports closed.
				mGameMainController.MusicIsOn = false;
			}

			ShowRv();

			while (!isRvAdsClosed)
			{
				yield return new WaitForEndOfFrame ();
			}

			mGameMainController.MusicIsOn = pIsMusicOn;

			// wait for ad close return value before continue!!!
			while (!mResultNotified)
			{
				// OnRewardedVideoClosedWithResult sets both flags together, so once the first loop
				// ends this one normally finishes without waiting.
				yield return new WaitForEndOfFrame ();
			}

			mIsRvAdsPlaying = false;
			result = mShouldReward;
		}

		if (pEndAction != null) {
			pEndAction (result);
		}
	}

	public bool IsRvAdsReady()
	{	
		if (_rewardedAdsService == null)
		{
			Debug.Log("Null -- appShelf");
			return false;
		}
		// Removed ads make rewarded videos unavailable, whatever the service reports.
		if (GameData.SharedData.AdsIsRemoved) {
			return false;
		}
		return _rewardedAdsService.IsAdReady(); 
	}

	/// <summary>
	/// Asks the service directly, so it can differ from mIsRvAdsPlaying, which stays true until
	/// PlayRewardVideo has read the result.
	/// </summary>
	public bool IsRvAdsPlaying()
	{	
		if (_rewardedAdsService == null)
		{
			Debug.Log("Null -- RewardedAds");
			return false;
		}
		return _rewardedAdsService.IsAdPlaying(); 
	}

	/// <summary>
	/// ShowRv also calls this with false when an ad cannot be shown, so every path through ShowRv
	/// lets PlayRewardVideo's wait loops end.
	/// </summary>
	public void OnRewardedVideoClosedWithResult(bool shouldReward)
	{
		isRvAdsClosed = true;
		mResultNotified = true;
		mShouldReward = shouldReward;
		Debug.Log ("ContinuePanel.OnRewardedVideoClosedWithResult " + mShouldReward);
	}

	private void ShowRv()
	{
		_rewardedAdsService = PSDKMgr.Instance.GetRewardedAdsService();
		if (_rewardedAdsService == null)
		{
			Debug.Log ("Null --- rewardedAds service");
			return;
		} 

		if (_rewardedAdsService.IsAdReady()) 
		{
			Debug.Log("Show Rewarded Ad");
			// Clearing the flags just before ShowAd drops any result left from an earlier video,
			// so the wait loops end only on this video's close.
			ResetRvAdsStatus();
			// If ShowAd fails, no close event arrives, so the result is reported here as not rewarded.
			if(!_rewardedAdsService.ShowAd())
			{
				OnRewardedVideoClosedWithResult(false);
				return;
			}
		}
		else
		{
			Debug.Log("RewardedAd  not ready !!");
			OnRewardedVideoClosedWithResult(false);
		}
	}

	private void OnRvReady()
	{
		// Both readiness changes raise RefreshRvEvent so listeners can query IsRvAdsReady again.
		if (RefreshRvEvent != null) {
			RefreshRvEvent ();
		}
		
		Debug.Log("DemoRewardedAds::adIsReady !");
	}
	
	private void OnRvNotReady()
	{
		Debug.Log("DemoRewardedAds::adIsNotReady !");
		
		if (RefreshRvEvent != null) {
			RefreshRvEvent ();
		}
	}
	
	private void OnRvWillShow()
	{
		Debug.Log("DemoRewardedAds::adWillShow !");
	}
	
	private void ResetRvAdsStatus() 
	{
		mResultNotified = false;
		isRvAdsClosed = false;
		mShouldReward = false;
	}

	#endregion

	#region More Apps/ Session Start

	public bool IsMoreAppsLocationReady 
	{
		get {
			string location = "moreApps";
			
			// Reading this property also reports the location to the SDK each time it is
			// evaluated.
			_locationManager = PSDKMgr.Instance.GetLocationManagerService();
			if (_locationManager == null)
			{
				return false;
			}
			
			_locationManager.ReportLocation(location);
			return _locationManager.IsLocationReady ( location );
		}
	}

	public bool ShowMoreApps() 
	{
		return ShowLocation("moreApps");
	}

	public bool ShowSceneTransitionLocation() 
	{
		// Scene transition ads are suppressed while the first-open window started in InitAdReward
		// is still running.
		if (mIsFirstOpenGame) {
			Debug.Log ("IsFirstOpenGame " + mIsFirstOpenGame);
			return false;
		}
		
		return ShowLocation("sceneTransitions");
	}

	public bool  ShowSessionStartLocation() 
	{
		return ShowLocation("sessionStart");
	}

	private  bool ShowLocation(string pTargetLocation )
	{
		// The service is fetched again on each call. The location is reported, then shown only if
		// ready, and true is returned only when the SDK's Show status is nonzero.
		_locationManager = PSDKMgr.Instance.GetLocationManagerService();
		if ( _locationManager == null )
		{
			Debug.Log("location manager ----- null");
			return false;
		}
		
		// report location
		_locationManager.ReportLocation(pTargetLocation);
		
		// check if it is ready
		if( !_locationManager.IsLocationReady( pTargetLocation) )
		{
			Debug.Log(pTargetLocation + " not ready!!");
			return false;
		}  
		
		// try showing it	
		long stat =  _locationManager.Show( pTargetLocation );
		
		// on success
		bool showSucceeded = stat != 0;
		Debug.Log(pTargetLocation + "ShowSucceed " + showSucceeded + " " +stat);
		return showSucceeded;
	}

	#endregion

	#region Location Events

	private void OnLocationLoaded(string location, long pStatus)
	{
		Debug.Log("UnityLocationMgrDelegate::OnLocationLoaded " + location);

		if (location == "sessionStart") {
			// Set only from the load and fail events of sessionStart.
			IsSessionStartLocationSucceed = true;
		}
	}
	
	private void OnLocationFailed(string location, string message)
	{
		Debug.Log("UnityLocationMgrDelegate::OnLocationFailed " + location + ", msg:" + message);
		if (location == "sessionStart") {
			IsSessionStartLocationSucceed = false;
		}
		if (location == "interstitial" || location == "sceneTransitions") {
			// Set on failure and on close of interstitial or sceneTransitions; nothing in this
			// class sets it back to false.
			isSceneTransitionLocationEnd = true;
		}
	}

	private void OnLocationShown(string location, long pStatus)
	{
		_logMgrVisible = true;
		Debug.Log("UnityLocationMgrDelegate::OnShown " + location);
	}
	
	
	private void OnLocationClosed(string location, long pStatus)
	{
		_logMgrVisible = false;
		Debug.Log("UnityLocationMgrDelegate::OnClosed " + location );

		if (location == "interstitial" || location == "sceneTransitions") {
			isSceneTransitionLocationEnd = true;
		}
	}
	
	private void OnConfigurationLoaded()
	{
		Debug.Log("UnityLocationMgrDelegate::OnConfigurationLoaded ");
	}
	
	
	//[optional]
	private void OnPauseGameMusicEvent(bool pPauseMusic)
	{
		// On pause, the current music state is saved and music is turned off; on resume, the saved
		// state is restored. Example: with music on, a pause of true saves true and mutes, and a
		// later pause of false turns music back on. A resume with no earlier pause restores the
		// initial false.
		recordMusicIsOn = pPauseMusic ? GameMainController.SharedController.MusicIsOn : recordMusicIsOn;
		GameMainController.SharedController.MusicIsOn = pPauseMusic?false:recordMusicIsOn;
		Debug.Log("OnPauseGameMusicEvent " + pPauseMusic);
	}
	
	//[optional]
	private void OnBlockTouchesEvent(bool pBlock)
	{
		Debug.Log("OnBlockTouchesEvent " + pBlock);
		// Only UICamera objects that exist at this moment are switched; cameras created later keep
		// their own input settings.
		UICamera[] cameras = FindObjectsOfType<UICamera> ();
		foreach(UICamera camera in cameras)
		{
			camera.useTouch  = !pBlock;
			camera.useMouse  = !pBlock;
		}
	}
	
	
	//[optional]
	private void OnPlaySoundEvent(AudioClip pAudioClip)
	{
		if (pAudioClip == null)		return;
		
		Debug.Log("OnPlaySoundEvent " + pAudioClip.name);
		// One AudioSource on this object is reused and added on first use, so a new clip replaces
		// the one still playing.
		AudioSource source = GetComponent<AudioSource>();
		if (source == null)
		{
			source = gameObject.AddComponent<AudioSource>();
		}
		
		source.clip = pAudioClip;
		source.Play();
	}

	#endregion

/// <summary>
///The show session start coroutine waits until no rewarded video is playing, then retries the
///session start location every second until it is shown, and finally calls the finish delegates.
/// </summary>
/// <param name="finishDelegate">Finish delegate.</param>
	public 	void showPopUp(System.Action finishDelegate = null)
	{

		// While a session start run is active, new calls only add their delegate to that run.
		if (_showSessionStartCoroInProgress) {
			if (finishDelegate != null) {
				_finishDelegates.Add(finishDelegate);
			}
			return;
		}
		// Cleared only at the end of showSessionStartCoro, after every queued delegate has run.
		_showSessionStartCoroInProgress = true;

		if (finishDelegate != null) {
			_finishDelegates.Add(finishDelegate);
		}

		StartCoroutine(showSessionStartCoro(finishDelegate));
	}

	/// <summary>
	/// Shared by all showPopUp calls of one run; showSessionStartCoro invokes them in the order
	/// added and then empties the list.
	/// </summary>
	List<System.Action> _finishDelegates=new List<System.Action>();

	IEnumerator showSessionStartCoro(System.Action finishDelegate)
	{
		while (mIsRvAdsPlaying) {
			yield return new WaitForEndOfFrame();
		}

		float pTimeUse = 0;

		// Retries once per second with no upper limit, so the delegates wait until the location is
		// ready and Show returns a nonzero status; pTimeUse counts those retries.
		while (!ShowLocation("sessionStart")) {
			yield return new WaitForSeconds(1);
			pTimeUse ++;
		}
		
		Debug.LogWarning("Show CB Use Time : " + pTimeUse);
		foreach (Action fdel in _finishDelegates)
		{
			fdel();
		}
		_finishDelegates.Clear();

		_showSessionStartCoroInProgress = false;
	}

	private void onPsdkResumeEvent(AppLifeCycleResumeState rs) {
		Debug.Log("PSDK resumed with state: " + rs);
		// AppIsReady is called for every resume state. Only new sessions, restarts and plain
		// resumes go on to the popup, and only while ads are not removed.
		PSDKMgr.Instance.AppIsReady();
		
		if(rs == AppLifeCycleResumeState.ALCRS_NEW_SESSION || rs == AppLifeCycleResumeState.ALCRS_RESTART_APP || rs == AppLifeCycleResumeState.ALCRS_RESUME) {
			if (!GameData.SharedData.AdsIsRemoved) {
				showPopUp();
			}
		}
	}
}
