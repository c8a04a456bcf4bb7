/*
 * Collects the platform services the game calls into one persistent singleton MonoBehaviour: store
 * links and product IDs, language selection, a full-screen activity indicator, saving and picking
 * photos, native alert dialogs and in-app purchases through Unibill. The ShareManager getter
 * creates the object and fills the store and camera settings. Init must then be called once to
 * choose the localization language, hook the Unibill events and start the shelf icon controller.
 * Most native flows are coroutines that reset a shared result field to a waiting value, start a
 * native call, and check it every frame until an event handler or a fallback branch sets an
 * outcome. Off Android they wait one second and produce an outcome themselves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


using System;
using System.IO;

using DG.Tweening;

using RenreRia.GlobalCommon;
using RenreRia.KindeditorCommon;
using RenreRia.PlayerMoneyCommon;
using RenreRia.DressOrganization;
using RenreRia.EmbeddedAdvertising;

using GlobalCommon = RenreRia.GlobalCommon;

/// <summary>
/// Lives on the "Main Plugin Manager" GameObject that ShareManager creates, and survives scene
/// loads because Awake calls DontDestroyOnLoad.
/// </summary>
public class GamePluginManager : MonoBehaviour
{
    private static string mAppPublicKey = "YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY";
    public static string AppPublicKey
    {
        get
        {
            return mAppPublicKey;
        }
    }

    /// <summary>
    /// Parameterless callback type, also used for the optional argument of PhotoAlbumSaveImage.
    /// </summary>
    public delegate void FailedEvent();
    public static event FailedEvent OnSaveFailed;

    // app language

    private GameLanguage mLanguage;
    public GameLanguage Language
    {
        get
        {
            return mLanguage;
        }
    }

    // app paths

    private string mAppBundleIdentifier;
    private string mAppLinkUrl;
    private string mAppMoreGamesLinkUrl;
    private string[] mAppStoreProductBundleIdentifiers;

    // flurry keys

    private string mFlurryApiKey;

    // appflyer key
    private string mAppsFlyerApiKey;
    private bool mIsIAPSupported;

    // developer settings

    public bool IsParentalGateEnabled { get { return false; } }
    /// <summary>
    /// Both branches of InitAppSettings assign a non-empty more-games URL, so this is true once the
    /// singleton exists.
    /// </summary>
    public bool IsMoreGameEnabled { get { return !string.IsNullOrEmpty(mAppMoreGamesLinkUrl); } }
    public bool IsPromotionEnabled { get { return true; } }

    private bool mIsAmazonAppStore;

    /// <summary>
    /// InitAppSettings sets mIsAmazonAppStore to false, so this returns false and the Google Play
    /// settings apply.
    /// </summary>
    public bool IsAppStoreUrlLinkForceOutSide { get { return mIsAmazonAppStore; } }
    public bool IsGFWCustomized { get { return false; } }
    public bool IsSocialAvailable { get { return true; } }

    // input
    public bool BackKeyIsTouched { get { return Input.GetKeyUp(KeyCode.Escape); } }

    public bool FrontFacingCameraIsReversed
    {
        get
        {
            // False only for device models that contain "Amazon KF" but not "KFJW"; a model string
            // containing "KFJW", or any other device, gives true.
            return !(SystemInfo.deviceModel.Contains("Amazon KF") && !SystemInfo.deviceModel.Contains("KFJW"));
        }
    }

    /// <summary>
    /// Suffix for picked album image names. PhotoAlbumPickImage advances it modulo 20, so names
    /// reuse one of 20 suffixes.
    /// </summary>
    private int mLastAlbumImageId = 0;

    public bool BackFacingCameraIsReversed
    {
        get
        {
            // True when the device model contains either substring; every other device gives
            // false.
            return SystemInfo.deviceModel.Contains("Amazon KF") || SystemInfo.deviceModel.Contains("Nexus 5X");
        }
    }

    public bool ShouldCleanAssetsAfterSceneExited { get { return true; } }

    public float ScreenshotScaleRatio
    {
        get
        {
            // High-resolution devices and low-end devices that are not low-resolution render
            // screenshots at half scale. For example, a low-end device that is also low-resolution
            // reaches the last branch and keeps 1.0.
            if (GlobalCommon.TallenorPlatformSpecialSettings.IsHighResolutionDevice)
            {
                return 0.5f;
            }
            else if (GlobalCommon.TallenorPlatformSpecialSettings.IsLowEndDevice && !GlobalCommon.TallenorPlatformSpecialSettings.IsLowResolutionDevice)
            {
                return 0.5f;
            }
            else
            {
                return 1.0f;
            }
        }
    }

    /// <summary>
    /// Maps a product enum to its store ID by using the enum's integer value as an index into the
    /// array InitAppSettings builds. Negative or too-large values return null instead of throwing.
    /// </summary>
    public string StoreProductBundleIdentifier(GameStoreProductId pProductId)
    {
        // For example, value 6 selects the seventh entry, the "noads" ID, so the enum order must
        // match the array order.
        int intIndex = (int)pProductId;

        if (intIndex >= 0 && intIndex < mAppStoreProductBundleIdentifiers.Length)
        {
            return mAppStoreProductBundleIdentifiers[intIndex];
        }
        else
        {
            return null;
        }
    }

    public string AppLink
    {
        // Produces "<display name> : <store url>", using the localized app name.
        get { return Localization.Get("txt_app_display_name") + " : " + mAppLinkUrl; }
    }

    public string AppHyperlink
    {
        get { return "<a href=\"" + mAppLinkUrl + "\">(" + Localization.Get("txt_app_display_name") + ")<a>"; }
    }

    public string appLinkUrl
    {
        get { return mAppLinkUrl; }
    }

    // singleton stuff

    private static GamePluginManager mSharedManager = null;
    private static bool mInitialized;
    /// <summary>
    /// Lazily creates the singleton. AddComponent runs Awake before mSharedManager is assigned, so
    /// Awake sees null and keeps this first instance. InitAppSettings therefore runs exactly once,
    /// for the instance this getter creates.
    /// </summary>
    public static GamePluginManager ShareManager
    {
        get
        {
            if (mSharedManager == null)
            {
                GameObject tGameObject = new GameObject("Main Plugin Manager");
                mSharedManager = tGameObject.AddComponent<GamePluginManager>();

                mSharedManager.InitAppSettings();
            }
            return mSharedManager;
        }
    }

    /// <summary>
    /// Any GameObject with this component created after the singleton exists destroys itself here,
    /// which keeps one manager alive across scenes.
    /// </summary>
    void Awake()
    {
        if (mSharedManager != null)
        {
            Destroy(gameObject);
            return;
        }

        // Keeps the manager, and the children Init attaches to it, alive when scenes change.
        DontDestroyOnLoad(this);
        Debug.Log("Application.streamingAssetsPath: " + Application.streamingAssetsPath);
    }

    // Use this for initialization
    void Start()
    {
        // A plain white texture tinted at draw time; OnGUI skips the dimming mask when this load
        // returns null.
        indicatorMaskTexture = Resources.Load(GlobalCommon.TallenorGlobalDefs.ResourceName_TextureWhite, typeof(Texture2D)) as Texture2D;

        // The mask covers the whole screen using the screen size read at Start.
        mIndicatorMaskArea.Set(
            0.0f,
            0.0f,
            Screen.width,
            Screen.height);

        // Integer division scales the label size in steps of the screen height. A 1920-pixel-high
        // screen gives 1920/640 = 3, then 3*16 = 48 px. A 480-pixel-high screen gives 0, which is
        // clamped to 1, giving 16 px.
        mIndicatorTextSize = Screen.height / 640;
        if (mIndicatorTextSize < 1)
        {
            mIndicatorTextSize = 1;
        }
        mIndicatorTextSize *= 16;

        // Places the label just below the vertical center, twice the font size tall. On a
        // 1920-pixel-high screen that is y = 960 + 48 = 1008 and height 96.
        mIndicatorTextArea.Set(
            0.0f,
            Screen.height / 2 + mIndicatorTextSize,
            Screen.width,
            mIndicatorTextSize * 2);

        Debug.LogWarning("SystemInfo.operatingSystem is:" + SystemInfo.operatingSystem);

        int version = 0;
        // Keeps only the leading digits after the Android prefix. For example, "Android OS 8.1.0 /
        // API-27" becomes "8.1.0 / API-27", the digit scan stops at the dot, and "8" parses to 8.
        string osVersion = SystemInfo.operatingSystem.Replace("Android OS ", string.Empty);
        int digitCount = 0;
        while (digitCount < osVersion.Length && char.IsDigit(osVersion[digitCount]))
        {
            digitCount++;
        }
        // When no digit leads the string, as on desktop systems, Substring(0, 0) yields an empty
        // string, TryParse fails and version stays 0, so text to speech is not initialized.
        int.TryParse(osVersion.Substring(0, digitCount), out version);

        // Only a major version of 4 or higher initializes text to speech and sets the light dialog
        // theme used by later native alerts.
        if (version >= 4)
        { // TextToSpeech now support 4.0(Ice Cream Sandwich)
          // init text to speech
            EtceteraAndroid.initTTS();
            EtceteraAndroid.setAlertDialogTheme(EtceteraAndroid.AlertDialogTheme.Theme_Holo_Light_Dialog);
        }
    }

    void OnApplicationPause(bool paused)
    {
    }

    private void InitAppSettings()
    {
        // Hard-set to false, so every store, link and key choice below takes its Google Play
        // branch.
        mIsAmazonAppStore = false;

        // bundle identifiers
        string appStoreProductBundlePrefix = string.Empty;

        if (mIsAmazonAppStore)
        {
            mAppBundleIdentifier = "com.cocoplay.ponyfashionacademyamazon";
            mAppLinkUrl = "amzn://apps/android?p=" + mAppBundleIdentifier;
            appStoreProductBundlePrefix = mAppBundleIdentifier + "_";
        }
        else
        {
            mAppBundleIdentifier = "com.cocoplay.ponyfashionacademy";
            mAppLinkUrl = "https://play.google.com/store/apps/details?id=" + mAppBundleIdentifier;
            appStoreProductBundlePrefix = mAppBundleIdentifier + "_";
        }

        mIsIAPSupported = false;

        // Product IDs are the bundle identifier plus "_" and a suffix.
        // StoreProductBundleIdentifier indexes this array by enum value, so the eight entries must
        // keep the order of GameStoreProductId.
        mAppStoreProductBundleIdentifiers = new string[]
        {
            appStoreProductBundlePrefix + "fullversion",
            appStoreProductBundlePrefix + "party",
            appStoreProductBundlePrefix + "doctor",
            appStoreProductBundlePrefix + "covershoot",
            appStoreProductBundlePrefix + "spa",
            appStoreProductBundlePrefix + "allitems",
            appStoreProductBundlePrefix + "noads",
            appStoreProductBundlePrefix + "ponies"
        };

        // more games
        if (mIsAmazonAppStore)
        {
            mAppMoreGamesLinkUrl = "amzn://apps/android?s=cocoplay&showAll=1";
        }
        else
        {
            mAppMoreGamesLinkUrl = "https://play.google.com/store/apps/developer?id=Tallenor+Play";
        }

        // flurry
        if (mIsAmazonAppStore)
        {
            mFlurryApiKey = "YOUR_FLURRY_API_KEY_AMAZON";
        }
        else
        {
            mFlurryApiKey = "YOUR_FLURRY_API_KEY_GOOGLE";
        }

        // cameras
        mLastAlbumImageId = 0;

        // Keeps the first front-facing and the first back-facing camera found. The null checks
        // stop later devices of the same direction from replacing them, and a direction with no
        // device stays null.
        foreach (WebCamDevice camDevice in WebCamTexture.devices)
        {
            if (mForeWebCamDeviceName == null && camDevice.isFrontFacing)
            {
                mForeWebCamDeviceName = camDevice.name;
            }
            else if (mBackWebCamDeviceName == null && !camDevice.isFrontFacing)
            {
                mBackWebCamDeviceName = camDevice.name;
            }
        }
    }

    private void InitPluginInstances()
    {

    }

    /// <summary>
    /// Picks the UI language from the device locale and stores it in mLanguage and Localization.
    /// Unmatched locales fall back to English.
    /// </summary>
    private void InitLanguage()
    {
        // app language
        mLanguage = GameLanguage.English;

        if (Application.platform == RuntimePlatform.Android)
        {
            // On Android the native locale string is tested in order, so "zh_CN" is caught by the
            // first test before the traditional Chinese test runs. For example, "ko_KR" starts
            // with "ko" and selects Korean.
            string currentLanguage = RenreRiaAndroid.GetCurrentLanguage();
            if (currentLanguage.Contains("zh_CN"))
            {
                mLanguage = GameLanguage.ChineseSimplified;
            }
            else if (currentLanguage.StartsWith("ja"))
            {
                mLanguage = GameLanguage.Japanese;
            }
            else if (currentLanguage.StartsWith("ko"))
            {
                mLanguage = GameLanguage.Korean;
            }
            else if (currentLanguage.StartsWith("zh_TW") || currentLanguage.StartsWith("zh_HK"))
            {
                mLanguage = GameLanguage.ChineseTraditional;
            }
            else if (currentLanguage.Contains("ru"))
            {
                mLanguage = GameLanguage.Russia;
            }
        }
        else
        {
            // Other platforms use Unity's SystemLanguage, where plain Chinese maps to the
            // simplified variant.
            if (Application.systemLanguage == SystemLanguage.Chinese)
            {
                mLanguage = GameLanguage.ChineseSimplified;
            }
            else if (Application.systemLanguage == SystemLanguage.Japanese)
            {
                mLanguage = GameLanguage.Japanese;
            }
            else if (Application.systemLanguage == SystemLanguage.Korean)
            {
                mLanguage = GameLanguage.Korean;
            }
            else if (Application.systemLanguage == SystemLanguage.Russian)
            {
                mLanguage = GameLanguage.Russia;
            }
        }

        // Marks localization as explicitly chosen, then the switch turns the enum into the key
        // Localization loads.
        Localization.localizationHasBeenSet = true;
        switch (mLanguage)
        {
            case GameLanguage.ChineseSimplified:
                Localization.language = "language_zh_hans";
                break;
            case GameLanguage.Japanese:
                Localization.language = "language_ja";
                break;
            case GameLanguage.Korean:
                Localization.language = "language_ko";
                break;
            case GameLanguage.ChineseTraditional:
                Localization.language = "language_zh_hant";
                break;
            case GameLanguage.Russia:
                Localization.language = "language_ru";
                break;
            default:
                Localization.language = "language_en";
                break;
        }
    }

    /////////////////////////////////////////////////////////////////
    // ActivityIndicator
    /////////////////////////////////////////////////////////////////

    private bool mIndicatorIsShowing = false;
    /// <summary>
    /// Set by StartActivityIndicator and cleared by StopActivityIndicator; OnGUI draws the overlay
    /// only while it is true.
    /// </summary>
    public bool IndicatorIsShowing { get { return mIndicatorIsShowing; } }

    /// <summary>
    /// Assigned in Start from the white texture resource; while it is null, OnGUI draws the label
    /// without the dimming mask.
    /// </summary>
    public Texture2D indicatorMaskTexture;
    public string indicatorText = string.Empty;
    private Rect mIndicatorMaskArea = new Rect(0.0f, 0.0f, 0.0f, 0.0f);
    private GUIStyle mIndicatorTextGuiStyle;
    private int mIndicatorTextSize = 16;
    private Rect mIndicatorTextArea = new Rect(0.0f, 0.0f, 0.0f, 0.0f);

    /// <summary>
    /// Shows both the native large spinner and, through OnGUI, a dimmed screen with the given text.
    /// Each call must be paired with StopActivityIndicator.
    /// </summary>
    public void StartActivityIndicator(string pIndicatorText)
    {
        mIndicatorIsShowing = true;
        indicatorText = pIndicatorText;

        Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
        Handheld.StartActivityIndicator();
    }

    /// <summary>
    /// Clearing the text as well as the flag means a later Start without text draws no stale label.
    /// </summary>
    public void StopActivityIndicator()
    {
        mIndicatorIsShowing = false;
        indicatorText = string.Empty;

        Handheld.StopActivityIndicator();
    }

    /// <summary>
    /// Runs several times per frame while the indicator is showing. It draws the mask at 50% black,
    /// then resets GUI.color so later GUI drawing is not tinted.
    /// </summary>
    void OnGUI()
    {
        if (mIndicatorIsShowing)
        {
            if (indicatorMaskTexture != null)
            {
                GUI.color = new Color(0.0f, 0.0f, 0.0f, 0.5f);
                GUI.DrawTexture(mIndicatorMaskArea, indicatorMaskTexture);
                GUI.color = Color.white;
            }

            if (!string.IsNullOrEmpty(indicatorText))
            {
                // Rebuilt on every OnGUI pass from the current skin's label style, centered, at
                // the size computed in Start.
                mIndicatorTextGuiStyle = new GUIStyle(GUI.skin.label);

                mIndicatorTextGuiStyle.alignment = TextAnchor.MiddleCenter;
                mIndicatorTextGuiStyle.fontSize = mIndicatorTextSize;

                GUI.Label(mIndicatorTextArea, indicatorText, mIndicatorTextGuiStyle);
            }
        }
    }

    /////////////////////////////////////////////////////////////////
    // Parents Description
    /////////////////////////////////////////////////////////////////

    public void ShowForParents()
    {
        GlobalCommon.TallenorPlatformSpecialSettings.OpenUrl(
            "http://apps.example/PrivacyPolicy.html",
            false
        );
    }
    
    /////////////////////////////////////////////////////////////////
    // Settings
    /////////////////////////////////////////////////////////////////

    private string mForeWebCamDeviceName;
    private string mBackWebCamDeviceName;

    public string ForeWebCamDeviceName
    {
        get
        {
            return mForeWebCamDeviceName;
        }
    }

    public string BackWebCamDeviceName
    {
        get
        {
            return mBackWebCamDeviceName;
        }
    }

    public void setLocalNotificationFlurry()
    {
    }

    public void setLanchWithNotificationFlurry()
    {
    }
    
    /// <summary>
    /// A static flag makes this a one-time setup even if called repeatedly. It sets the language
    /// before Unibill starts and parents the shelf icon controller under this persistent object so
    /// it also survives scene loads.
    /// </summary>
    public void Init()
    {
        if (mInitialized)
        {
            return;
        }
        mInitialized = true;
        
        InitPluginInstances();

        InitLanguage();

        InitUnibillData();

        TallenorAppShelfIconController.InitAd("http://apps.example/unity_more_apps/ponyfashion_moreapps.json");
        // Reparenting under this object keeps the shelf controller alive with the manager across
        // scene loads.
        TallenorAppShelfIconController.SharedController.transform.parent = transform;

        // Prices are not known yet; StoreKitUpdateProductItemDatas sets this to true once every
        // product has a matched store price.
        StoreProductInfoIsUpdated = false;
    }

    public void Clean()
    {
    }

    public bool IsRestoreSucceed
    {
        get { return mIsRestoreSucceed; }
    }

    /// <summary>
    /// Starts Unibill only when its inventory resource exists. Otherwise it logs an error and
    /// deactivates this GameObject, which stops OnGUI drawing.
    /// </summary>
    private void InitUnibillData()
    {
        if (Resources.Load("unibillInventory.json") == null)
        {
            Debug.LogError("You must define your purchasable inventory within the inventory editor!");
            gameObject.SetActive(false);
        }
        else
        {
            // Handlers are attached before Initialise so the ready callback and any purchase
            // callbacks cannot be missed.
            Unibiller.onBillerReady += onBillerReady;
            Unibiller.onTransactionsRestored += onTransactionsRestored;
            Unibiller.onPurchaseFailed += onFailed;
            Unibiller.onPurchaseCompleteEvent += onPurchased;
            Unibiller.onPurchaseDeferred += onDeferred;

            Unibiller.Initialise();
        }
    }

    /// <summary>
    /// IAP support becomes true only on a SUCCESS state. On Android it then asks Unibill to restore
    /// transactions, which leads to onTransactionsRestored.
    /// </summary>
    private void onBillerReady(UnibillState state)
    {
        if (state == UnibillState.SUCCESS)
        {
            mIsIAPSupported = true;
        }

        if (mIsIAPSupported && Application.platform == RuntimePlatform.Android)
        {
            Unibiller.restoreTransactions();
        }
    }

    /// <summary>
    /// On success it records the restore and starts AndroidAutoRestore to unlock the owned
    /// products; on failure nothing is unlocked.
    /// </summary>
    private void onTransactionsRestored(bool success)
    {
        Debug.Log("Transactions restored.");
        if (success)
        {
            mIsRestoreSucceed = true;
            StartCoroutine(AndroidAutoRestore());
        }
    }

    /// <summary>
    /// Ends the wait in StoreKitPurchaseProduct by setting success when the completed item matches
    /// the one being bought. Completions with no purchase in flight are logged and ignored.
    /// </summary>
    private void onPurchased(Unibill.PurchaseEvent e)
    {
        Debug.Log("Receipt: " + e.Receipt);
        Debug.Log(string.Format("{0} has now been purchased {1} times.", e.PurchasedItem.name, Unibiller.GetPurchaseCount(e.PurchasedItem)));
        string currentLocalizedPriceString = e.PurchasedItem.localizedPriceString;


        if (mCurrentPurchaseItem == null)
        {
            Debug.LogWarning("GamePluginManager -> mCurrentPurchaseItem null !");
            return;
        }


        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (mCurrentPurchaseItem.LocalId == e.PurchasedItem.LocalId)
            {
                Debug.LogWarning("GamePluginManager -> unibill onPurchased complete !");
                mProcessResult = ProcessResult.ProcessSucceed;
                // Pulls the first run of digits, optionally with a decimal point, from the
                // localized price. For example, "$1.99" gives "1.99" and "¥120" gives "120". That
                // figure is reported with the item's currency and ID.
                string rawPrice = System.Text.RegularExpressions.Regex.Match(e.PurchasedItem.localizedPriceString, "[0-9]+\\.?[0-9]+").Value;
                Debug.Log("unibill - appFlyer - " + rawPrice + " " + mCurrentPurchaseItem.isoCurrencySymbol);
                TallenorAdRewardController.SharedController.ReportPurchase(rawPrice, mCurrentPurchaseItem.isoCurrencySymbol, mCurrentPurchaseItem.Id);
            }
        }
    }

    private void onCancelled(PurchasableItem item)
    {
        if (mCurrentPurchaseItem == null)
        {
            Debug.LogWarning("GamePluginManager -> unibill onCancelled null !!");
            return;
        }

        mProcessResult = ProcessResult.ProcessCancelled;
        Debug.LogWarning("GamePluginManager -> unibill onCancelled cancelled !!");
    }

    private void onDeferred(PurchasableItem item)
    {
    }

    /// <summary>
    /// A user cancellation becomes Cancelled and any other reason becomes Failed. Either value ends
    /// the polling loop in StoreKitPurchaseProduct.
    /// </summary>
    private void onFailed(Unibill.PurchaseFailedEvent item)
    {
        if (mCurrentPurchaseItem == null)
        {
            Debug.LogWarning("GamePluginManager -> unibill onFailed null !!");
            return;
        }

        if (item.Reason == Unibill.PurchaseFailureReason.UserCancelled)
        {
            mProcessResult = ProcessResult.ProcessCancelled;
        }
        else
        {
            mProcessResult = ProcessResult.ProcessFailed;
        }

        Debug.LogWarning("GamePluginManager -> unibill onFailed failed !!");
    }

    /// <summary>
    /// Waits frame by frame until the dress controller reports its basic dresses are ready. Then,
    /// on Android only, it marks every Unibill item with a purchase count above zero as purchased
    /// in GameData.
    /// </summary>
    private IEnumerator AndroidAutoRestore()
    {
        while (!TallenorDressController.SharedController.AllBasicDressPrepareIsReady)
        {
            yield return new WaitForEndOfFrame();
        }

        if (Application.platform == RuntimePlatform.Android)
        {
            PurchasableItem[] tAllItems = null;
            tAllItems = Unibiller.AllPurchasableItems;
            List<GlobalCommon.TallenorStoreProductItemData> tProductDatas = GameData.SharedData.StoreProductDatas;
            foreach (PurchasableItem pItem in tAllItems)
            {
                if (Unibiller.GetPurchaseCount(pItem) > 0)
                {
                    GameData.SharedData.PurchaseStoreProduct(pItem.LocalId);
                }
            }

        }
    }

    /////////////////////////////////////////////////////////////////
    // Photo Album
    /////////////////////////////////////////////////////////////////

    private enum ProcessResult
    {
        /// <summary>
        /// None means still waiting; each polling loop exits as soon as a handler or branch sets
        /// any other value.
        /// </summary>
        None,
        ProcessSucceed,
        ProcessFailed,
        ProcessCancelled
    }

    /// <summary>
    /// Shared by the photo album and store coroutines, each of which resets it to None when it
    /// starts.
    /// </summary>
    private ProcessResult mProcessResult = ProcessResult.None;
    private string mProcessResultInfo;
    private string mPickedImagePath = null;

    /// <summary>
    /// Saves synchronously through the native gallery call, waits one frame, then shows a long
    /// toast with the localized success or failure text. mProcessResultInfo is reset to empty here,
    /// so the failure toast ends with a newline and nothing after it.
    /// </summary>
    public IEnumerator PhotoAlbumSaveImage(string pImagePath, FailedEvent pSaveFieldEvent = null)
    {
        mProcessResult = ProcessResult.None;
        mProcessResultInfo = string.Empty;
        // The file name without its extension is passed with the path to the gallery save.
        string tempFileName = Path.GetFileNameWithoutExtension(pImagePath);
        bool saveRes = EtceteraAndroid.saveImageToGallery(pImagePath, tempFileName);
        yield return null;

        mProcessResult = (saveRes) ? ProcessResult.ProcessSucceed : ProcessResult.ProcessFailed;

        string msg = string.Empty;

        if (mProcessResult == ProcessResult.ProcessSucceed)
        {
            msg = Localization.Get("txt_prompt_info_share_photo_album_succeed");
        }
        else
        {
            msg = Localization.Get("txt_prompt_info_share_photo_album_failed") + '\n' + mProcessResultInfo;
        }


        EtceteraAndroid.showToast(msg, true);

    }

    /// <summary>
    /// Opens the native album chooser and waits for a choice. It then calls the callback with a
    /// texture reference to the picked file, or with null when the choice was cancelled or gave no
    /// path.
    /// </summary>
    public IEnumerator PhotoAlbumPickImage(Vector2 pPosition, System.Action<GlobalCommon.TallenorTextureRefData> pPhotoAlbumImagePicked)
    {
        mProcessResult = ProcessResult.None;
        mProcessResultInfo = string.Empty;
        mPickedImagePath = null;

        // register events
        EtceteraAndroidManager.albumChooserSucceededEvent += PhotoAlbumChooserSucceededEvent;
        EtceteraAndroidManager.albumChooserCancelledEvent += PhotoAlbumChooserCancelledEvent;

        // prepare file name
        mLastAlbumImageId = (mLastAlbumImageId + 1) % 20;
        string pictureName = Path.GetFileNameWithoutExtension(
            GameMainController.SharedController.ScreenshotPath)
            + mLastAlbumImageId;

        // launch
        EtceteraAndroid.promptForPictureFromAlbum(pictureName);
        // On Android it polls until a chooser handler changes the result. Elsewhere it waits one
        // second and feeds a bundled image path built from the folder above Assets, so the editor
        // follows the success path.
        if (Application.platform == RuntimePlatform.Android)
        {
            while (mProcessResult == ProcessResult.None)
            {
                yield return new WaitForEndOfFrame();
            }
        }
        else
        {
            yield return new WaitForSeconds(1.0f);
            string resPath = Application.dataPath.Substring(0, Application.dataPath.LastIndexOf("/") + 1);
            PhotoAlbumChooserSucceededEvent(resPath + "Assets/Game/UIs/dress_bg.png");
        }

        // un-register events
        EtceteraAndroidManager.albumChooserSucceededEvent -= PhotoAlbumChooserSucceededEvent;
        EtceteraAndroidManager.albumChooserCancelledEvent -= PhotoAlbumChooserCancelledEvent;

        GlobalCommon.TallenorTextureRefData photoAlbumImagePickedData = null;
        if (mProcessResult == ProcessResult.ProcessSucceed)
        {
            // The picked path is prefixed with the platform's local path header, and -1 is passed
            // as the second argument.
            photoAlbumImagePickedData = new GlobalCommon.TallenorTextureRefData(GlobalCommon.TallenorPlatformSpecialSettings.LocalPathProtocalHeader + mPickedImagePath, -1);
        }

        if (pPhotoAlbumImagePicked != null)
        {
            pPhotoAlbumImagePicked(photoAlbumImagePickedData);
        }
    }

    private void PhotoAlbumChooserCancelledEvent()
    {
        Debug.Log("GamePluginManager->PhotoAlbumChooserCancelledEvent");
        mProcessResult = ProcessResult.ProcessCancelled;
    }

    /// <summary>
    /// An empty or null path counts as a failure, so the picker callback then gets null.
    /// </summary>
    private void PhotoAlbumChooserSucceededEvent(string pImagePath)
    {
        Debug.Log("GamePluginManager->PhotoAlbumChooserSucceededEvent: " + pImagePath);
        mPickedImagePath = pImagePath;
        mProcessResult = (string.IsNullOrEmpty(mPickedImagePath)) ? ProcessResult.ProcessFailed : ProcessResult.ProcessSucceed;
    }


    /////////////////////////////////////////////////////////////////
    // AlertView
    /////////////////////////////////////////////////////////////////

    private bool mAlertViewIsShowing = false;
    private string mAlertViewClickedButtonTitle;

    /// <summary>
    /// Shows a native alert with one button, or two when pOtherButtonTitle is set, and waits until
    /// it is clicked or cancelled. The callback receives true when the clicked title differs from
    /// pButtonTitle, which includes a cancellation because the clicked title is then null.
    /// </summary>
    public IEnumerator AlertViewShow(string pTitle, string pContent, string pButtonTitle, string pOtherButtonTitle = null, System.Action<bool> pActionOtherButtonClicked = null)
    {
        Debug.Log("GamePluginManager->AlertViewShow: " + pTitle + ", " + pContent + ", " + pButtonTitle + ", " + pOtherButtonTitle);
        EtceteraAndroidManager.alertButtonClickedEvent += AlertViewButtonClicked;
        EtceteraAndroidManager.alertCancelledEvent += AlertViewCancelled;

        mAlertViewIsShowing = true;
        // An empty second title shows the single-button alert.
        if (string.IsNullOrEmpty(pOtherButtonTitle))
        {
            EtceteraAndroid.showAlert(pTitle, pContent, pButtonTitle);
        }
        else
        {
            EtceteraAndroid.showAlert(pTitle, pContent, pButtonTitle, pOtherButtonTitle);
        }

        // On Android the handlers end the wait. Elsewhere, after one second, the only button is
        // chosen, or with two buttons each has a 50% chance of being chosen.
        if (Application.platform == RuntimePlatform.Android)
        {
            while (mAlertViewIsShowing)
            {
                yield return new WaitForEndOfFrame();
            }
        }
        else
        {
            yield return new WaitForSeconds(1.0f);
            AlertViewButtonClicked(string.IsNullOrEmpty(pOtherButtonTitle) ? pButtonTitle :
            UnityEngine.Random.value < 0.5f ? pButtonTitle : pOtherButtonTitle);
        }

        // Unsubscribing here, after the wait, stops one alert's events from closing a later alert.
        EtceteraAndroidManager.alertButtonClickedEvent -= AlertViewButtonClicked;
        EtceteraAndroidManager.alertCancelledEvent -= AlertViewCancelled;

        if (pActionOtherButtonClicked != null)
        {
            pActionOtherButtonClicked(mAlertViewClickedButtonTitle != pButtonTitle);
        }
    }

    /// <summary>
    /// Records which title was clicked and clears the showing flag, which ends the polling loop in
    /// AlertViewShow.
    /// </summary>
    private void AlertViewButtonClicked(string pButtonTitle)
    {
        Debug.Log(Time.frameCount + "GamePluginManager->AlertViewButtonClicked: " + pButtonTitle);
        mAlertViewClickedButtonTitle = pButtonTitle;
        mAlertViewIsShowing = false;
    }

    /// <summary>
    /// A null title makes the callback in AlertViewShow receive true, the same as choosing the
    /// other button.
    /// </summary>
    private void AlertViewCancelled()
    {
        Debug.Log(Time.frameCount + "GamePluginManager->AlertViewCancelled. ");
        mAlertViewClickedButtonTitle = null;
        mAlertViewIsShowing = false;
    }

    /// <summary>
    /// Shows pMsg as a long Android toast.
    /// </summary>
    public void ShowPromptMessage(string pMsg, Single pDuration)
    {
        EtceteraAndroid.showToast(pMsg, true);
    }


    /////////////////////////////////////////////////////////////////
    // StoreKit
    /////////////////////////////////////////////////////////////////
    private PurchasableItem mCurrentPurchaseItem;
    /// <summary>
    /// Set to true by onTransactionsRestored when Unibill reports a successful restore.
    /// </summary>
    private bool mIsRestoreSucceed = false;
    /// <summary>
    /// Filled by StoreKitUpdateProductInfos with the Unibill items whose LocalId matches a
    /// product's BundleId, and read by StoreKitUpdateProductItemDatas.
    /// </summary>
    private List<PurchasableItem> mUnibillStoreKitPurchaseItems;

    /// <summary>
    /// True only after Unibill reported a SUCCESS ready state.
    /// </summary>
    public bool StoreKitIsSupported
    {
        get { return mIsIAPSupported; }
    }

    public bool StoreKitShouldShowPrompt { get { return true; } }

    /// <summary>
    /// Reset by Init and set to true only when every product data entry received a store price.
    /// </summary>
    public bool StoreProductInfoIsUpdated { get; set; }

    /// <summary>
    /// Shows the indicator while product prices are refreshed. On Android and iOS each product data
    /// entry takes the localized price of the first Unibill item whose LocalId equals its BundleId;
    /// entries with no match keep their old price. Other platforms set every price to "0.99". Price
    /// labels are refreshed, and one frame later the matches are counted.
    /// </summary>
    public IEnumerator StoreKitUpdateProductInfos()
    {
        StartActivityIndicator(Localization.Get("txt_loading_info_product_info_updating"));
        mProcessResult = ProcessResult.None;
        mProcessResultInfo = string.Empty;

        List<GlobalCommon.TallenorStoreProductItemData> tProductDatas = GameData.SharedData.StoreProductDatas;
        mUnibillStoreKitPurchaseItems = new List<PurchasableItem>();
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            foreach (GlobalCommon.TallenorStoreProductItemData tProductData in tProductDatas)
            {
                // The inner search stops at the first matching item, so each product data entry
                // adds at most one item to the list.
                PurchasableItem[] pTempItems = Unibiller.AllPurchasableItems;
                foreach (PurchasableItem pItem in pTempItems)
                {
                    if (pItem.LocalId == tProductData.BundleId)
                    {
                        mUnibillStoreKitPurchaseItems.Add(pItem);
                        tProductData.Price = pItem.localizedPriceString;
                        break;
                    }
                }
            }
        }
        else
        {
            foreach (GlobalCommon.TallenorStoreProductItemData tProductItem in tProductDatas)
            {
                tProductItem.Price = "0.99";
            }
        }
        mProcessResult = ProcessResult.ProcessSucceed;

        GameMainController.SharedController.UpdateStoreProductItemPriceLabels();
        
        yield return new WaitForEndOfFrame();

        if (mProcessResult == ProcessResult.ProcessSucceed)
        {
            StoreKitUpdateProductItemDatas();
        }

        StopActivityIndicator();
    }

    /// <summary>
    /// Buys the Unibill item whose LocalId matches the given ID. An item already bought at least
    /// once counts as success at once without contacting the store; otherwise the coroutine waits
    /// for onPurchased or onFailed. On success it logs an analytics event, unlocks the product in
    /// GameData, shows the result alert and waits for it to close, then clears the current item.
    /// </summary>
    public IEnumerator StoreKitPurchaseProduct(string pProductBundleIdentifier)
    {
        PurchasableItem[] tAllPurchaseItems = null;
        tAllPurchaseItems = Unibiller.AllPurchasableItems;
        StartActivityIndicator(Localization.Get("txt_loading_info_processing"));
        mProcessResult = ProcessResult.None;
        mProcessResultInfo = string.Empty;

        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            foreach (PurchasableItem pItem in tAllPurchaseItems)
            {
                if (pItem.LocalId == pProductBundleIdentifier)
                {
                    mCurrentPurchaseItem = pItem;
                    break;
                }
            }

            // The current item must stay set until the end of this coroutine, because onPurchased
            // and onFailed ignore events while it is null.
            if (mCurrentPurchaseItem != null)
            {
                if (Unibiller.GetPurchaseCount(mCurrentPurchaseItem) < 1)
                {
                    Unibiller.initiatePurchase(mCurrentPurchaseItem);
                }
                else
                {
                    mProcessResult = ProcessResult.ProcessSucceed;
                }
            }

            while (mProcessResult == ProcessResult.None)
            {
                yield return new WaitForEndOfFrame();
            }
        }
        else
        {
            // Off device, every purchase succeeds after one second.
            yield return new WaitForSeconds(1.0f);
            mProcessResult = ProcessResult.ProcessSucceed;
        }

        StopActivityIndicator();

        if (mProcessResult == ProcessResult.ProcessSucceed)
        {
            GameSceneId pSceneId = GameMainController.SharedController.CurrentSceneId;
            // The analytics event is sent only when the current scene has a non-empty name. Its
            // Scene_Name joins that name and the store type, for example a scene name plus
            // "_ItemsMinistore".
            if (GameData.SharedData.getFlurrySceneName(pSceneId) != string.Empty)
            {
                string pCurSceneName = GameData.SharedData.getFlurrySceneName(pSceneId);
                Dictionary<string, System.Object> pPurchaseSucceedPara = new Dictionary<string, System.Object>();
                pPurchaseSucceedPara.Add("Session_Number", GameData.SharedData.SessionNumber);
                pPurchaseSucceedPara.Add("Game_Duration", GameData.SharedData.GameDuration);
                string mStoreType = "MainStore";
                // Store types not listed below keep the "MainStore" default.
                switch (GameData.SharedData.mCurStoreType)
                {
                    case GameStoreType.MainStore:
                        mStoreType = "MainStore";
                        break;
                    case GameStoreType.ItemsMinistore:
                        mStoreType = "ItemsMinistore";
                        break;
                    case GameStoreType.ActivityMinistore:
                        mStoreType = "ActivityMinistore";
                        break;
                }
                pPurchaseSucceedPara.Add("Scene_Name", GameData.SharedData.getFlurrySceneName(GameMainController.SharedController.CurrentSceneId) + "_" + mStoreType);
                TallenorAdRewardController.SharedController.ActivitiesNumberCount("On_Purchase", pPurchaseSucceedPara);
            }
            // The product is unlocked by its bundle identifier even when no analytics event was
            // sent.
            GameData.SharedData.PurchaseStoreProduct(pProductBundleIdentifier);
        }

        // show result
        if (StoreKitShouldShowPrompt)
        {
            // Each outcome waits for its localized alert to be dismissed; the None result shows
            // nothing.
            switch (mProcessResult)
            {
                case ProcessResult.ProcessSucceed:
                    yield return StartCoroutine(AlertViewShow(
                        Localization.Get("txt_prompt_title_info"),
                        Localization.Get("txt_prompt_info_store_purchase_succeed"),
                        Localization.Get("txt_prompt_button_ok")));
                    break;
                case ProcessResult.ProcessFailed:
                    yield return StartCoroutine(AlertViewShow(
                        Localization.Get("txt_prompt_title_info"),
                        Localization.Get("txt_prompt_info_store_purchase_failed"),
                        Localization.Get("txt_prompt_button_ok")));
                    break;
                case ProcessResult.ProcessCancelled:
                    yield return StartCoroutine(AlertViewShow(
                        Localization.Get("txt_prompt_title_info"),
                        Localization.Get("txt_prompt_info_store_purchase_cancelled"),
                        Localization.Get("txt_prompt_button_ok")));
                    break;
            }
        }
        // Clearing the item makes later Unibill purchase and failure events ignored until the next
        // purchase starts.
        mCurrentPurchaseItem = null;
    }

    /// <summary>
    /// Always false, so StoreKitRestore does no work; on Android, owned products are restored
    /// through onBillerReady and AndroidAutoRestore.
    /// </summary>
    public bool StoreKitCanRestore
    {
        get { return false; } // no restore
    }

    /// <summary>
    /// Returns at once while StoreKitCanRestore is false. Past that check, the switch selects the
    /// alert from the shared result and from how many products were restored.
    /// </summary>
    public IEnumerator StoreKitRestore()
    {
        if (!StoreKitCanRestore)
        {
            yield break;
        }

        StartActivityIndicator(Localization.Get("txt_loading_info_processing"));
        mProcessResult = ProcessResult.None;
        mProcessResultInfo = string.Empty;
        StopActivityIndicator();

        // show result
        switch (mProcessResult)
        {
            case ProcessResult.ProcessSucceed:
                if (StoreKitRestoreSavedTransactions() == 0)
                {
                    yield return StartCoroutine(AlertViewShow(
                        Localization.Get("txt_prompt_title_info"),
                        Localization.Get("txt_prompt_info_store_restore_not_updated"),
                        Localization.Get("txt_prompt_button_ok")));
                }
                else
                {
                    yield return StartCoroutine(AlertViewShow(
                        Localization.Get("txt_prompt_title_info"),
                        Localization.Get("txt_prompt_info_store_restore_succeed"),
                        Localization.Get("txt_prompt_button_ok")));
                }
                break;

            case ProcessResult.ProcessFailed:
                yield return StartCoroutine(AlertViewShow(
                    Localization.Get("txt_prompt_title_info"),
                    Localization.Get("txt_prompt_info_store_restore_failed") + '\n' + mProcessResultInfo,
                    Localization.Get("txt_prompt_button_ok")));
                break;
        }
    }

    /// <summary>
    /// Counts how many matched Unibill items found their product data entry and copies the
    /// localized price there with an empty currency symbol. For example, eight product data entries
    /// with all eight matched give a count of 8 &gt;= 8, so StoreProductInfoIsUpdated becomes true;
    /// seven matches leave it unchanged.
    /// </summary>
    private void StoreKitUpdateProductItemDatas()
    {
        int tTotalCount = 0;
        List<GlobalCommon.TallenorStoreProductItemData> tProductDatas = GameData.SharedData.StoreProductDatas;
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            foreach (PurchasableItem pUnibillIapItem in mUnibillStoreKitPurchaseItems)
            {
                foreach (GlobalCommon.TallenorStoreProductItemData pProductItemData in tProductDatas)
                {
                    if (pProductItemData.BundleId == pUnibillIapItem.LocalId)
                    {
                        pProductItemData.Price = pUnibillIapItem.localizedPriceString;
                        pProductItemData.CurrencySymbol = string.Empty;
                        tTotalCount++;

                        Debug.Log(pProductItemData.BundleId + " - " + pProductItemData.CurrencySymbol + pProductItemData.Price);
                        break;
                    }
                }
            }
        }
        else
        {
            tTotalCount++;
        }

        if (tTotalCount >= tProductDatas.Count)
        {
            StoreProductInfoIsUpdated = true;
        }
    }

    /// <summary>
    /// Reports 0 restored products, which selects the "not updated" message in StoreKitRestore.
    /// </summary>
    private int StoreKitRestoreSavedTransactions()
    {
        int tProductItemsUpdatedCount = 0;

        return tProductItemsUpdatedCount;
    }



    /////////////////////////////////////////////////////////////////
    // LocalNotification
    /////////////////////////////////////////////////////////////////

    public void InitLocalNotifications(bool pCancelAllOldOnes)
    {
    }

    public void CleanLocalNotifications()
    {
    }

    /// <summary>
    /// Always true, so map scenes accept gestures on this platform.
    /// </summary>
    public bool MapSceneAllowGesture
    {
        get
        {
            return true;
        }
    }
}
