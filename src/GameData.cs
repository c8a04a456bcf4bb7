/*
 * Holds the game's fixed configuration and its saved progress in one lazily created instance. The
 * fixed part covers animation clips with their audio cues, idle-animation players for each screen,
 * background music, dress-up and makeup categories, feed items with their counts, scene animation
 * and audio lists, store products, roles and screen positions. Callers reach the instance through
 * SharedData and must call Init once. Init builds the tables in a set order because later steps
 * read earlier ones: dress configuration and role data look up mDressCategoryStepInfos, and
 * LoadRecord reads the store lists, the scene table and the feed categories. Most saved flags are
 * written to PlayerPrefs under hashed key names, next to a verification entry computed from
 * EncryptionPrefix plus the value, and on load a value is kept only when that entry matches.
 * Lookups return null, an empty string or a default when a key is absent, except the role getters,
 * which index directly after logging.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.iOS;
using RenreRia.GlobalCommon;
using RenreRia.SceneManagement;
using RenreRia.DressOrganization;

/// <summary>
/// Does not derive from MonoBehaviour, so nothing here runs on Unity's update loop. All state lives
/// in the single instance created by SharedData and in the PlayerPrefs entries it reads and writes.
/// </summary>
public class GameData {
    /// <summary>
    /// Loop bound for isRoleObtained(), UnlockAllRole and LoadRoleLimitation. It is a mutable
    /// static, and it has to agree with the four indices 0..3 that initRoleData and initRoleStore
    /// add. A larger value makes isRoleObtained() report false for the extra index, and makes
    /// UnlockAllRole add and persist a new entry for it.
    /// </summary>
    public static int RoleCount = 4; // 角色个数

    /// <summary>
    /// PlayerPrefs key names for the three session counters. initFlurryData reads them, and the
    /// SessionNumber, GameDuration and EntriesCount setters write them through SetIntData or
    /// SetFloatData, which save immediately.
    /// </summary>
    public const string Flurry_SessionNumber = "session_number";
    public const string Flurry_GameDuration = "game_duration";
    public const string Flurry_EntriesCount = "entries_count";
	
    /// <summary>
    /// Compared with the value stored under mRecordVersionKey. Any difference, including the -1
    /// used when nothing is stored, sets IsFristCheckNewVersion and makes UpdateRecordVersion
    /// overwrite the stored number.
    /// </summary>
    private const int RECORD_VERSION = 1;
    /// <summary>
    /// IsPonyGertAward draws Random.Range(0, mRandomBase), which gives an int from 0 to 4. A draw
    /// below mWintTimeOnceTurn (0 or 1) counts as a win, so a free draw wins 2 times in 5, or 40
    /// percent.
    /// </summary>
    private const int mRandomBase = 5;
    private const int mWintTimeOnceTurn = 2;

    /// <summary>
    /// The plain "idle" clip. Every idle player except the sleep player receives it as its base
    /// clip.
    /// </summary>
    private TallenorRoleIdleAnimData mCharacterBasicIdleAnimData;
    /// <summary>
    /// Pose lists built in InitMainCharacerInfos. Each list is handed to one of the player objects
    /// below, and list order matters where the source comments tie an index to a button.
    /// </summary>
    private List<TallenorRoleIdleAnimData> mCharacterDressPoseAnimDatas;
    private List<TallenorRoleIdleAnimData> mCharacterMakePoseAnimDatas;
    private List<TallenorRoleIdleAnimData> mCharacterRolePoseAnimDatas;
    private List<TallenorRoleIdleAnimData> mCharacterFeedPoseAnimDatas;
    private List<TallenorRoleIdleAnimData> mCharacterSleepPoseAnimDatas;
    private List<TallenorRoleIdleAnimData> mCharacterPhotoPoseAnimDatas;
    private List<TallenorRoleIdleAnimData> mCharacterVotePoseAnimDatas;
    /// <summary>
    /// Player objects pairing a switch mode and a number with the base idle clip and one pose list.
    /// The public properties further down return these same instances.
    /// </summary>
    private TallenorRoleIdleAnimPlayerData mCharacterDressPoseAnimPlayerData;
    private TallenorRoleIdleAnimPlayerData mCharacterRolePoseAnimPlayerData;
    private TallenorRoleIdleAnimPlayerData mCharacterFeedPoseAnimPlayerData;
    private TallenorRoleIdleAnimPlayerData mCharacterSleepPoseAnimPlayerData;
    private TallenorRoleIdleAnimPlayerData mCharacterPhotoPoseAnimPlayerData;
    private TallenorRoleIdleAnimPlayerData mCharacterVotePoseAnimPlayerData;
    private TallenorRoleIdleAnimPlayerData mCharacterMakePoseAnimPlayerData;
    /// <summary>
    /// Public clip descriptors for interaction states. They stay null until InitMainCharacerInfos
    /// runs inside Init, so reading them before Init gives null.
    /// </summary>
    public TallenorRoleIdleAnimData animCharacterInteractionIdleToSleep;
    public TallenorRoleIdleAnimData animCharacterInteractionSleep;
    public TallenorRoleIdleAnimData animCharacterInteractionSleepToEnd;
    public TallenorRoleIdleAnimData animCharacterInteractionSleepEndToIdle;
    public TallenorRoleIdleAnimData animCharacterInteractionShyAfterKiss;
    public TallenorRoleIdleAnimData animCharacterInteractionDizzyAfterLove;
    public TallenorRoleIdleAnimData animCharacterInteractionShakeHead;
    public TallenorRoleIdleAnimData animCharacterInteractionPlayingBalloon;
    public TallenorRoleIdleAnimData animCharacterInteractionBalloonFright;
    public TallenorRoleIdleAnimData animCharacterInteractionIdleToNozzle;
    public TallenorRoleIdleAnimData animChatacterInteractionPlayingNozzle;
    public TallenorRoleIdleAnimData animCharacterInteractionNozzleToIdle;
    public TallenorRoleIdleAnimData animCharacterInteractionWhistle;
    public TallenorRoleIdleAnimData animCharacterInteractionToyball;
    public TallenorRoleIdleAnimData animCharacterInteractionIdleToFly;
    public TallenorRoleIdleAnimData animCharacterInteractionFlying;
    public TallenorRoleIdleAnimData animCharacterInteractionFlyToSky;
    public TallenorRoleIdleAnimData animCharacterInteractionSkying1;
    public TallenorRoleIdleAnimData animCharacterInteractionSkying2;
    public TallenorRoleIdleAnimData animCharacterInteractionSkyToIdle;
    public TallenorRoleIdleAnimData animCharacterInteractionThinkPrompt;
    public TallenorRoleIdleAnimData animCharacterInteractionDance1;
    public TallenorRoleIdleAnimData animCharacterInteractionDance2;
    public TallenorRoleIdleAnimData animCharacterInteractionDance3;
    public TallenorRoleIdleAnimData animCharacterInteractionDance4;
    public TallenorRoleIdleAnimData animCharacterInteractionIdleToDance;
    public TallenorRoleIdleAnimData animCharacterInteractionDanceToIdle;
    public TallenorRoleIdleAnimData animCharacterHappyJump;
    public TallenorRoleIdleAnimData animCharacterInteractionTrumpet;
    public TallenorRoleIdleAnimData animCharacterInteractionHeadset;
    public TallenorRoleIdleAnimData animCharacterInteractionBook;
    public TallenorRoleIdleAnimData animCharacterInteractionDummy;
    public TallenorRoleIdleAnimData animCharacterInteractionDraw;
    public TallenorRoleIdleAnimData animCharacterInteractionMirror;
    public TallenorRoleIdleAnimData animCharacterInteractionmCamera_01;
    public TallenorRoleIdleAnimData animCharacterInteractionmCamera_02;
    public TallenorRoleIdleAnimData animCharacterInteractionmKiss;
    /// <summary>
    /// One single-clip player per edible or gift category, returned by
    /// GetCharacterEatFoodAnimPlayerData.
    /// </summary>
    private Dictionary<GameFeedCategory, TallenorRoleIdleAnimPlayerData> mCharacterEatFoodAnimPlayerDatas;
    public TallenorRoleIdleAnimData animCharacterWalk;
    public TallenorRoleIdleAnimData animCharacterRun;
    public TallenorRoleIdleAnimData animCharacterJump;
    public TallenorRoleIdleAnimData animCharacterFlySpeed;
    public TallenorRoleIdleAnimAudioData animWhistleAudioData;
    public TallenorRoleIdleAnimAudioData animCharacterKissedAudioData;
    public TallenorRoleIdleAnimAudioData animCharacterHeartedAudioData;
    public TallenorRoleIdleAnimAudioData animNozzleSprayingAudioData;
    public TallenorRoleIdleAnimAudioData animGroundTrinketAudioData;
    public TallenorRoleIdleAnimAudioData animCharacterFrightAudioData;
    public TallenorRoleIdleAnimAudioData animHitGroundAudioData;
    public TallenorRoleIdleAnimAudioData animStrokeHeadAudioData;
    public TallenorRoleIdleAnimAudioData animStrokeBodyAudioData;
    public TallenorRoleIdleAnimAudioData animFullStrengthAudioData;
    public TallenorRoleIdleAnimAudioData animSwiftScreenAudioData;
    public TallenorRoleIdleAnimAudioData animRadioDanceAudioData;
    public TallenorRoleIdleAnimAudioData animTonyballAudioData;
    public TallenorRoleIdleAnimAudioData animStrokeSceneAudioData;
    public TallenorRoleIdleAnimAudioData animGotoBedAudioData;
    /// <summary>
    /// The clip each food prop ends on once eaten, keyed by category and returned by
    /// GetFoodIsEatedAnimData.
    /// </summary>
    private Dictionary<GameFeedCategory, TallenorRoleIdleAnimData> mFoodIsEatedAnimDatas;
    public TallenorRoleIdleAnimData animIdleToStrokeBody;
    public TallenorRoleIdleAnimData animStrokeBody;
    public TallenorRoleIdleAnimData animStrokeBodyToIdle;
    public TallenorRoleIdleAnimData animStrokeBodyToLongStroke;
    public TallenorRoleIdleAnimData animLongStroke;
    public TallenorRoleIdleAnimData animLongStrokeToIdle;
    /// <summary>
    /// Each music type maps to an array so that a type can hold several tracks. BgMusicResourceName
    /// picks one of them at random when there is more than one.
    /// </summary>
    private Dictionary<GameBgMusicType, GameBgMusicContentInfo[]> mBgMusicResNamess;
    public TallenorRoleIdleAnimData mTakePhotoAnim;
    /// <summary>
    /// Backing field for SharedData. It is created on the first read of that property, and only
    /// there.
    /// </summary>
    private static GameData mSharedInstance;
    /// <summary>
    /// Set to empty by SharedData. The EncryptionPrefix getter fills it from
    /// TallenorPlatformSpecialSettings.UUID on first use, and every verification value in this
    /// class hashes it in front of the stored value.
    /// </summary>
    private string mEncryptionPrefix;
    /// <summary>
    /// Remaining invitation redemptions. int.MaxValue is the sentinel for no limit, and it is
    /// persisted by InvitationSaveRemainingTimes.
    /// </summary>
    private int mInvitationRemainingTimes;
    private TallenorRoleIdleAnimPlayerData mFansSignInAnimPlayerData;
    private TallenorRoleIdleAnimPlayerData mFansSigningAnimPlayerData;
    /// <summary>
    /// Scene id to reporting name, read by getFlurrySceneName. Ids missing from the table produce
    /// an empty string there.
    /// </summary>
    private Dictionary<GameSceneId, string> mSceneName;
    /// <summary>
    /// When true, getFlurrySceneName reports the Dressup scene under a contest-specific name
    /// instead of the table entry.
    /// </summary>
    public bool mIsFlowToVote;
    /// <summary>
    /// Maps iOS device generations to "iPad" or "iPhone". GetDeviceInfo returns an empty string for
    /// any generation not listed.
    /// </summary>
    private Dictionary<DeviceGeneration, string> mTargetDeviceInfo;
    public float mInterstitialsFinishedTime;
    public bool mFristSelectScene;
    public bool mSecondSelectScene;
    public bool mThirdSelectScene;
    public bool mFirstTimeBackToMap;
    public bool mIsClickOnMap;
    /// <summary>
    /// Cache for LocalNotificationId. The getter reloads it from PlayerPrefs on every read, so the
    /// stored value wins over anything held here.
    /// </summary>
    private int mLocalNotificationId;
    public bool mLanchWithLocalNotification;
    /// <summary>
    /// Filled with fifteen fixed display names by InitAwardSceneNpcNameInfo and exposed unchanged
    /// through CharacterNpcNames.
    /// </summary>
    private List<string> mCharacterNpcNames;
    public GameStoreType mCurStoreType;
    /// <summary>
    /// In-memory copies of the session counters. initFlurryData loads them, and each property
    /// setter writes the new value straight back to PlayerPrefs.
    /// </summary>
    private int mSessionNumber;
    private float mGameDuration;
    private int mEntriesCount;
    /// <summary>
    /// Main category → sub category → UI category name. Nearly every dress-related table and the
    /// role base dresses look up their string keys through this map, so it must be built before
    /// them.
    /// </summary>
    private Dictionary<GameDressMainCategory, Dictionary<GameDressSubCategory, string>> mDressCategoryStepInfos;
    private GameDressMainCategory[] mDressCategoryStepOrders;
    /// <summary>
    /// UI category names whose selection may be cleared. They are taken from
    /// mDressCategoryStepInfos, so they always match the names used elsewhere.
    /// </summary>
    private HashSet<string> mDressAllowCleanUICategories;
    private List<string> mDressSupportChangeColorCategories;
    private string mDressColorSliderDefaultPalette;
    /// <summary>
    /// UI category name → palette resource path. Categories without an entry fall back to
    /// mDressColorSliderDefaultPalette.
    /// </summary>
    private Dictionary<string, string> mDressColorSliderPalettes;
    /// <summary>
    /// UI category name → Vector2 read by GetIconInfo. Names without an entry give a zero vector.
    /// </summary>
    private Dictionary<string, Vector2> mDressIconInfo;
    /// <summary>
    /// Feed item tables built in InitFeedCategoryDatas: UI button data, prefab node names, strength
    /// amounts, main-category membership and gift sprites.
    /// </summary>
    private Dictionary<GameFeedCategory, GameFeedDragFrameButtonData> mFeedCategoryDatas;
    private Dictionary<GameFeedCategory, string> mInteractionPrefabName;
    private Dictionary<GameFeedCategory, GameInteractionAddStrengthData> mInteractionAddStrengthDatas;
    private Dictionary<GameFeedMainCategory, List<GameFeedCategory>> mMainCategoryInfos;
    private Dictionary<GameFeedCategory, string> mCategoryGiftSpriteNames;
    /// <summary>
    /// Categories treated as food. RandomFoodCategory, FeedReleaseAllRemainingCountsLimitation and
    /// FeedAllCountsLimitationIsReleased iterate this list, so Gift and the outdoor items are
    /// outside those three.
    /// </summary>
    private List<GameFeedCategory> mFoodCategorys;
    /// <summary>
    /// Starting counts used when nothing is stored. int.MaxValue means unlimited, and every
    /// category listed here starts at that value.
    /// </summary>
    private Dictionary<GameFeedCategory, int> mCategoryDefaultCounts;
    /// <summary>
    /// Live counts. Gift and indoor items go in the indoor map, which is loaded from and saved to
    /// PlayerPrefs. Outdoor items go in the outdoor map, which is rebuilt from defaults on each
    /// load and only changed in memory.
    /// </summary>
    private Dictionary<GameFeedCategory, int> mCategoryIndoorRemainingCounts;
    private Dictionary<GameFeedCategory, int> mCategoryOutdoorRemainingCounts;
    /// <summary>
    /// Single named clips per animation type, plus clip lists for sequences. Both are filled in
    /// InitFlyRaceHospitalSceneAnimData.
    /// </summary>
    private Dictionary<GameCharacterAnimType, GameSceneSimpleAnimData> mGameSceneAnimDatas;
    private Dictionary<GameCharacterAnimType, List<GameSceneSimpleAnimData>> mGameScenePlayerAnimDatas;
    /// <summary>
    /// Per-type audio lookups used by GameSceneAudioClipData and GameSceneAudioClipListDatas, and
    /// the three per-scene audio lists returned whole.
    /// </summary>
    private Dictionary<GameAudioClipType, GameSceneSimpleAudioData> mGameSceneAudioClipDatas;
    private Dictionary<GameAudioClipType, List<GameSceneSimpleAudioData>> mGameSceneAudioClipListData;
    private List<GameSceneSimpleAudioData> mRaceSceneAudioClipDatas;
    private List<GameSceneSimpleAudioData> mHospitalSceneAudioClipDatas;
    private List<GameSceneSimpleAudioData> mShowerSceneAudioClipDatas;
    /// <summary>
    /// Record version read from PlayerPrefs before UpdateRecordVersion rewrites it. It is -1 when
    /// no version was stored, which RecordIsNewInstalled treats as a fresh install.
    /// </summary>
    private int mLoadedRecordVersion;
    private int mGoldCoinCount;
    private bool mIsFirstCheckNewVersion;
    /// <summary>
    /// Role tables keyed by role index 0..3. mCurSelectRoleIndex picks the entry used by the
    /// getCur... helpers.
    /// </summary>
    private Dictionary<int, string> mRoleButtonName;
    private Dictionary<int, Dictionary<string, string>> mRoleBaseDress;
    private Dictionary<int, string> mRoleBaseSkin;
    private Dictionary<int, string> mRoleName;
    private int mCurSelectRoleIndex;
    /// <summary>
    /// Role index → obtained flag. initRoleStore sets all four to true, and UnlockRole sets or adds
    /// an entry and persists it.
    /// </summary>
    private Dictionary<int, bool> mRoleLimitation;
    /// <summary>
    /// Scene → allowed flag. Scenes absent from this map count as allowed in
    /// IsSceneReleasedAllowEnter, and InitStoreProductInfos resets the map each Init.
    /// </summary>
    private Dictionary<GameSceneId, bool> mSceneAllowEnterLimitation;
    private bool mAdsIsRemoved;
    /// <summary>
    /// Store products in display order and products kept off the list. LoadRecord calls
    /// LoadPurchaseStatus on every entry of both.
    /// </summary>
    private List<TallenorStoreProductItemData> mStoreProductDatas;
    private Dictionary<GameStoreProductId, TallenorStoreProductItemData> mHiddenProductDatas;
    /// <summary>
    /// Stage and award positions. InitPostionInfo fills them, scaling the x offsets by
    /// enterscenePos, which depends on the screen aspect ratio.
    /// </summary>
    public Vector3[] mEnterScectInitPos;
    public Vector3[] mStagePos;
    public Vector3[] mLevelStagePos;
    public Vector3 mAwardEnterPos;
    public Vector3[] mAwardPos;
    public Vector3 mGetAwardPos;
    public TallenorRoleIdleAnimData animCharacterVoteHappy;
    public TallenorRoleIdleAnimData animCharacterVoteLose;
    public TallenorRoleIdleAnimData animCharactergGetCup1;
    public TallenorRoleIdleAnimData animCharactergGetCup2;
    public TallenorRoleIdleAnimAudioData mAddScoreAudioData;
    public TallenorRoleIdleAnimAudioData mAddScoreOverAudioData;
    private List<string> mSkinLists;
    public List<string> mPonysName;
    private bool mIsFirstEnterVoteScene;
    /// <summary>
    /// The last two results of IsPonyGertAward, oldest first, with 1 for an award. Both start at
    /// the int default 0.
    /// </summary>
    private int oneFontResult;
    private int towFontResult;
    /// <summary>
    /// Appended to a key name before hashing it to form the key of its verification entry.
    /// </summary>
    private string mVerificationSuffix = "_verification";
    /// <summary>
    /// Base key names. Most of them are hashed with GetHashCode before use as PlayerPrefs keys, so
    /// the stored keys are numbers as text, not these strings.
    /// </summary>
    private string mInvitationRemainngTimesKey = "invitation_remaining_times";
    private string mDailyPresentLastDayKey = "daily_present_last_date";
    /// <summary>
    /// Starts true, but the UserSelectDUPopupV getter overwrites it from PlayerPrefs. A missing key
    /// reads as 0, so the first read returns false.
    /// </summary>
    private bool mUserSelectDUPopupV = true;
    /// <summary>
    /// Session-only flag with no PlayerPrefs backing. setCanShowInvitation and saveInvitationData
    /// set it, and getCanShowInvitation returns false while it is false.
    /// </summary>
    private bool isCanShowInvitation = true;
    private string mRecordVersionKey = "record_version";
    private string mRoleNameKey = "RoleNameKey";
    private string mLockRoleStateKey = "lock_Role";
    private string mSceneAllowEnterKey = "scene_allow_enter_id";
    private string mRemoveAdsStateKey = "remove_ads";

    #region 人物公共动画配置信息
    /// <summary>
    /// Builds every shared clip descriptor, pose list and player object. Init calls it before
    /// InitDressConfigurationInfos because that method passes mCharacterDressPoseAnimPlayerData to
    /// the dress asset manager, and a null there would be stored instead.
    /// </summary>
    private void InitMainCharacerInfos() {
        mCharacterBasicIdleAnimData = new TallenorRoleIdleAnimData("idle", null, null);

        // 玩偶中待机界面动画信息
        animCharacterInteractionIdleToSleep = new TallenorRoleIdleAnimData("sleep_01", null, null);
        // The second constructor argument attaches an audio cue to the clip. The extra true flag
        // on the audio object appears only on a few entries here and in the audio list below.
        animCharacterInteractionSleep = new TallenorRoleIdleAnimData("sleep_02", new TallenorRoleIdleAnimAudioData("2.13", true), null);
        animCharacterInteractionSleepToEnd = new TallenorRoleIdleAnimData("sleep_03", null, null);
        animCharacterInteractionSleepEndToIdle = new TallenorRoleIdleAnimData("sleep_04", null, null);

        animCharacterInteractionShyAfterKiss = new TallenorRoleIdleAnimData("interaction_01", null, null);
        animCharacterInteractionDizzyAfterLove = new TallenorRoleIdleAnimData("interaction_02", null, null);
        animCharacterInteractionShakeHead = new TallenorRoleIdleAnimData("interaction_03", null, null);

        // The play clips run in pairs with their transitions: balloon play then fright, and nozzle
        // in, loop and out. Callers chain the matching fields themselves, because nothing here
        // links one descriptor to the next.
        animCharacterInteractionPlayingBalloon = new TallenorRoleIdleAnimData("play_01", new TallenorRoleIdleAnimAudioData("2.11"), null);
        animCharacterInteractionBalloonFright = new TallenorRoleIdleAnimData("play_02", new TallenorRoleIdleAnimAudioData("5.13"), null);
        animCharacterInteractionIdleToNozzle = new TallenorRoleIdleAnimData("play_03", null, null);
        animChatacterInteractionPlayingNozzle = new TallenorRoleIdleAnimData("play_04", new TallenorRoleIdleAnimAudioData("5.14", true), null);
        animCharacterInteractionNozzleToIdle = new TallenorRoleIdleAnimData("play_05", null, null);
        animCharacterInteractionWhistle = new TallenorRoleIdleAnimData("whistle", new TallenorRoleIdleAnimAudioData("5.18"), null);

        animCharacterInteractionToyball = new TallenorRoleIdleAnimData("playball", new TallenorRoleIdleAnimAudioData("5.19"), null);
        // The fly sequence is split into take-off, flying, rise, two airborne clips and a return
        // to idle. FlyToSky reuses the "party_gift" clip name instead of a takeoff clip.
        animCharacterInteractionIdleToFly = new TallenorRoleIdleAnimData("takeoff_01", null, null);
        animCharacterInteractionFlying = new TallenorRoleIdleAnimData("takeoff_02", null, null);
        animCharacterInteractionFlyToSky = new TallenorRoleIdleAnimData("party_gift", null, null);
        animCharacterInteractionSkying1 = new TallenorRoleIdleAnimData("fly_01", null, null);
        animCharacterInteractionSkying2 = new TallenorRoleIdleAnimData("fly_02", null, null);
        animCharacterInteractionSkyToIdle = new TallenorRoleIdleAnimData("takeoff_04", null, null);

        animCharacterInteractionThinkPrompt = new TallenorRoleIdleAnimData("think", null, null);
        animCharacterInteractionDance1 = new TallenorRoleIdleAnimData("dance_01", null, null);
        animCharacterInteractionDance2 = new TallenorRoleIdleAnimData("dance_02", null, null);
        animCharacterInteractionDance3 = new TallenorRoleIdleAnimData("dance_03", null, null);
        animCharacterInteractionDance4 = new TallenorRoleIdleAnimData("dance_04", null, null);
        // The clip numbering runs in reverse here: entering the dance uses dance_06 and leaving it
        // uses dance_05.
        animCharacterInteractionIdleToDance = new TallenorRoleIdleAnimData("dance_06", null, null);
        animCharacterInteractionDanceToIdle = new TallenorRoleIdleAnimData("dance_05", null, null);
        // Reuses the dress_04 clip with its own audio cue and an explicit false flag, separate
        // from the dress_04 entries in the pose lists.
        animCharacterHappyJump = new TallenorRoleIdleAnimData("dress_04", new TallenorRoleIdleAnimAudioData("5.01", false), null);
        animCharacterInteractionTrumpet = new TallenorRoleIdleAnimData("party_trumpet", new TallenorRoleIdleAnimAudioData("7.21"), null);
        animCharacterInteractionHeadset = new TallenorRoleIdleAnimData("party_headset", new TallenorRoleIdleAnimAudioData("7.05"), null);
        animCharacterInteractionBook = new TallenorRoleIdleAnimData("party_book", new TallenorRoleIdleAnimAudioData("7.04"), null);
        animCharacterInteractionDummy = new TallenorRoleIdleAnimData("party_dummy", new TallenorRoleIdleAnimAudioData("7.14"), null);
        animCharacterInteractionDraw = new TallenorRoleIdleAnimData("party_draw", new TallenorRoleIdleAnimAudioData("7.13"), null);
        animCharacterInteractionMirror = new TallenorRoleIdleAnimData("party_mirror", new TallenorRoleIdleAnimAudioData("7.15"), null);
        // Two camera descriptors with different clip names and audio cues, one per stage of the
        // camera interaction.
        animCharacterInteractionmCamera_01 = new TallenorRoleIdleAnimData("party_camera_001", new TallenorRoleIdleAnimAudioData("7.22"), null);
        animCharacterInteractionmCamera_02 = new TallenorRoleIdleAnimData("party_camera", new TallenorRoleIdleAnimAudioData("7.20"), null);
        animCharacterInteractionmKiss = new TallenorRoleIdleAnimData("party_kiss", new TallenorRoleIdleAnimAudioData("7.17"), null);

        // 人物走路、飞、跑动画名称
        animCharacterWalk = new TallenorRoleIdleAnimData("run_walk", null, null);
        animCharacterRun = new TallenorRoleIdleAnimData("race_run", null, null);
        animCharacterJump = new TallenorRoleIdleAnimData("race_jump", null, null);
        animCharacterFlySpeed = new TallenorRoleIdleAnimData("speed", null, null);

        // 动作配音配置
        animWhistleAudioData = new TallenorRoleIdleAnimAudioData("2.10");
        animCharacterKissedAudioData = new TallenorRoleIdleAnimAudioData("2.07");
        animCharacterHeartedAudioData = new TallenorRoleIdleAnimAudioData("2.08");
        animNozzleSprayingAudioData = new TallenorRoleIdleAnimAudioData("2.12", true);
        animGroundTrinketAudioData = new TallenorRoleIdleAnimAudioData("1.06");
        animCharacterFrightAudioData = new TallenorRoleIdleAnimAudioData("5.13");
        animHitGroundAudioData = new TallenorRoleIdleAnimAudioData("1.01");
        animStrokeHeadAudioData = new TallenorRoleIdleAnimAudioData("5.07", true);
        animStrokeBodyAudioData = new TallenorRoleIdleAnimAudioData("5.08");
        animFullStrengthAudioData = new TallenorRoleIdleAnimAudioData("2.19");
        animSwiftScreenAudioData = new TallenorRoleIdleAnimAudioData("2.21");
        animRadioDanceAudioData = new TallenorRoleIdleAnimAudioData("5.25");
        animTonyballAudioData = new TallenorRoleIdleAnimAudioData("5.26");
        animStrokeSceneAudioData = new TallenorRoleIdleAnimAudioData("5.27", true);
        animGotoBedAudioData = new TallenorRoleIdleAnimAudioData("5.28");

        // 装扮时人物对应动作(索引为与装扮界面中动画选择按钮的一一对应关系)
        mCharacterDressPoseAnimDatas = new List<TallenorRoleIdleAnimData>();
        mCharacterDressPoseAnimDatas.Add(new TallenorRoleIdleAnimData("dress_01", new TallenorRoleIdleAnimAudioData("5.01"), null));
        mCharacterDressPoseAnimDatas.Add(new TallenorRoleIdleAnimData("dress_02", new TallenorRoleIdleAnimAudioData("5.02"), null));
        mCharacterDressPoseAnimDatas.Add(new TallenorRoleIdleAnimData("dress_03", new TallenorRoleIdleAnimAudioData("5.03"), null));
        mCharacterDressPoseAnimDatas.Add(new TallenorRoleIdleAnimData("dress_04", new TallenorRoleIdleAnimAudioData("5.04"), null));
        mCharacterDressPoseAnimDatas.Add(new TallenorRoleIdleAnimData("dress_05", new TallenorRoleIdleAnimAudioData("5.20"), null));

        // 美化时人物对应动作
        mCharacterMakePoseAnimDatas = new List<TallenorRoleIdleAnimData>();
        mCharacterMakePoseAnimDatas.Add(new TallenorRoleIdleAnimData("makeup_01", new TallenorRoleIdleAnimAudioData(string.Empty), null));
        mCharacterMakePoseAnimDatas.Add(new TallenorRoleIdleAnimData("makeup_02", new TallenorRoleIdleAnimAudioData("7.01"), null));
        mCharacterMakePoseAnimDatas.Add(new TallenorRoleIdleAnimData("makeup_03", new TallenorRoleIdleAnimAudioData("7.02"), null));
        mCharacterMakePoseAnimDatas.Add(new TallenorRoleIdleAnimData("makeup_04", new TallenorRoleIdleAnimAudioData("7.03"), null));

        // 人物选择界面过渡动作
        mCharacterRolePoseAnimDatas = new List<TallenorRoleIdleAnimData>();
        mCharacterRolePoseAnimDatas.Add(new TallenorRoleIdleAnimData("dress_01", null, null));
        mCharacterRolePoseAnimDatas.Add(new TallenorRoleIdleAnimData("dress_02", null, null));
        mCharacterRolePoseAnimDatas.Add(new TallenorRoleIdleAnimData("dress_03", null, null));
        mCharacterRolePoseAnimDatas.Add(new TallenorRoleIdleAnimData("dress_04", null, null));
        mCharacterRolePoseAnimDatas.Add(new TallenorRoleIdleAnimData("dress_05", null, null));

        // 游戏喂养时玩偶与待机界面相同
        mCharacterFeedPoseAnimDatas = new List<TallenorRoleIdleAnimData>(mCharacterDressPoseAnimDatas);
        // 游戏喂食界面玩偶过渡动画范围
        mCharacterFeedPoseAnimDatas.Add(new TallenorRoleIdleAnimData("dress_04", new TallenorRoleIdleAnimAudioData("5.04"), null));


        // 玩偶在封面摄影界面的动画
        mCharacterPhotoPoseAnimDatas = new List<TallenorRoleIdleAnimData>(mCharacterDressPoseAnimDatas);
        mCharacterPhotoPoseAnimDatas.Add(new TallenorRoleIdleAnimData("idle", new TallenorRoleIdleAnimAudioData(string.Empty), null));

        // 玩偶在PK界面的动画
        mCharacterVotePoseAnimDatas = new List<TallenorRoleIdleAnimData>();
        mCharacterVotePoseAnimDatas.Add(new TallenorRoleIdleAnimData("party_photo-01", new TallenorRoleIdleAnimAudioData(string.Empty), null));
        mCharacterVotePoseAnimDatas.Add(new TallenorRoleIdleAnimData("party_photo-02", new TallenorRoleIdleAnimAudioData(string.Empty), null));

        // 玩偶在待机界面的睡觉动画范围
        mCharacterSleepPoseAnimDatas = new List<TallenorRoleIdleAnimData>();
        mCharacterSleepPoseAnimDatas.Add(animCharacterInteractionSleep);

        // 玩偶待机界面装扮的空闲动画播放器数据
        mCharacterDressPoseAnimPlayerData =
            new TallenorRoleIdleAnimPlayerData(TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialRandomDifferently, 0.4f,
                                           mCharacterBasicIdleAnimData, mCharacterDressPoseAnimDatas, null, null);

        // 玩偶待机界面化妆的空闲动画播放器数据
        mCharacterMakePoseAnimPlayerData =
            new TallenorRoleIdleAnimPlayerData(TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialRandom, 0.4f,
                                           mCharacterBasicIdleAnimData, mCharacterMakePoseAnimDatas, null, null);

        // 玩偶在人物选择界面的空闲动画播放器数据
        mCharacterRolePoseAnimPlayerData =
            new TallenorRoleIdleAnimPlayerData(TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialRandomDifferently, 0.4f,
                                         mCharacterBasicIdleAnimData, mCharacterRolePoseAnimDatas, null, null);
        
        // 玩偶在游戏喂食界面时空闲动画播放器数据
        mCharacterFeedPoseAnimPlayerData =
            new TallenorRoleIdleAnimPlayerData(TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialRandomDifferently, 0.4f,
                                           mCharacterBasicIdleAnimData, mCharacterFeedPoseAnimDatas, null, null);
        
        // 玩偶在待机界面中睡觉的动画播放器数据
        mCharacterSleepPoseAnimPlayerData =
            new TallenorRoleIdleAnimPlayerData(TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialRandomDifferently, 0.5f,
                                           null, mCharacterSleepPoseAnimDatas, null, null);
        // Contest photo player built from the six-entry photo list in the same mode and with the
        // same number as the dress player.
        mCharacterPhotoPoseAnimPlayerData =
            new TallenorRoleIdleAnimPlayerData(TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialRandomDifferently, 0.4f,
                                           mCharacterBasicIdleAnimData, mCharacterPhotoPoseAnimDatas, null, null);

        // 玩偶在PK界面可用的动画播放器数据
        mCharacterVotePoseAnimPlayerData =
            new TallenorRoleIdleAnimPlayerData(TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialRandomDifferently, 0.4f,
                                           mCharacterBasicIdleAnimData, mCharacterVotePoseAnimDatas, null, null);

        // 玩偶吃食物时动画范围
        mCharacterEatFoodAnimPlayerDatas = new Dictionary<GameFeedCategory, TallenorRoleIdleAnimPlayerData>();
        // Each eat player is built with only a base clip and null lists. Grass and Water share the
        // eat_01 clip but carry different audio cues, and Gift, Lemon and Lolly use their own clip
        // names.
        TallenorRoleIdleAnimPlayerData vEatAnimPlayerData = null;
        vEatAnimPlayerData = new TallenorRoleIdleAnimPlayerData(TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialRandomDifferently, 0.0f,
                                                            new TallenorRoleIdleAnimData("eat_01", new TallenorRoleIdleAnimAudioData("2.01"), null), null, null, null);
        // Dictionary.Add throws ArgumentException on a duplicate key, so each category may appear
        // only once in this block, and InitMainCharacerInfos can run only once per instance.
        mCharacterEatFoodAnimPlayerDatas.Add(GameFeedCategory.Grass, vEatAnimPlayerData);
        vEatAnimPlayerData = new TallenorRoleIdleAnimPlayerData(TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialRandomDifferently, 0.0f,
                                                            new TallenorRoleIdleAnimData("eat_01", new TallenorRoleIdleAnimAudioData("2.02"), null), null, null, null);
        mCharacterEatFoodAnimPlayerDatas.Add(GameFeedCategory.Water, vEatAnimPlayerData);
        vEatAnimPlayerData = new TallenorRoleIdleAnimPlayerData(TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialRandomDifferently, 0.0f,
                                                            new TallenorRoleIdleAnimData("eat_02", new TallenorRoleIdleAnimAudioData("2.03"), null), null, null, null);
        mCharacterEatFoodAnimPlayerDatas.Add(GameFeedCategory.Carrot, vEatAnimPlayerData);
        vEatAnimPlayerData = new TallenorRoleIdleAnimPlayerData(TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialRandomDifferently, 0.0f,
                                                            new TallenorRoleIdleAnimData("eat_03", new TallenorRoleIdleAnimAudioData("2.05"), null), null, null, null);
        mCharacterEatFoodAnimPlayerDatas.Add(GameFeedCategory.Icecream, vEatAnimPlayerData);
        vEatAnimPlayerData = new TallenorRoleIdleAnimPlayerData(TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialRandomDifferently, 0.0f,
                                                            new TallenorRoleIdleAnimData("eat_04", new TallenorRoleIdleAnimAudioData("2.04"), null), null, null, null);
        mCharacterEatFoodAnimPlayerDatas.Add(GameFeedCategory.Grape, vEatAnimPlayerData);
        vEatAnimPlayerData = new TallenorRoleIdleAnimPlayerData(TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialRandomDifferently, 0.0f,
                                                            new TallenorRoleIdleAnimData("gift", new TallenorRoleIdleAnimAudioData("5.17"), null), null, null, null);
        mCharacterEatFoodAnimPlayerDatas.Add(GameFeedCategory.Gift, vEatAnimPlayerData);
        vEatAnimPlayerData = new TallenorRoleIdleAnimPlayerData(TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialRandomDifferently, 0.0f,
                                                            new TallenorRoleIdleAnimData("lemon", new TallenorRoleIdleAnimAudioData("5.15"), null), null, null, null);
        mCharacterEatFoodAnimPlayerDatas.Add(GameFeedCategory.Lemon, vEatAnimPlayerData);
        vEatAnimPlayerData = new TallenorRoleIdleAnimPlayerData(TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialRandomDifferently, 0.0f,
                                                            new TallenorRoleIdleAnimData("lolly", new TallenorRoleIdleAnimAudioData("5.16"), null), null, null, null);
        mCharacterEatFoodAnimPlayerDatas.Add(GameFeedCategory.Lolly, vEatAnimPlayerData);
        vEatAnimPlayerData = new TallenorRoleIdleAnimPlayerData(TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialRandomDifferently, 0.0f,
                                                            new TallenorRoleIdleAnimData("eat08", new TallenorRoleIdleAnimAudioData("7.10"), null), null, null, null);
        mCharacterEatFoodAnimPlayerDatas.Add(GameFeedCategory.Apple, vEatAnimPlayerData);
        vEatAnimPlayerData = new TallenorRoleIdleAnimPlayerData(TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialRandomDifferently, 0.0f,
                                                            new TallenorRoleIdleAnimData("eat09", new TallenorRoleIdleAnimAudioData("7.11"), null), null, null, null);
        mCharacterEatFoodAnimPlayerDatas.Add(GameFeedCategory.Cake, vEatAnimPlayerData);
        vEatAnimPlayerData = new TallenorRoleIdleAnimPlayerData(TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialRandomDifferently, 0.0f,
                                                            new TallenorRoleIdleAnimData("eat10", new TallenorRoleIdleAnimAudioData("7.12"), null), null, null, null);
        mCharacterEatFoodAnimPlayerDatas.Add(GameFeedCategory.Cookies, vEatAnimPlayerData);


        // 玩偶吃掉食物后到达吃完的动画状态
        mFoodIsEatedAnimDatas = new Dictionary<GameFeedCategory, TallenorRoleIdleAnimData>();
        mFoodIsEatedAnimDatas.Add(GameFeedCategory.Grass, new TallenorRoleIdleAnimData("home_hay_001", null, null));
        mFoodIsEatedAnimDatas.Add(GameFeedCategory.Carrot, new TallenorRoleIdleAnimData("home_carrot_001", null, null));
        mFoodIsEatedAnimDatas.Add(GameFeedCategory.Icecream, new TallenorRoleIdleAnimData("home_Icecream_001", null, null));
        mFoodIsEatedAnimDatas.Add(GameFeedCategory.Grape, new TallenorRoleIdleAnimData("home_grape_001", null, null));
        mFoodIsEatedAnimDatas.Add(GameFeedCategory.Water, new TallenorRoleIdleAnimData("home_bucket_001", null, null));
        mFoodIsEatedAnimDatas.Add(GameFeedCategory.Gift, new TallenorRoleIdleAnimData("indoor_box_003", null, null));
        mFoodIsEatedAnimDatas.Add(GameFeedCategory.Lemon, new TallenorRoleIdleAnimData("indoor_lemon_001", null, null));
        mFoodIsEatedAnimDatas.Add(GameFeedCategory.Lolly, new TallenorRoleIdleAnimData("indoor_lolly_001", null, null));
        mFoodIsEatedAnimDatas.Add(GameFeedCategory.Apple, new TallenorRoleIdleAnimData("Take 001", null, null));
        mFoodIsEatedAnimDatas.Add(GameFeedCategory.Cake, new TallenorRoleIdleAnimData("Take 001", null, null));
        mFoodIsEatedAnimDatas.Add(GameFeedCategory.Cookies, new TallenorRoleIdleAnimData("Take 001", null, null));

        #region 抚摸动画
        // 抚摸动画分为四段：玩偶阶段性的动画段落
        animIdleToStrokeBody = new TallenorRoleIdleAnimData("stroke_01", null, null);
        animStrokeBody = new TallenorRoleIdleAnimData("stroke_02", null, null);
        animStrokeBodyToIdle = new TallenorRoleIdleAnimData("stroke_03", null, null);
        animStrokeBodyToLongStroke = new TallenorRoleIdleAnimData("stroke_04", null, null);
        animLongStroke = new TallenorRoleIdleAnimData("stroke_05", null, null);
        animLongStrokeToIdle = new TallenorRoleIdleAnimData("stroke_06", null, null);
        #endregion
    }
    #endregion

    #region 人物公共动画播放器数据

    /// <summary>
    /// Fixed bone name returned to callers as a constant.
    /// </summary>
    public string CharacterRootBoneName { get { return "pony_bone"; } }
    
    // 玩偶待机界面装扮的空闲动画播放器数据
    public TallenorRoleIdleAnimPlayerData CharacterDressPoseAnimPlayerData { get { return mCharacterDressPoseAnimPlayerData; } }
    // 玩偶待机界面装扮的空闲动画播放器数据
    public TallenorRoleIdleAnimPlayerData CharacterMakePoseAnimPlayerData { get { return mCharacterMakePoseAnimPlayerData; } }
    // 玩偶在人物选择界面的空闲动画播放器数据
    public TallenorRoleIdleAnimPlayerData CharacterRolePoseAnimPlayerData { get { return mCharacterRolePoseAnimPlayerData; } }
    // 玩偶在PK界面的空闲动画播放器数据
    public TallenorRoleIdleAnimPlayerData CharacterVoteAnimPlayerData { get { return mCharacterVotePoseAnimPlayerData; } }
    // 玩偶在游戏喂食界面时空闲动画播放器数据
    public TallenorRoleIdleAnimPlayerData CharacterFeedPoseAnimPlayerData { get { return mCharacterFeedPoseAnimPlayerData; } }
    // 玩偶在待机界面中睡觉的动画播放器数据
    public TallenorRoleIdleAnimPlayerData CharacterSleepPoseAnimPlayerData { get { return mCharacterSleepPoseAnimPlayerData; } }
    // 玩偶在待机界面中拍照的动画播放器数据
    public TallenorRoleIdleAnimPlayerData CharacterPhotoPoseAnimPlayerData { get { return mCharacterPhotoPoseAnimPlayerData; } }
    // 玩偶吃食物时动画动画播放器数据
    public TallenorRoleIdleAnimPlayerData GetCharacterEatFoodAnimPlayerData(GameFeedCategory pCategory) {
        // Returns null for categories without an eat player, such as the outdoor party items, so
        // callers must check before use.
        if (!mCharacterEatFoodAnimPlayerDatas.ContainsKey(pCategory)) { return null; }
        return mCharacterEatFoodAnimPlayerDatas[pCategory];
    }
    // 玩偶吃掉食物后到达吃完的动画状态
    public TallenorRoleIdleAnimData GetFoodIsEatedAnimData(GameFeedCategory pCategory) {
        // Null for categories not in mFoodIsEatedAnimDatas, for example Gift's neighbours Trumpet
        // or Stroke.
        if (!mFoodIsEatedAnimDatas.ContainsKey(pCategory)) { return null; }
        return mFoodIsEatedAnimDatas[pCategory];
    }

    #endregion

    #region 背景音乐相关配置信息
    
    // 获取背景音乐信息
    public GameBgMusicContentInfo BgMusicResourceName(GameBgMusicType pMusicType) {
        // Null when the type has no entry. The next check also returns null for a null or empty
        // array.
        if (!mBgMusicResNamess.ContainsKey(pMusicType)) { return null; }
        GameBgMusicContentInfo[] vBgMusicInfos = mBgMusicResNamess[pMusicType];
        if (vBgMusicInfos == null || vBgMusicInfos.Length <= 0) { return null; }
        // A single track is returned directly without calling the random generator.
        if (vBgMusicInfos.Length == 1) { return vBgMusicInfos[0]; }
        // UnityEngine.Random.Range(int, int) excludes the upper bound. With three tracks it
        // returns index 0, 1 or 2, so the last track can be chosen and the index never runs past
        // the array.
        return vBgMusicInfos[Random.Range(0, vBgMusicInfos.Length)];
    }

    // 初始化不同场景对应的背景音乐文件名称
    private void InitBgMusicInfos() {
        // Five music types, each with one track and the same 1.0f second argument. Adding more
        // entries to an array turns on the random pick above.
        mBgMusicResNamess = new Dictionary<GameBgMusicType, GameBgMusicContentInfo[]>();
        mBgMusicResNamess.Add(GameBgMusicType.Activities, 
                            new GameBgMusicContentInfo[] { new GameBgMusicContentInfo("pony_activities_music", 1.0f) });
        mBgMusicResNamess.Add(GameBgMusicType.Contest, 
                            new GameBgMusicContentInfo[] { new GameBgMusicContentInfo("pony_contest_music", 1.0f) });
        mBgMusicResNamess.Add(GameBgMusicType.Cover, 
                            new GameBgMusicContentInfo[] { new GameBgMusicContentInfo("pony_cover_music", 1.0f) });
        mBgMusicResNamess.Add(GameBgMusicType.Map, 
                            new GameBgMusicContentInfo[] { new GameBgMusicContentInfo("pony_map_music", 1.0f) });
        mBgMusicResNamess.Add(GameBgMusicType.Race, 
                            new GameBgMusicContentInfo[] { new GameBgMusicContentInfo("pony_race_music", 1.0f) });
    }
    #endregion

    //------------------------------

    #region 封面拍照动画信息

    private void InitTakePhotoAnim() {
        // Single clip descriptor for the cover-photo shot, exposed as the public field
        // mTakePhotoAnim.
        mTakePhotoAnim = new TallenorRoleIdleAnimData("party_shot put", null, null);      
    }

    #endregion

    //------------------------------

    #region 本地消齐Id
    public int LocalNotificationId 
    {
        // Reads PlayerPrefs on every access. PlayerPrefs.GetInt returns 0 for a missing key, so an
        // id that was never set reads as 0.
        get {
			mLocalNotificationId = PlayerPrefs.GetInt("mLocalNotificationId");
			return mLocalNotificationId;
		}
		// Writes the id without calling PlayerPrefs.Save, so it stays unflushed until something
		// else saves.
		set {
			mLocalNotificationId = value;
			PlayerPrefs.SetInt("mLocalNotificationId", mLocalNotificationId);
		}
	}
    #endregion

    #region 第一次打开邀请码key 
    public bool FristOpenInvite
    {
        // Checks only whether the key exists, not its stored value. After the first assignment of
        // either true or false, the getter returns false.
        get {
            return !(PlayerPrefs.HasKey("mFristOpenInvite"));
		}
		set {
			// Stores 1 or 0, then SaveRecord flushes PlayerPrefs so the key's existence survives a
			// restart.
			PlayerPrefs.SetInt("mFristOpenInvite",value?1:0);

            SaveRecord();
        }
	}
    #endregion

    #region 用户是否选择了DU弹窗，’不再提示‘，key
    public bool UserSelectDUPopupV
    {
        // Reloads the flag from PlayerPrefs on every read. A stored 1 gives true; anything else,
        // including a missing key, gives false.
        get {
            mUserSelectDUPopupV = PlayerPrefs.GetInt("mUserSelectDUPopupV") == 1 ? true : false;
            return mUserSelectDUPopupV;
        }
        set {
            mUserSelectDUPopupV = value;
            // Persists 1 or 0 without flushing. The getter reads the in-memory PlayerPrefs state,
            // so the new value is visible at once in this session.
            PlayerPrefs.SetInt("mUserSelectDUPopupV", mUserSelectDUPopupV ? 1 : 0);
        }
    }
    #endregion

    #region 第三个场景key

    public bool ThirdSceneEntry
    {
        get
        {
            // Same pattern as FristOpenInvite: true until any value has been stored under the key,
            // false afterwards whatever that value was.
            return !PlayerPrefs.HasKey("mThirdSceneEntry");
        }
        set
        {
            PlayerPrefs.SetInt("mThirdSceneEntry", value ? 1 : 0);
            SaveRecord();
        }
    }

    #endregion

    #region 数据文件获取

    /// <summary>
    /// Creates the instance on first access but does not call Init. Callers must call Init once
    /// before using any table, or the dictionaries below are null.
    /// </summary>
    public static GameData SharedData { 
        get {
            if (mSharedInstance == null) {
                mSharedInstance = new GameData();
                // An empty prefix makes the EncryptionPrefix getter fetch the device UUID on first
                // read.
                mSharedInstance.mEncryptionPrefix = string.Empty;
            }
            return mSharedInstance;
        }
    }

    /// <summary>
    /// Builds every table and then loads saved state. The order below matters: each comment notes
    /// what a step needs from earlier ones.
    /// </summary>
    public void Init() {
        // 音乐信息
        InitBgMusicInfos();

        // 玩偶信息
        InitMainCharacerInfos();

        // 装扮产品组织配置信息
        InitDressUICategoryInfos();
        // Reads mDressCategoryStepInfos and mCharacterDressPoseAnimPlayerData, so it must follow
        // InitDressUICategoryInfos and InitMainCharacerInfos.
        InitDressConfigurationInfos();

        // 美化配置信息
        InitMakeConfigurationInfos();

        // 喂养产品组织信息
        InitFeedCategoryDatas();

        // 商店商品配置信息
        InitStoreProductInfos();

        // 场景 动画播放流程信息
        InitSceneAnimFlowInfos();

        // 签名动画配置信息
        InitSceneSignAnimInfos();

        // 颁奖场景Npc信息
        InitAwardSceneNpcNameInfo();

        // 跑步、飞行、医院场景消息
        InitFlyRaceHospitalSceneAnimData();

        // 赛车、医院、洗澡 场景音频
        InitRaceHospitalSPASceneAudioData();

        // 加载场景名
        InitSceneName();
        
        // 初始化 设备信息
        InitDeveiceInfoData();

        // 拍照动画存储
        InitTakePhotoAnim();

		// 角色数据
        initRoleData();

        // 角色限制
        initRoleStore();

        // Needs the scene table and store lists from InitStoreProductInfos and the feed tables
        // from InitFeedCategoryDatas, all built above. The role data is already built and does not
        // depend on it.
        LoadRecord();

        // Runs after loading. The positions depend only on the current screen size, not on saved
        // data.
        InitPostionInfo();

        // Reads the invitation display flags and may clear them based on the saved time, so it
        // follows LoadRecord, which has already restored the invitation count.
        initInvitationData();
        initFlurryData();
    }
	
    #region flurry

    private void initFlurryData()
    {
        // PlayerPrefs.GetInt and GetFloat return 0 for missing keys, so a first launch starts
        // every counter at 0.
        mSessionNumber = GetIntData(Flurry_SessionNumber);
        // Increments through the property, so the setter writes and saves the new number. A stored
        // 4 becomes 5 at once, so each Init counts one session.
        SessionNumber++;
        // Duration and entry count are only loaded here; other code changes them through their
        // setters.
        mGameDuration = GetFloatData(Flurry_GameDuration);
        mEntriesCount = GetIntData(Flurry_EntriesCount);
    }

    public int SessionNumber
    {
        get { return mSessionNumber; }
        set
        { 
            // Each setter updates the cached field, then SetIntData or SetFloatData writes the
            // value and flushes PlayerPrefs immediately.
            mSessionNumber = value;
            SetIntData(Flurry_SessionNumber, mSessionNumber);
        }
    }

    public float GameDuration
    {
        get { return mGameDuration; }
        set
        {
            mGameDuration = value;
            SetFloatData(Flurry_GameDuration, mGameDuration);
        }
    }

    public int EntriesCount
    {
        get { return mEntriesCount; }
        set
        {
            mEntriesCount = value;
            SetIntData(Flurry_EntriesCount, mEntriesCount);
        }
    }

    /// <summary>
    /// Static helpers that flush on every write. Unlike most setters in this class, a value written
    /// here survives an abrupt exit at once.
    /// </summary>
    public static void SetIntData(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Returns 0 when the key is absent, so a stored 0 cannot be told apart from no value.
    /// </summary>
    public static int GetIntData(string key)
    {
        return PlayerPrefs.GetInt(key);
    }

    public static void SetFloatData(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
        PlayerPrefs.Save();
    }

    public static float GetFloatData(string key)
    {
        return PlayerPrefs.GetFloat(key);
    }
    #endregion

    // 加密前缀信息
    public string EncryptionPrefix {
        // Lazily fills the prefix from the platform UUID. If that also returns an empty string,
        // the check repeats on the next read. Every verification value depends on this string, so
        // a different prefix on a later run makes the stored verification entries fail to match,
        // and each loader then falls back to its default.
        get {
            if (string.IsNullOrEmpty(mEncryptionPrefix)) { mEncryptionPrefix = TallenorPlatformSpecialSettings.UUID; }
            return mEncryptionPrefix;
        }
    }
    // 校验关键字后缀
    private string VerificationSuffix { get { return mVerificationSuffix; } }

    /// <summary>
    /// Fixed scene object and camera path names returned as constants.
    /// </summary>
    public string RedCarpetCarRootBoneName { get { return "limo_002"; } }

    public string RedCarpetInitCameraFollowPath { get { return "camera_motion_1_CarEnter"; } }

    public string RedCarpetInitCameraFocusPath { get { return "camera_focus_1_CarEnter"; } }

    /// <summary>
    /// Fifteen fixed display names in list order. Nothing here shuffles or deduplicates them.
    /// </summary>
    private void InitAwardSceneNpcNameInfo() {
        mCharacterNpcNames = new List<string>();
        mCharacterNpcNames.Add("Amy");
        mCharacterNpcNames.Add("Angelina");
        mCharacterNpcNames.Add("Anne");
        mCharacterNpcNames.Add("Ava");
        mCharacterNpcNames.Add("Emma");
        mCharacterNpcNames.Add("Isabella");
        mCharacterNpcNames.Add("Jennifer");
        mCharacterNpcNames.Add("Judi");
        mCharacterNpcNames.Add("Julia");
        mCharacterNpcNames.Add("Mania");
        mCharacterNpcNames.Add("Mary");
        mCharacterNpcNames.Add("Sally");
        mCharacterNpcNames.Add("Sandra");
        mCharacterNpcNames.Add("Sara");
        mCharacterNpcNames.Add("Sophie");
    }

    public List<string> CharacterNpcNames { get { return mCharacterNpcNames; } }

    /// <summary>
    /// Thirteen scene ids with their reporting names. GameSceneId.Photo has no entry, so
    /// getFlurrySceneName returns an empty string for it.
    /// </summary>
    private void InitSceneName() {
        mSceneName = new Dictionary<GameSceneId, string>();

        mSceneName.Add(GameSceneId.Map, "Map");
        mSceneName.Add(GameSceneId.Main, "Cover");
        mSceneName.Add(GameSceneId.RoleSelection, "Character");
        mSceneName.Add(GameSceneId.Dressup, "DressUp");
        mSceneName.Add(GameSceneId.Vote, "Contest");
        mSceneName.Add(GameSceneId.Makeup, "MakeUp");
        mSceneName.Add(GameSceneId.FeedIndoor, "Kitchen");
        mSceneName.Add(GameSceneId.Race, "Race");
        mSceneName.Add(GameSceneId.FeedOutdoor, "MainScene");
        mSceneName.Add(GameSceneId.Hospital, "Clinic");
        mSceneName.Add(GameSceneId.Shower, "Bathroom");
        mSceneName.Add(GameSceneId.CoverShoot, "CoverShoot");
        mSceneName.Add(GameSceneId.Store, "Store");
    }

    public string getFlurrySceneName(GameSceneId pSceneId) {
        // Checks presence before the Dressup special case, so a table without Dressup would return
        // an empty string even during the contest flow.
        if (!mSceneName.ContainsKey(pSceneId)) { return string.Empty; }
        // The Dressup scene is reported as "ContestDressUp" while mIsFlowToVote is set, and under
        // its table name otherwise.
        if (pSceneId == GameSceneId.Dressup && mIsFlowToVote) return "ContestDressUp";
        return mSceneName[pSceneId];
    }

    /// <summary>
    /// Every listed iPad generation maps to "iPad". Every iPhone and iPod touch generation,
    /// including the Unknown values, maps to "iPhone".
    /// </summary>
    private void InitDeveiceInfoData() {
        mTargetDeviceInfo = new Dictionary<DeviceGeneration, string>();
        mTargetDeviceInfo.Add(DeviceGeneration.iPad1Gen, "iPad");
        mTargetDeviceInfo.Add(DeviceGeneration.iPad2Gen, "iPad");
        mTargetDeviceInfo.Add(DeviceGeneration.iPad3Gen, "iPad");
        mTargetDeviceInfo.Add(DeviceGeneration.iPad4Gen, "iPad");
        mTargetDeviceInfo.Add(DeviceGeneration.iPadAir1, "iPad");
        mTargetDeviceInfo.Add(DeviceGeneration.iPadAir2, "iPad");
        mTargetDeviceInfo.Add(DeviceGeneration.iPadMini1Gen, "iPad");
        mTargetDeviceInfo.Add(DeviceGeneration.iPadMini2Gen, "iPad");
        mTargetDeviceInfo.Add(DeviceGeneration.iPadMini3Gen, "iPad");
        mTargetDeviceInfo.Add(DeviceGeneration.iPadUnknown, "iPad");
        mTargetDeviceInfo.Add(DeviceGeneration.iPhone, "iPhone");
        mTargetDeviceInfo.Add(DeviceGeneration.iPhone3G, "iPhone");
        mTargetDeviceInfo.Add(DeviceGeneration.iPhone3GS, "iPhone");
        mTargetDeviceInfo.Add(DeviceGeneration.iPhone4, "iPhone");
        mTargetDeviceInfo.Add(DeviceGeneration.iPhone4S, "iPhone");
        mTargetDeviceInfo.Add(DeviceGeneration.iPhone5, "iPhone");
        mTargetDeviceInfo.Add(DeviceGeneration.iPhone5C, "iPhone");
        mTargetDeviceInfo.Add(DeviceGeneration.iPhone5S, "iPhone");
        mTargetDeviceInfo.Add(DeviceGeneration.iPhone6, "iPhone");
        mTargetDeviceInfo.Add(DeviceGeneration.iPhone6Plus, "iPhone");
        mTargetDeviceInfo.Add(DeviceGeneration.iPhoneUnknown, "iPhone");
        mTargetDeviceInfo.Add(DeviceGeneration.iPodTouch1Gen, "iPhone");
        mTargetDeviceInfo.Add(DeviceGeneration.iPodTouch2Gen, "iPhone");
        mTargetDeviceInfo.Add(DeviceGeneration.iPodTouch3Gen, "iPhone");
        mTargetDeviceInfo.Add(DeviceGeneration.iPodTouch4Gen, "iPhone");
        mTargetDeviceInfo.Add(DeviceGeneration.iPodTouch5Gen, "iPhone");
        mTargetDeviceInfo.Add(DeviceGeneration.iPodTouchUnknown, "iPhone");
    }

    public string GetDeviceInfo(DeviceGeneration pDeviceGeneration) {
        // Returns an empty string for generations not listed, such as any newer enum value, so
        // callers must handle "".
        if (mTargetDeviceInfo.ContainsKey(pDeviceGeneration)) { return mTargetDeviceInfo[pDeviceGeneration]; }
        return string.Empty;
    }
    #endregion

    //-------------------------------

    #region FlySpeedPart
    private void InitSceneAnimFlowInfos()
    {

    }
    #endregion

    #region 邀请码数据文件存储结构
    
    // 保存邀请码剩余兑换次数
    private void InvitationSaveRemainingTimes() {
        // The key is the text form of the key name's hash code. The count is stored as a plain
        // int, and a separate entry holds its verification value.
        string vKey = mInvitationRemainngTimesKey.GetHashCode().ToString();
        PlayerPrefs.SetInt(vKey, mInvitationRemainingTimes);

        // Verification key: hash of the key name plus "_verification". Verification value: hash of
        // EncryptionPrefix followed by the count as text. For a count of 3, the hashed string is
        // the prefix followed by "3".
        string vVerificationKey = (mInvitationRemainngTimesKey + VerificationSuffix).GetHashCode().ToString();
        int vVerificationValue = (EncryptionPrefix + mInvitationRemainingTimes.ToString()).GetHashCode();
        PlayerPrefs.SetInt(vVerificationKey, vVerificationValue);
    }

    // 读取邀请码剩余兑换次数
    private void InvitationLoadRemainingTimes() {
        // Nothing stored leaves mInvitationRemainingTimes at its current value, which is 0 during
        // the first load.
        string vKey = mInvitationRemainngTimesKey.GetHashCode().ToString();
        if (!PlayerPrefs.HasKey(vKey)) { return; }
        int vRemainings = PlayerPrefs.GetInt(vKey);

        string vVerificationKey = (mInvitationRemainngTimesKey + VerificationSuffix).GetHashCode().ToString();
        int vVerificationValue = (EncryptionPrefix + vRemainings.ToString()).GetHashCode();
        // The count is accepted only when recomputing the hash from the stored count matches the
        // stored verification value. Otherwise the field keeps its previous value.
        if (vVerificationValue == PlayerPrefs.GetInt(vVerificationKey)) {
            mInvitationRemainingTimes = vRemainings;
        }
    }
    
    // 获取邀请码兑换次数是否解除限制
    public bool InvitationTimesLimitationIsReleased {
        // int.MaxValue is the only value treated as released. A count raised to it by
        // InvitationAddRemainingTimes also counts as released.
        get { return mInvitationRemainingTimes == int.MaxValue; }
    }
    // 解除邀请码兑换限制
    public void InvitationReleaseRemainingTimesLimitation() {
        // Returns early once released, so the warning logs and the write happen at most once per
        // state change.
        if (InvitationTimesLimitationIsReleased) { return; }
        Debug.LogWarning("Before Release: " + mInvitationRemainingTimes);
        mInvitationRemainingTimes = int.MaxValue;
        Debug.LogWarning("After Release: " + mInvitationRemainingTimes);
        // Writes the int.MaxValue count and its verification entry without flushing PlayerPrefs.
        InvitationSaveRemainingTimes();
    }

    // 获取邀请码兑换次数是否有剩余
    public bool InvitationHasRemainingTimes {
        get {
            // Unless the limit is released, the answer does not read mInvitationRemainingTimes at
            // all; it comes from getCanShowInvitation's session flag and date check.
            if (InvitationTimesLimitationIsReleased) { return true; }
            return getCanShowInvitation();
        }
    }
    // 获取邀请码兑换剩余次数
    public int InvitationRemainingTimes {
        get { return mInvitationRemainingTimes; }
    }
    // 增加邀请码兑换剩余次数
    public void InvitationAddRemainingTimes(int pTimes) {
        if (InvitationTimesLimitationIsReleased) { return; }
        // Unchecked int addition: a sum past int.MaxValue wraps to a negative number, and the
        // Clamp then turns it into 0. Negative pTimes can lower the count, but never below 0.
        mInvitationRemainingTimes += pTimes;
        mInvitationRemainingTimes = Mathf.Clamp(mInvitationRemainingTimes, 0, int.MaxValue);
        InvitationSaveRemainingTimes();
    }
    
    /// <summary>
    /// FeedOutdoor is the scene that IsSceneAllowEnter opens while the park-time lock is off.
    /// </summary>
    public GameSceneId InvitationAllowSceneId { get { return GameSceneId.FeedOutdoor; } }
    
    /// <summary>
    /// Set true by LoadRecord when the stored record version differs from RECORD_VERSION. Other
    /// code may reset it.
    /// </summary>
    public bool IsFristCheckNewVersion { get { return mIsFirstCheckNewVersion; } set { mIsFirstCheckNewVersion = value; } }

    /// <summary>
    /// Mirrors the value into PlayerPrefs as 1 or 0 on each set without flushing.
    /// initInvitationData restores it at startup.
    /// </summary>
    public bool IsInvitationShowed 
    { 
        get { return mIsInvitationShowed;  }  
        set 
        { 
            mIsInvitationShowed = value; 
            PlayerPrefs.SetInt("isInvitationShowed", mIsInvitationShowed ? 1 : 0);
        }
    }

    private void initInvitationData()
    {
        int vData = 0;
        vData = PlayerPrefs.GetInt("isInvitationShowed");
        // A missing key reads as 0, so both flags start false on a fresh install.
        mIsInvitationShowed = vData == 0 ? false : true;

        int vData1 = 0;
        vData1 = PlayerPrefs.GetInt("isCanShowParkTime");
        mIsCanShowParkTime = vData1 == 0 ? false : true;

        // Only acts when a time was saved. The park-time setter stores the date and time of the
        // lock's start.
        if (getFinalSaveTime() != string.Empty)
        {
            // Convert.ToDateTime parses with the current culture and throws FormatException on a
            // string it cannot parse. The same key can hold either a full timestamp from
            // IsCanShowParkTime or a date only from saveInvitationData, and a date alone parses as
            // midnight. Example: a stamp at 10:00 unlocks on any Init at 16:00 or later that day.
            System.DateTime time = System.Convert.ToDateTime(getFinalSaveTime()).AddHours(6);

            if (System.DateTime.Now >= time)
            {
                // 解除地球之牙邀请限制以及引导文本限制。
                setUnLockTime();
            }
        }
    }
    private bool mIsInvitationShowed = false;

    /// <summary>
    /// The park-time lock flag. IsSceneAllowEnter treats FeedOutdoor as open while it is false.
    /// </summary>
    public bool IsCanShowParkTime
    {
        get
        {
            return mIsCanShowParkTime;
        }
        set
        {
            // Once the invitation limit is released, the flag can only be set false, whatever
            // value is assigned.
            if (InvitationTimesLimitationIsReleased)mIsCanShowParkTime = false;
            else mIsCanShowParkTime = value;

            PlayerPrefs.SetInt("isCanShowParkTime", mIsCanShowParkTime ? 1 : 0);
            
            // Only setting the flag to true stamps the current date and time. Setting it false
            // leaves the old stamp in place for initInvitationData and getCanShowInvitation to
            // read.
            if(mIsCanShowParkTime)
            {
                // Same hashed key that saveInvitationData, getCanShowInvitation and
                // DailyPresentIntervalDays read, so all four share one stored string.
                string vDailyPresent = mDailyPresentLastDayKey.GetHashCode().ToString();
                PlayerPrefs.SetString(vDailyPresent, System.DateTime.Now.ToString());
            }
        }
    }
    private bool mIsCanShowParkTime = false;

    public string getFinalSaveTime()
    {
        string vDailyPresent = mDailyPresentLastDayKey.GetHashCode().ToString();
        // PlayerPrefs.GetString returns an empty string for a missing key, which
        // initInvitationData checks for.
        return PlayerPrefs.GetString(vDailyPresent);
    }

    public void setUnLockTime()
    {
        // Both assignments go through property setters, so both flags are persisted as 0.
        IsCanShowParkTime = false;
        IsInvitationShowed = false;
    }

    public void setCanShowInvitation(bool pCanShow)
    {
        // Not persisted; the flag resets to true on the next launch and whenever
        // saveInvitationData stores a new date.
        isCanShowInvitation = pCanShow;
    }

    public bool getCanShowInvitation()
    {
        // A released invitation limit makes the invitation always available, skipping both the
        // session flag and the date.
        if (InvitationTimesLimitationIsReleased) { return true; }

        // 用户选择不再显示     不提取
        if (!isCanShowInvitation) { return false; }

        string vDailyPresent = mDailyPresentLastDayKey.GetHashCode().ToString();
        string vPresentDayStr = PlayerPrefs.GetString(vDailyPresent);

        // No stored date means the invitation has never been stamped, so it is allowed.
        if (string.IsNullOrEmpty(vPresentDayStr)) { return true; }
        System.DateTime vPresentDay;
        // An unreadable stored string blocks the invitation instead of allowing it.
        if (!System.DateTime.TryParse(vPresentDayStr, out vPresentDay)) { return false; }
        // Only whole days count, so a park-time stamp from today hides the invitation until
        // tomorrow.
        if ((System.DateTime.Today - vPresentDay).Days > 0) { return true; }

        return false;
    }

    public void saveInvitationData()
    {
        // 保存文件
        string vDailyPresent = mDailyPresentLastDayKey.GetHashCode().ToString();
        // Compares the stored text with today's short date string. A full timestamp stored by
        // IsCanShowParkTime never matches, so it gets replaced.
        string vPresentDayStrTarget = PlayerPrefs.GetString(vDailyPresent);
        string pPresentDayStr = System.DateTime.Today.ToShortDateString();

        // Same date already stored: return without touching isCanShowInvitation, so a false flag
        // stays false for the rest of the session.
        if (vPresentDayStrTarget == pPresentDayStr) { return; }

        // Stores the date only, which later parses as midnight. The session flag is re-enabled
        // afterwards.
        PlayerPrefs.SetString(vDailyPresent, pPresentDayStr);

        isCanShowInvitation = true;
    }

    public void DailyPresentSaveDate() {
    
    }

    // 距离上一次记录间隔天数
    public int DailyPresentIntervalDays {
        get {
            string vDailyPresent = mDailyPresentLastDayKey.GetHashCode().ToString();
            string vPresentDayStr = PlayerPrefs.GetString(vDailyPresent);
            // No stored date counts as one day elapsed.
            if (string.IsNullOrEmpty(vPresentDayStr)) { return 1; }
            System.DateTime vPresentDay;
            // An unparseable stored string gives 0.
            if (!System.DateTime.TryParse(vPresentDayStr, out vPresentDay)) { return 0; }
            // Unlike the other readers of this key, this getter also requires a verification
            // string under the hashed key-plus-suffix. A missing entry reads as "", which never
            // equals a hash in text form, so the result is 0.
            string vDailyPresentVerification = (mDailyPresentLastDayKey + VerificationSuffix).GetHashCode().ToString();
            string vPresentDayStrVerification = (EncryptionPrefix + vPresentDayStr).GetHashCode().ToString();
            if (vPresentDayStrVerification != PlayerPrefs.GetString(vDailyPresentVerification)) { return 0; }
            // Whole days from the stored time to today's midnight, truncated. A stamp from
            // yesterday at 15:00 gives 0, and a date-only stamp from yesterday gives 1.
            return (System.DateTime.Today - vPresentDay).Days;
        }
    }
    #endregion

    //------------------------------

    #region 场景是否允许进入
    // 目标场景是否允许进入
    public bool IsSceneAllowEnter(GameSceneId pSceneId) {
        // FeedOutdoor is always enterable while the park-time lock is off. Otherwise, and for
        // every other scene, the release table decides.
        if (pSceneId == InvitationAllowSceneId && !IsCanShowParkTime) { return true; }
        return IsSceneReleasedAllowEnter(pSceneId);
    }
    // 目标场景是否释放允许进入(永久开放)
    public bool IsSceneReleasedAllowEnter(GameSceneId pSceneId) {
        // Scenes absent from the table are treated as permanently open.
        if (mSceneAllowEnterLimitation.ContainsKey(pSceneId)) { return mSceneAllowEnterLimitation[pSceneId]; }
        return true;
    }
    // 批量释放目标场景并写入记录文件
    public void ReleaseSceneAllowEnter(GameSceneId[] pSceneIds, bool pAllowEnter) {
        foreach (GameSceneId vSceneId in pSceneIds) {
            // The indexer adds or overwrites, so scenes outside the initial table can be added
            // here.
            mSceneAllowEnterLimitation[vSceneId] = pAllowEnter;
            // Unlocking FeedOutdoor also removes the invitation limit, clears the park-time lock
            // and makes every outdoor item unlimited in memory. Locking it does none of these.
            if (pAllowEnter && vSceneId == GameSceneId.FeedOutdoor) { 
                InvitationReleaseRemainingTimesLimitation();
                IsCanShowParkTime = false;
                List<GameFeedCategory> vCategorys = FeedStepOrderCategorys(GameFeedMainCategory.Outdoor);
                // Writes int.MaxValue for each outdoor category. Outdoor counts are not persisted,
                // but LoadFeedCategoryRecord restores them as unlimited on the next launch as long
                // as FeedOutdoor stays released.
                foreach (GameFeedCategory vCategory in vCategorys) { mCategoryOutdoorRemainingCounts[vCategory] = int.MaxValue; }
            }
            // Persists each scene with its verification entry but does not flush PlayerPrefs.
            // PurchaseStoreProduct calls SaveRecord after a purchase.
            SaveSceneLimitation(vSceneId, pAllowEnter);
        }
    }

    // 读取目标场景释放允许进入
    private void LoadSceneLimitation() {
        List<GameSceneId> vSceneIds = new List<GameSceneId>();
        // Iterates a copy of the keys because assigning through the indexer while enumerating
        // Dictionary.Keys invalidates the enumerator and throws InvalidOperationException.
        vSceneIds.AddRange(mSceneAllowEnterLimitation.Keys);
        foreach (GameSceneId vSceneId in vSceneIds) {
            string vKey = MakeSceneAllowEnterKey(vSceneId);
            if (!PlayerPrefs.HasKey(vKey)) { continue; }
            int vAllow = PlayerPrefs.GetInt(vKey);
            // Only a stored 1 changes anything, and only toward true. A stored 0, or a failed
            // check, leaves the default from InitStoreProductInfos.
            if (vAllow == 0) { continue; }
            string vVerificationKey = (vKey + VerificationSuffix).GetHashCode().ToString();
            int vVerificationValue = (EncryptionPrefix + vAllow.ToString()).GetHashCode();
            // Accepted only when the stored verification equals the hash of EncryptionPrefix plus
            // "1".
            if (vVerificationValue == PlayerPrefs.GetInt(vVerificationKey)) {
                mSceneAllowEnterLimitation[vSceneId] = true;
            }
        }
    }
    // 保存目标场景释放允许进入
    private void SaveSceneLimitation(GameSceneId pSceneId, bool pAllowEnter) {
        string vKey = MakeSceneAllowEnterKey(pSceneId);
        // Stores 1 or 0, with a verification value that hashes EncryptionPrefix followed by that
        // digit.
        int vAllow = pAllowEnter ? 1 : 0;
        PlayerPrefs.SetInt(vKey, vAllow);

        string vVerificationKey = (vKey + VerificationSuffix).GetHashCode().ToString();
        int vVerificationValue = (EncryptionPrefix + vAllow.ToString()).GetHashCode();
        PlayerPrefs.SetInt(vVerificationKey, vVerificationValue);
    }

    private string MakeSceneAllowEnterKey(GameSceneId pSceneId) {
        // The key text joins the base name and the enum's name, for example
        // "scene_allow_enter_id_FeedOutdoor". It is then hashed to a number in text form.
        string vKey = string.Format("{0}_{1}", mSceneAllowEnterKey, pSceneId);
        return vKey.GetHashCode().ToString();
    }
    #endregion

    //------------------------------

    #region 去广告相关
    // 广告是否已移除
    public bool AdsIsRemoved
    {
        get
        {
            // The saved state, loaded and checked in LoadRemoveAdsState.
            return mAdsIsRemoved;
        }
    }

    public void RemoveAds() {
        // Returns early once removed, so repeated purchases do not rewrite the entries.
        if (mAdsIsRemoved) { return; }
        mAdsIsRemoved = true;
        // Persists without flushing. PurchaseStoreProduct calls SaveRecord afterwards, while a
        // direct call to RemoveAds relies on a later save.
        SaveRemoveAdsState(true);
    }
    // 保存去广告状态
    private void SaveRemoveAdsState(bool pRemoveAds) {
        string vKey = mRemoveAdsStateKey.GetHashCode().ToString();
        int vRemoveAds = pRemoveAds ? 1 : 0;
        // Stores 1 or 0 under the hashed key, with a verification value that hashes
        // EncryptionPrefix plus that digit.
        PlayerPrefs.SetInt(vKey, vRemoveAds);

        string vVerificationKey = (mRemoveAdsStateKey + VerificationSuffix).GetHashCode().ToString();
        int vVerificationValue = (EncryptionPrefix + vRemoveAds.ToString()).GetHashCode();
        PlayerPrefs.SetInt(vVerificationKey, vVerificationValue);
    }
    // 读取去广告状态
    private void LoadRemoveAdsState() {
        // Resets to false first, so a missing key or a failed verification both leave ads enabled.
        mAdsIsRemoved = false;
        string vKey = mRemoveAdsStateKey.GetHashCode().ToString();
        if (!PlayerPrefs.HasKey(vKey)) { return; }

        int vRemoveAds = PlayerPrefs.GetInt(vKey);

        string vVerificationKey = (mRemoveAdsStateKey + VerificationSuffix).GetHashCode().ToString();
        int vVerificationValue = (EncryptionPrefix + vRemoveAds.ToString()).GetHashCode();

        if (vVerificationValue == PlayerPrefs.GetInt(vVerificationKey)) {
            // Only a verified 1 marks ads as removed; a verified 0 keeps them.
            mAdsIsRemoved = (vRemoveAds == 1);
        }
    }
    #endregion

    //------------------------------

    // 基础手势图标逻辑处理
    public void GestureIconUsed(GameSceneId pSceneId, TallenorGestureType pGestureType) {
        // Plain, unhashed key such as the scene name, "_" and the gesture name, written as 1
        // without a verification entry or a flush.
        PlayerPrefs.SetInt(pSceneId + "_" + pGestureType, 1);
    }

    public bool GestureIconIsUsed(GameSceneId pSceneId, TallenorGestureType pGestureType) {
        // A missing key reads as 0, so a gesture reads as unused until GestureIconUsed is called
        // for that scene and gesture.
        return PlayerPrefs.GetInt(pSceneId + "_" + pGestureType) != 0;
    }
    
    #region 场景标牌动画
    /// <summary>
    /// Two one-clip players in SpecialOneByOneOnce mode with null base clips and 1.0f. Each is a
    /// new list, so the sign-in and signing players share no list.
    /// </summary>
    private void InitSceneSignAnimInfos() {
        List<TallenorRoleIdleAnimData> vSequenceDatas = null;
        vSequenceDatas = new List<TallenorRoleIdleAnimData>();
        vSequenceDatas.Add(new TallenorRoleIdleAnimData("sign_in", null, null));
        mFansSignInAnimPlayerData =
            new TallenorRoleIdleAnimPlayerData(TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialOneByOneOnce, 1.0f,
                                           null, vSequenceDatas, null, null);
        vSequenceDatas = new List<TallenorRoleIdleAnimData>();
        vSequenceDatas.Add(new TallenorRoleIdleAnimData("signing", null, null));
        mFansSigningAnimPlayerData =
            new TallenorRoleIdleAnimPlayerData(TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialOneByOneOnce, 1.0f,
                                           null, vSequenceDatas, null, null);
    }

    public TallenorRoleIdleAnimPlayerData FansSignInAnimPlayerData { get { return mFansSignInAnimPlayerData; } }

    public TallenorRoleIdleAnimPlayerData FansSigningAnimPlayerData { get { return mFansSigningAnimPlayerData; } }
    #endregion

    #region 装扮场景UI数据信息
    /// <summary>
    /// Uses one main category, Dressup, that maps thirteen sub categories to lowercase names. These
    /// names are the keys of the clean set, the colour list, the palettes, the icon table, the role
    /// base dresses and the UI categories registered with the dress asset manager.
    /// </summary>
    private void InitDressUICategoryInfos() {
        //            主分类                         装扮部位分类               部位对应的UI分类显示
        mDressCategoryStepInfos = new Dictionary<GameDressMainCategory, Dictionary<GameDressSubCategory, string>>();
        
        //                                                    装扮部位分类               部位对应的UI分类显示
        Dictionary<GameDressSubCategory, string> vDressStepCategoryInfos = null;
        vDressStepCategoryInfos = new Dictionary<GameDressSubCategory, string>();
        vDressStepCategoryInfos.Add(GameDressSubCategory.Body, "body");
        vDressStepCategoryInfos.Add(GameDressSubCategory.Dress, "dress");
        vDressStepCategoryInfos.Add(GameDressSubCategory.Hair, "hair");
        vDressStepCategoryInfos.Add(GameDressSubCategory.Tail, "tail");
        vDressStepCategoryInfos.Add(GameDressSubCategory.Shoes, "shoes");
        vDressStepCategoryInfos.Add(GameDressSubCategory.Wing, "wing");
        vDressStepCategoryInfos.Add(GameDressSubCategory.Horn, "horn");
        vDressStepCategoryInfos.Add(GameDressSubCategory.Accessories, "accessories");
        vDressStepCategoryInfos.Add(GameDressSubCategory.Eyecolor, "eyecolor");
        vDressStepCategoryInfos.Add(GameDressSubCategory.Eyelash, "eyelash");
        vDressStepCategoryInfos.Add(GameDressSubCategory.Eyeshadow, "eyeshadow");
        vDressStepCategoryInfos.Add(GameDressSubCategory.Tattoo, "tattoo");
        vDressStepCategoryInfos.Add(GameDressSubCategory.Sticker, "sticker");


        mDressCategoryStepInfos.Add(GameDressMainCategory.Dressup, vDressStepCategoryInfos);

        // Only one main category exists, so DressCategoryStepOrders returns a one-element array.
        mDressCategoryStepOrders = new GameDressMainCategory[]{ GameDressMainCategory.Dressup };
     
        // Six categories allow clearing: accessories, dress, eyeshadow, shoes, tattoo and sticker.
        // Each is looked up through the map above so the strings stay in step.
        mDressAllowCleanUICategories = new HashSet<string>();
        mDressAllowCleanUICategories.Add(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Accessories]);
        mDressAllowCleanUICategories.Add(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Dress]);
        mDressAllowCleanUICategories.Add(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Eyeshadow]);
        mDressAllowCleanUICategories.Add(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Shoes]);
        mDressAllowCleanUICategories.Add(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Tattoo]);
        mDressAllowCleanUICategories.Add(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Sticker]);
        
        // Six categories support recolouring: dress, hair, horn, shoes, tail and wing.
        // GetDressSupportChangeColor tests membership with List.Contains.
        mDressSupportChangeColorCategories = new List<string>();
        mDressSupportChangeColorCategories.Add(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Dress]);
        mDressSupportChangeColorCategories.Add(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Hair]);
        mDressSupportChangeColorCategories.Add(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Horn]);
        mDressSupportChangeColorCategories.Add(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Shoes]);
        mDressSupportChangeColorCategories.Add(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Tail]);
        mDressSupportChangeColorCategories.Add(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Wing]);
        
        // Only hair has an entry, and it names the same path as the default, so every category
        // gets the same palette at present.
        mDressColorSliderDefaultPalette = "color/dressup_color_slider_default";
        mDressColorSliderPalettes = new Dictionary<string, string>();
        mDressColorSliderPalettes.Add(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Hair],
                                      "color/dressup_color_slider_default");
                                      
        // 设置装扮部位对应的图标旋转位置信息
        mDressIconInfo = new Dictionary<string, Vector2>();
        mDressIconInfo.Add(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Eyecolor], new Vector2(110, 62));
        mDressIconInfo.Add(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Eyelash], new Vector2(102, 95));
        mDressIconInfo.Add(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Eyeshadow], new Vector2(90f,99f));
        mDressIconInfo.Add(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Body], new Vector2(90f, 99f));
        mDressIconInfo.Add(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Tattoo], new Vector2(102f, 95f));
        mDressIconInfo.Add(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Sticker], new Vector2(102f, 95f));
        mDressIconInfo.Add(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Accessories], new Vector2(116f, 118f));
    }

    public Dictionary<GameDressSubCategory, string> DressUISubCategoryInfos(GameDressMainCategory pMainCategory) {
        // Null for main categories without an entry. Only Dressup exists.
        if (!mDressCategoryStepInfos.ContainsKey(pMainCategory)) { return null; }
        return mDressCategoryStepInfos[pMainCategory];
    }
    
    public GameDressMainCategory[] DressCategoryStepOrders { get { return mDressCategoryStepOrders; } }

    // 装扮界面指定装扮UI分类允许被清除
    public bool DressUICategoryAllowCleaned(string pUICategoryName) {
        // Null or empty names are never clearable, and HashSet.Contains is then never reached with
        // them.
        if (string.IsNullOrEmpty(pUICategoryName)) { return false; }
        return mDressAllowCleanUICategories.Contains(pUICategoryName);
    }

    // 获取指定装扮UI分类是否支持改变颜色
    public bool GetDressSupportChangeColor(string pUICategoryName) {
        // Null or empty names never support recolouring.
        if (string.IsNullOrEmpty(pUICategoryName)) { return false; }
        return mDressSupportChangeColorCategories.Contains(pUICategoryName);
    }
    // 获取色板滑动背景
    public string GetDressColorSliderPalette(string pUICategoryName) {
        // Null, empty or unlisted names all fall back to the default palette, so the result is
        // never null.
        if (string.IsNullOrEmpty(pUICategoryName)) { return mDressColorSliderDefaultPalette; }
        if (!mDressColorSliderPalettes.ContainsKey(pUICategoryName)) { return mDressColorSliderDefaultPalette; }
        return mDressColorSliderPalettes[pUICategoryName];
    }
    // 返回部位对应的分类名称
    public string GetCategoryName(GameDressSubCategory pSubCategory) {
        // Scans each main category in dictionary order and returns the first name found. With only
        // Dressup registered, that is the one entry, and unknown sub categories give an empty
        // string.
        foreach (KeyValuePair<GameDressMainCategory, Dictionary<GameDressSubCategory, string>> vCategoryInfo in mDressCategoryStepInfos) {
            if (vCategoryInfo.Value.ContainsKey(pSubCategory)) { return vCategoryInfo.Value[pSubCategory]; }
        }
        return string.Empty;
    }

    // 获取部位图标旋转信息
    public Vector2 GetIconInfo(string pUICategoryName)
    {
        // Unlike GetContainsInfo, there is no empty-string guard. A null name reaches
        // Dictionary.ContainsKey, which throws ArgumentNullException.
        if (!mDressIconInfo.ContainsKey(pUICategoryName))
        {
            return new Vector2(0.0f, 0.0f);
        }
        return mDressIconInfo[pUICategoryName];
    }

    // Icon信息中是否存在
    public bool GetContainsInfo(string pUICategoryName)
    {
        // Null or empty names report false, so this can be used to test before calling
        // GetIconInfo.
        if (string.IsNullOrEmpty(pUICategoryName)) { return false; }

        return mDressIconInfo.ContainsKey(pUICategoryName);
    }



    #endregion

    // 装扮界面的组织结构数据信息
    private void InitDressConfigurationInfos() {
        // Registers the six dress-screen categories with the shared dress asset manager, then
        // passes it the model-pack switches, the light-effect category sets and the dress pose
        // player. The manager keeps these; this class does not read them back.
        TallenorDressAssetManager vManager = TallenorDressAssetManager.SharedManager;

        // 初始化素材UI显示入口分类显示信息
        vManager.AddUICategoryData(new TallenorUIDressStyleCategoryData(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Dress],
                                                                    new TallenorUIFrameSpriteButtonData("btn_dress", "btn_dress", "btn_dress_xz"),
                                                                    new string[] { "dress" }));

        vManager.AddUICategoryData(new TallenorUIDressStyleCategoryData(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Hair],
                                                                    new TallenorUIFrameSpriteButtonData("btn_hair", "btn_hair", "btn_hair_xz"),
                                                                    new string[] { "hair" }));

        vManager.AddUICategoryData(new TallenorUIDressStyleCategoryData(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Horn],
                                                                    new TallenorUIFrameSpriteButtonData("btn_horn", "btn_horn", "btn_horn_xz"),
                                                                    new string[] { "horn" }));

        vManager.AddUICategoryData(new TallenorUIDressStyleCategoryData(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Shoes],
                                                                    new TallenorUIFrameSpriteButtonData("btn_shoes", "btn_shoes", "btn_shoes_xz"),
                                                                    new string[] { "shoes" }));

        vManager.AddUICategoryData(new TallenorUIDressStyleCategoryData(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Tail],
                                                                    new TallenorUIFrameSpriteButtonData("btn_tail", "btn_tail", "btn_tail_xz"),
                                                                    new string[] { "tail" }));

        vManager.AddUICategoryData(new TallenorUIDressStyleCategoryData(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Wing],
                                                                    new TallenorUIFrameSpriteButtonData("btn_wing", "btn_wing", "btn_wing_xz"),
                                                                    new string[] { "wing" }));

        // 设置使用 模块包类型需要配置开关信息
        Dictionary<string, TallenorDressModelPackConfigurationData> vUseModelPacks = new Dictionary<string, TallenorDressModelPackConfigurationData>();
        // Thirteen model packs, each given the same true and false pair.
        vUseModelPacks.Add("model_accessories_002", new TallenorDressModelPackConfigurationData(true, false));
        vUseModelPacks.Add("model_basic_002", new TallenorDressModelPackConfigurationData(true, false));
        vUseModelPacks.Add("model_dress_002", new TallenorDressModelPackConfigurationData(true, false));
        vUseModelPacks.Add("model_eyecolor_002", new TallenorDressModelPackConfigurationData(true, false));
        vUseModelPacks.Add("model_eyeshadow_002", new TallenorDressModelPackConfigurationData(true, false));
        vUseModelPacks.Add("model_eyelash_002", new TallenorDressModelPackConfigurationData(true, false));
        vUseModelPacks.Add("model_hair_002", new TallenorDressModelPackConfigurationData(true, false));
        vUseModelPacks.Add("model_horn_002", new TallenorDressModelPackConfigurationData(true, false));
        vUseModelPacks.Add("model_shoes_002", new TallenorDressModelPackConfigurationData(true, false));
        vUseModelPacks.Add("model_tail_002", new TallenorDressModelPackConfigurationData(true, false));
        vUseModelPacks.Add("model_tattoo_002", new TallenorDressModelPackConfigurationData(true, false));
        vUseModelPacks.Add("model_wing_002", new TallenorDressModelPackConfigurationData(true, false));
        vUseModelPacks.Add("model_sticker_002", new TallenorDressModelPackConfigurationData(true, false));

        vManager.InitConfigurationDatas(vUseModelPacks);

        //　设置允许使用灯光特效的素材类别
        Dictionary<string, bool> vLightEffectSubCategories = new Dictionary<string, bool>();
        vLightEffectSubCategories.Add("hair", false);
        vLightEffectSubCategories.Add("tail", false);
        vLightEffectSubCategories.Add("horn", false);
        vLightEffectSubCategories.Add("wing", false);
        vLightEffectSubCategories.Add("dress", false);
        vLightEffectSubCategories.Add("shoes", false);

        HashSet<string> vLightEffectMainCategories = new HashSet<string>();
        vLightEffectMainCategories.Add("tops");
        vLightEffectMainCategories.Add("pants");
        vLightEffectMainCategories.Add("skirt");

        vManager.InitLightEffectCategoryConfigurationDatas(vLightEffectSubCategories, vLightEffectMainCategories);

        // 设置Pony在装扮界面中的动画
        vManager.InitRoleAnimationConfigurationDatas(mCharacterDressPoseAnimPlayerData);
    }

    // 美化界面的组织结构数据信息
    private void InitMakeConfigurationInfos() {
        // Registers seven makeup-screen categories with the same shared manager through
        // AddMakeUICategoryData, each with its sprite names and one sub-category string.
        TallenorDressAssetManager vManager = TallenorDressAssetManager.SharedManager;
        // 初始化美化界面UI显示入口分类显示信息
        vManager.AddMakeUICategoryData(new TallenorUIDressStyleCategoryData(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Accessories],
                                                                        new TallenorUIFrameSpriteButtonData("btn_headdress", "btn_headdress", "btn_headdress_xz"),
                                                                     new string[] { "accessories" }));

        vManager.AddMakeUICategoryData(new TallenorUIDressStyleCategoryData(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Eyecolor],
                                                                        new TallenorUIFrameSpriteButtonData("btn_eyecolor", "btn_eyecolor", "btn_eyecolor_xz"),
                                                                    new string[] { "eyecolor" }));

        vManager.AddMakeUICategoryData(new TallenorUIDressStyleCategoryData(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Eyelash],
                                                                        new TallenorUIFrameSpriteButtonData("btn_eyelash", "btn_eyelash", "btn_eyelash_xz"),
                                                                    new string[] { "eyelash" }));

        vManager.AddMakeUICategoryData(new TallenorUIDressStyleCategoryData(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Eyeshadow],
                                                                        new TallenorUIFrameSpriteButtonData("btn_cheek", "btn_cheek", "btn_cheek_xz"),
                                                                    new string[] { "eyeshadow" }));

        vManager.AddMakeUICategoryData(new TallenorUIDressStyleCategoryData(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Body],
                                                                        new TallenorUIFrameSpriteButtonData("btn_skin", "btn_skin", "btn_skin_xz"),
                                                                    new string[] { "body" }));

        vManager.AddMakeUICategoryData(new TallenorUIDressStyleCategoryData(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Tattoo],
                                                                        new TallenorUIFrameSpriteButtonData("btn_tattoo", "btn_tattoo", "btn_tattoo_xz"),
                                                                    new string[] { "tattoo" }));

        vManager.AddMakeUICategoryData(new TallenorUIDressStyleCategoryData(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Sticker],
                                                                        new TallenorUIFrameSpriteButtonData("btn_painting", "btn_painting", "btn_painting_xz"),
                                                                    new string[] { "sticker" }));
                                                                    


    }
    #region 组织架构 喂养配置信息
    // 组织架构结构配置信息
    private void InitFeedCategoryDatas() {
        // Twenty-three feed buttons. Food items and Gift use HasShowCount, party items
        // HasHideCount, and Trumpet, Headset, Stroke and the three want-to entries use
        // NoCountLimit. The fourth argument is false only for the want-to entries.
        mFeedCategoryDatas = new Dictionary<GameFeedCategory, GameFeedDragFrameButtonData>();
        GameFeedDragFrameButtonData vCategory = null;
        vCategory = new GameFeedDragFrameButtonData("dummy",
                                                    GameFeedCategory.Dummy,
                                                    FeedCountStyleType.HasHideCount,
                                                    true,
                                                    new GameFeedDragFrameButtonStyleData("party_jiaren"));
        // The key comes from the object's own Category, so the enum passed to the constructor
        // decides the slot. A repeated category would make Dictionary.Add throw ArgumentException.
        mFeedCategoryDatas.Add(vCategory.Category, vCategory);

        vCategory = new GameFeedDragFrameButtonData("draw",
                                                    GameFeedCategory.Draw,
                                                    FeedCountStyleType.HasHideCount,
                                                    true,
                                                    new GameFeedDragFrameButtonStyleData("party_huihua"));
        mFeedCategoryDatas.Add(vCategory.Category, vCategory);


        vCategory = new GameFeedDragFrameButtonData("carrot",
                                                    GameFeedCategory.Carrot,
                                                    FeedCountStyleType.HasShowCount,
                                                    true,
                                                    new GameFeedDragFrameButtonStyleData("restaurant_huluobo"));
        mFeedCategoryDatas.Add(vCategory.Category, vCategory);


        vCategory = new GameFeedDragFrameButtonData("grape",
                                                    GameFeedCategory.Grape,
                                                    FeedCountStyleType.HasShowCount,
                                                    true,
                                                    new GameFeedDragFrameButtonStyleData("restaurant_putao"));
        mFeedCategoryDatas.Add(vCategory.Category, vCategory);


        vCategory = new GameFeedDragFrameButtonData("grass",
                                                    GameFeedCategory.Grass,
                                                    FeedCountStyleType.HasShowCount,
                                                    true,
                                                    new GameFeedDragFrameButtonStyleData("restaurant_cao"));
        mFeedCategoryDatas.Add(vCategory.Category, vCategory);


        vCategory = new GameFeedDragFrameButtonData("icecream",
                                                    GameFeedCategory.Icecream,
                                                    FeedCountStyleType.HasShowCount,
                                                    true,
                                                    new GameFeedDragFrameButtonStyleData("restaurant_bingjiling"));
        mFeedCategoryDatas.Add(vCategory.Category, vCategory);


        vCategory = new GameFeedDragFrameButtonData("trumpet",
                                                    GameFeedCategory.Trumpet,
                                                    FeedCountStyleType.NoCountLimit,
                                                    true,
                                                    new GameFeedDragFrameButtonStyleData("party_laba"));
        mFeedCategoryDatas.Add(vCategory.Category, vCategory);


        vCategory = new GameFeedDragFrameButtonData("headset",
                                                    GameFeedCategory.Headset,
                                                    FeedCountStyleType.NoCountLimit,
                                                    true,
                                                    new GameFeedDragFrameButtonStyleData("party_erji"));
        mFeedCategoryDatas.Add(vCategory.Category, vCategory);


        vCategory = new GameFeedDragFrameButtonData("water",
                                                    GameFeedCategory.Water,
                                                    FeedCountStyleType.HasShowCount,
                                                    true,
                                                    new GameFeedDragFrameButtonStyleData("restaurant_shui"));
        mFeedCategoryDatas.Add(vCategory.Category, vCategory);


        vCategory = new GameFeedDragFrameButtonData("book",
                                                    GameFeedCategory.Book,
                                                    FeedCountStyleType.HasHideCount,
                                                    true,
                                                    new GameFeedDragFrameButtonStyleData("party_shu"));
        mFeedCategoryDatas.Add(vCategory.Category, vCategory);


        vCategory = new GameFeedDragFrameButtonData("gift",
                                                    GameFeedCategory.Gift,
                                                    FeedCountStyleType.HasShowCount,
                                                    true,
                                                    new GameFeedDragFrameButtonStyleData("feed_kind_gift"));
        mFeedCategoryDatas.Add(vCategory.Category, vCategory);


        vCategory = new GameFeedDragFrameButtonData("lemon",
                                                    GameFeedCategory.Lemon,
                                                    FeedCountStyleType.HasShowCount,
                                                    true,
                                                    new GameFeedDragFrameButtonStyleData("restaurant_ningmeng"));
        mFeedCategoryDatas.Add(vCategory.Category, vCategory);


        vCategory = new GameFeedDragFrameButtonData("lolly",
                                                    GameFeedCategory.Lolly,
                                                    FeedCountStyleType.HasShowCount,
                                                    true,
                                                    new GameFeedDragFrameButtonStyleData("restaurant_bangbangtang"));
        mFeedCategoryDatas.Add(vCategory.Category, vCategory);


        vCategory = new GameFeedDragFrameButtonData("mirror",
                                                    GameFeedCategory.Mirror,
                                                    FeedCountStyleType.HasHideCount,
                                                    true,
                                                    new GameFeedDragFrameButtonStyleData("party_jingzi"));
        mFeedCategoryDatas.Add(vCategory.Category, vCategory);


        vCategory = new GameFeedDragFrameButtonData("stroke",
                                                    GameFeedCategory.Stroke,
                                                    FeedCountStyleType.NoCountLimit,
                                                    true,
                                                    new GameFeedDragFrameButtonStyleData("feed_kind_stroke"));
        mFeedCategoryDatas.Add(vCategory.Category, vCategory);


        vCategory = new GameFeedDragFrameButtonData("camera",
                                                    GameFeedCategory.mCamera,
                                                    FeedCountStyleType.HasHideCount,
                                                    true,
                                                    new GameFeedDragFrameButtonStyleData("party_xiangji"));
        mFeedCategoryDatas.Add(vCategory.Category, vCategory);


        vCategory = new GameFeedDragFrameButtonData("kiss",
                                                    GameFeedCategory.Kiss,
                                                    FeedCountStyleType.HasHideCount,
                                                    true,
                                                    new GameFeedDragFrameButtonStyleData("party_kiss"));
        mFeedCategoryDatas.Add(vCategory.Category, vCategory);


        vCategory = new GameFeedDragFrameButtonData("wanttorace",
                                                    GameFeedCategory.WantToRace,
                                                    FeedCountStyleType.NoCountLimit,
                                                    false,
                                                    new GameFeedDragFrameButtonStyleData("feed_kind_wanttorace"));
        mFeedCategoryDatas.Add(vCategory.Category, vCategory);


        vCategory = new GameFeedDragFrameButtonData("wanttohospital",
                                                    GameFeedCategory.WantToHospital,
                                                    FeedCountStyleType.NoCountLimit,
                                                    false,
                                                    new GameFeedDragFrameButtonStyleData("feed_kind_wanttohospital"));
        mFeedCategoryDatas.Add(vCategory.Category, vCategory);


        vCategory = new GameFeedDragFrameButtonData("wanttoshower",
                                                    GameFeedCategory.WantToShower,
                                                    FeedCountStyleType.NoCountLimit,
                                                    false,
                                                    new GameFeedDragFrameButtonStyleData("feed_kind_wanttoshower"));
        mFeedCategoryDatas.Add(vCategory.Category, vCategory);

        vCategory = new GameFeedDragFrameButtonData("Apple",
                                                    GameFeedCategory.Apple,
                                                    FeedCountStyleType.HasShowCount,
                                                    true,
                                                    new GameFeedDragFrameButtonStyleData("restaurant_pingguo"));
        mFeedCategoryDatas.Add(vCategory.Category, vCategory);

        vCategory = new GameFeedDragFrameButtonData("Cake",
                                                    GameFeedCategory.Cake,
                                                    FeedCountStyleType.HasShowCount,
                                                    true,
                                                    new GameFeedDragFrameButtonStyleData("restaurant_dangao"));
        mFeedCategoryDatas.Add(vCategory.Category, vCategory);

        vCategory = new GameFeedDragFrameButtonData("Cookies",
                                                    GameFeedCategory.Cookies,
                                                    FeedCountStyleType.HasShowCount,
                                                    true,
                                                    new GameFeedDragFrameButtonStyleData("restaurant_binggan"));
        mFeedCategoryDatas.Add(vCategory.Category, vCategory);


        // ------------

        mMainCategoryInfos = new Dictionary<GameFeedMainCategory, List<GameFeedCategory>>();

        // The ten indoor categories in display order. FeedRemainingCount treats Gift like these
        // even though Gift is not in the list.
        List<GameFeedCategory> vIndoorCategorys = null;
        vIndoorCategorys = new List<GameFeedCategory>();
        vIndoorCategorys.Add(GameFeedCategory.Grass);
        vIndoorCategorys.Add(GameFeedCategory.Water);
        vIndoorCategorys.Add(GameFeedCategory.Carrot);
        vIndoorCategorys.Add(GameFeedCategory.Cake);
        vIndoorCategorys.Add(GameFeedCategory.Lemon);
        vIndoorCategorys.Add(GameFeedCategory.Icecream);
        vIndoorCategorys.Add(GameFeedCategory.Lolly);
        vIndoorCategorys.Add(GameFeedCategory.Apple);
        vIndoorCategorys.Add(GameFeedCategory.Grape);
        vIndoorCategorys.Add(GameFeedCategory.Cookies);
        mMainCategoryInfos.Add(GameFeedMainCategory.Indoor, vIndoorCategorys);

        // The eight outdoor categories. Their counts live in mCategoryOutdoorRemainingCounts and
        // are not saved.
        List<GameFeedCategory> vOutdoorCategorys = null;
        vOutdoorCategorys = new List<GameFeedCategory>();
        vOutdoorCategorys.Add(GameFeedCategory.Trumpet);
        vOutdoorCategorys.Add(GameFeedCategory.Book);
        vOutdoorCategorys.Add(GameFeedCategory.Headset);
        vOutdoorCategorys.Add(GameFeedCategory.Mirror);
        vOutdoorCategorys.Add(GameFeedCategory.Draw);
        vOutdoorCategorys.Add(GameFeedCategory.Kiss);
        vOutdoorCategorys.Add(GameFeedCategory.mCamera);
        vOutdoorCategorys.Add(GameFeedCategory.Dummy);
        mMainCategoryInfos.Add(GameFeedMainCategory.Outdoor, vOutdoorCategorys);


        // 设置产品互动预制对应的节点名
        mInteractionPrefabName = new Dictionary<GameFeedCategory, string>();
        mInteractionPrefabName.Add(GameFeedCategory.Carrot, "home_carrot");
        mInteractionPrefabName.Add(GameFeedCategory.Grape, "home_grape");
        mInteractionPrefabName.Add(GameFeedCategory.Grass, "home_hay");
        mInteractionPrefabName.Add(GameFeedCategory.Icecream, "home_icecream");
        mInteractionPrefabName.Add(GameFeedCategory.Water, "home_bucket");
        mInteractionPrefabName.Add(GameFeedCategory.Gift, "home_gift");
        mInteractionPrefabName.Add(GameFeedCategory.Lemon, "home_lemon");
        mInteractionPrefabName.Add(GameFeedCategory.Lolly, "home_lolly");
        mInteractionPrefabName.Add(GameFeedCategory.Stroke, "home_stroke");
        mInteractionPrefabName.Add(GameFeedCategory.Apple, "home_apple");
        mInteractionPrefabName.Add(GameFeedCategory.Cake, "home_cake");
        mInteractionPrefabName.Add(GameFeedCategory.Cookies, "home_cookies");
        mInteractionPrefabName.Add(GameFeedCategory.Trumpet, "home_trumpet");
        mInteractionPrefabName.Add(GameFeedCategory.Headset, "home_erji");
        mInteractionPrefabName.Add(GameFeedCategory.Book, "home_book");
        mInteractionPrefabName.Add(GameFeedCategory.Dummy, "home_dummy");
        mInteractionPrefabName.Add(GameFeedCategory.Draw, "home_draw");
        mInteractionPrefabName.Add(GameFeedCategory.Mirror, "home_mirror");
        mInteractionPrefabName.Add(GameFeedCategory.mCamera, "home_camera");
        mInteractionPrefabName.Add(GameFeedCategory.Kiss, "girl_bone");


        // 设置每个操作需要添加的缺水饥饿量信息
        mInteractionAddStrengthDatas = new Dictionary<GameFeedCategory, GameInteractionAddStrengthData>();

        GameInteractionAddStrengthData vHungerData = null;
        vHungerData = new GameInteractionAddStrengthData(GameFeedCategory.Grass, 18, 0);
        mInteractionAddStrengthDatas.Add(vHungerData.category, vHungerData);
        vHungerData = new GameInteractionAddStrengthData(GameFeedCategory.Water, 18, 0);
        mInteractionAddStrengthDatas.Add(vHungerData.category, vHungerData);
        vHungerData = new GameInteractionAddStrengthData(GameFeedCategory.Carrot, 18, 0);
        mInteractionAddStrengthDatas.Add(vHungerData.category, vHungerData);
        vHungerData = new GameInteractionAddStrengthData(GameFeedCategory.Icecream, 18, 0);
        mInteractionAddStrengthDatas.Add(vHungerData.category, vHungerData);
        vHungerData = new GameInteractionAddStrengthData(GameFeedCategory.Grape, 18, 0);
        mInteractionAddStrengthDatas.Add(vHungerData.category, vHungerData);
        vHungerData = new GameInteractionAddStrengthData(GameFeedCategory.Lemon, 18, 0);
        mInteractionAddStrengthDatas.Add(vHungerData.category, vHungerData);
        vHungerData = new GameInteractionAddStrengthData(GameFeedCategory.Lolly, 18, 0);
        mInteractionAddStrengthDatas.Add(vHungerData.category, vHungerData);
        vHungerData = new GameInteractionAddStrengthData(GameFeedCategory.Apple, 18, 0);
        mInteractionAddStrengthDatas.Add(vHungerData.category, vHungerData);
        vHungerData = new GameInteractionAddStrengthData(GameFeedCategory.Cake, 18, 0);
        mInteractionAddStrengthDatas.Add(vHungerData.category, vHungerData);
        vHungerData = new GameInteractionAddStrengthData(GameFeedCategory.Cookies, 18, 0);
        mInteractionAddStrengthDatas.Add(vHungerData.category, vHungerData);
        vHungerData = new GameInteractionAddStrengthData(GameFeedCategory.Trumpet, 0, 5);
        mInteractionAddStrengthDatas.Add(vHungerData.category, vHungerData);
        vHungerData = new GameInteractionAddStrengthData(GameFeedCategory.Headset, 0, 5);
        mInteractionAddStrengthDatas.Add(vHungerData.category, vHungerData);
        vHungerData = new GameInteractionAddStrengthData(GameFeedCategory.Book, 0, 15);
        mInteractionAddStrengthDatas.Add(vHungerData.category, vHungerData);
        vHungerData = new GameInteractionAddStrengthData(GameFeedCategory.Dummy, 0, 15);
        mInteractionAddStrengthDatas.Add(vHungerData.category, vHungerData);
        vHungerData = new GameInteractionAddStrengthData(GameFeedCategory.Draw, 0, 15);
        mInteractionAddStrengthDatas.Add(vHungerData.category, vHungerData);
        vHungerData = new GameInteractionAddStrengthData(GameFeedCategory.Mirror, 0, 15);
        mInteractionAddStrengthDatas.Add(vHungerData.category, vHungerData);
        vHungerData = new GameInteractionAddStrengthData(GameFeedCategory.mCamera, 0, 15);
        mInteractionAddStrengthDatas.Add(vHungerData.category, vHungerData);
        vHungerData = new GameInteractionAddStrengthData(GameFeedCategory.Kiss, 0, 15);
        mInteractionAddStrengthDatas.Add(vHungerData.category, vHungerData);
        

        // 拖拽产品显示礼物的名称信息
        mCategoryGiftSpriteNames = new Dictionary<GameFeedCategory, string>();
        mCategoryGiftSpriteNames.Add(GameFeedCategory.Carrot, "feed_gift_carrot");
        mCategoryGiftSpriteNames.Add(GameFeedCategory.Grape, "feed_gift_grape");
        mCategoryGiftSpriteNames.Add(GameFeedCategory.Grass, "feed_gift_grass");
        mCategoryGiftSpriteNames.Add(GameFeedCategory.Icecream, "feed_gift_icecream");
        mCategoryGiftSpriteNames.Add(GameFeedCategory.Water, "feed_gift_water");
        mCategoryGiftSpriteNames.Add(GameFeedCategory.Nozzle, "feed_gift_nozzle");
        mCategoryGiftSpriteNames.Add(GameFeedCategory.Lemon, "feed_gift_lemon");
        mCategoryGiftSpriteNames.Add(GameFeedCategory.Lolly, "feed_gift_lolly");
        mCategoryGiftSpriteNames.Add(GameFeedCategory.Gift, "feed_gift_gift");

        // 设置哪些产品属于食物类型
        mFoodCategorys = new List<GameFeedCategory>();
        mFoodCategorys.Add(GameFeedCategory.Carrot);
        mFoodCategorys.Add(GameFeedCategory.Grape);
        mFoodCategorys.Add(GameFeedCategory.Grass);
        mFoodCategorys.Add(GameFeedCategory.Icecream);
        mFoodCategorys.Add(GameFeedCategory.Water);
        mFoodCategorys.Add(GameFeedCategory.Lemon);
        mFoodCategorys.Add(GameFeedCategory.Lolly);
        mFoodCategorys.Add(GameFeedCategory.Apple);
        mFoodCategorys.Add(GameFeedCategory.Cake);
        mFoodCategorys.Add(GameFeedCategory.Cookies);

        // 多个拖拽产品剩余次数
        mCategoryDefaultCounts = new Dictionary<GameFeedCategory, int>();
        mCategoryDefaultCounts.Add(GameFeedCategory.Carrot, int.MaxValue);
        mCategoryDefaultCounts.Add(GameFeedCategory.Grape, int.MaxValue);
        mCategoryDefaultCounts.Add(GameFeedCategory.Grass, int.MaxValue);
        mCategoryDefaultCounts.Add(GameFeedCategory.Icecream, int.MaxValue);
        mCategoryDefaultCounts.Add(GameFeedCategory.Water, int.MaxValue);
        mCategoryDefaultCounts.Add(GameFeedCategory.Gift, int.MaxValue);
        mCategoryDefaultCounts.Add(GameFeedCategory.Lemon, int.MaxValue);
        mCategoryDefaultCounts.Add(GameFeedCategory.Lolly, int.MaxValue);
        mCategoryDefaultCounts.Add(GameFeedCategory.Cake, int.MaxValue);
        mCategoryDefaultCounts.Add(GameFeedCategory.Apple, int.MaxValue);
        mCategoryDefaultCounts.Add(GameFeedCategory.Cookies, int.MaxValue);

        mCategoryDefaultCounts.Add(GameFeedCategory.Trumpet, int.MaxValue);
        mCategoryDefaultCounts.Add(GameFeedCategory.Headset, int.MaxValue);
        mCategoryDefaultCounts.Add(GameFeedCategory.Book, int.MaxValue);
        mCategoryDefaultCounts.Add(GameFeedCategory.Dummy, int.MaxValue);
        mCategoryDefaultCounts.Add(GameFeedCategory.Draw, int.MaxValue);
        mCategoryDefaultCounts.Add(GameFeedCategory.Mirror, int.MaxValue);
        mCategoryDefaultCounts.Add(GameFeedCategory.mCamera, int.MaxValue);
        mCategoryDefaultCounts.Add(GameFeedCategory.Kiss, int.MaxValue);

        // Left empty here. LoadFeedCategoryRecord fills both maps during LoadRecord, and that must
        // happen before any count query.
        mCategoryIndoorRemainingCounts = new Dictionary<GameFeedCategory, int>();
        mCategoryOutdoorRemainingCounts = new Dictionary<GameFeedCategory, int>();
    }
    // 获取指定步骤对应的产品分类顺序数据信息
    public List<GameFeedCategory> FeedStepOrderCategorys(GameFeedMainCategory pFeedStepOrder) {
        // Returns the live list, not a copy, so a caller that modifies it changes the categories
        // every later lookup sees.
        if (!mMainCategoryInfos.ContainsKey(pFeedStepOrder)) { return null; }
        return mMainCategoryInfos[pFeedStepOrder];
    }
    // 获取指定产品分类对应的UI配置数据信息
    public GameFeedDragFrameButtonData FeedUICategoryData(GameFeedCategory pCategory) {
        if (!mFeedCategoryDatas.ContainsKey(pCategory)) { return null; }
        return mFeedCategoryDatas[pCategory];
    }
    // 获取产品互动要显示的节点名信息
    public string GetInteractionPrefabName(GameFeedCategory pCategory) {
        if (!mInteractionPrefabName.ContainsKey(pCategory)) { return string.Empty; }
        return mInteractionPrefabName[pCategory];
    }
    // 获取产品互动要添加的缺水、饥饿、体力数据信息
    public GameInteractionAddStrengthData GetInteractionAddStrengthData(GameFeedCategory pCategory) {
        if (!mInteractionAddStrengthDatas.ContainsKey(pCategory)) { return null; }
        return mInteractionAddStrengthDatas[pCategory];
    }
    // 获取拖拽产品使用时显示的礼物素材名称
    public string GetCategoryGiftSpriteName(GameFeedCategory pCategory) {
        if (!mCategoryGiftSpriteNames.ContainsKey(pCategory)) { return string.Empty; }
        return mCategoryGiftSpriteNames[pCategory];
    }
    // 目标产品分类是否属于食物类型
    public bool CategoryIsFood(GameFeedCategory pCategory) {
        return mFoodCategorys.Contains(pCategory);
    }
    // 获取一种随机的食物产品类型
    public GameFeedCategory RandomFoodCategory {
        get {
            // Random.Range(0, Count) excludes the upper bound, giving an index from 0 to 9 for the
            // ten foods. An empty list would throw ArgumentOutOfRangeException.
            int vRandomIndex = Random.Range(0, mFoodCategorys.Count);
            return mFoodCategorys[vRandomIndex];
        }
    }

    // 读取多个拖拽产品剩余次数值
    private void LoadFeedCategoryRecord() {
        // Gift is loaded first and kept in the indoor map. Dictionary.Add throws on repeated keys,
        // so this method can run only once per Init.
        int vGiftRemainingCount = LoadCategoryCount(GameFeedCategory.Gift);
        mCategoryIndoorRemainingCounts.Add(GameFeedCategory.Gift, vGiftRemainingCount);

        List<GameFeedCategory> vIndoorCategorys = FeedStepOrderCategorys(GameFeedMainCategory.Indoor);
        // Each indoor count comes from PlayerPrefs. LoadCategoryCount falls back to the default
        // when nothing is stored, and to 0 when verification fails.
        foreach (GameFeedCategory vCategory in vIndoorCategorys) {
            int vRemainingCount = LoadCategoryCount(vCategory);
            mCategoryIndoorRemainingCounts.Add(vCategory, vRemainingCount);
        }

        List<GameFeedCategory> vOutdoorCategorys = FeedStepOrderCategorys(GameFeedMainCategory.Outdoor);
        foreach (GameFeedCategory vCategory in vOutdoorCategorys) {
            int vRemainingCount = CategoryDefaultCount(vCategory);
            // Outdoor counts are never read from PlayerPrefs. A released FeedOutdoor forces
            // int.MaxValue, and with every default also int.MaxValue, outdoor items start
            // unlimited either way.
            if (IsSceneReleasedAllowEnter(GameSceneId.FeedOutdoor)) { vRemainingCount = int.MaxValue; }
            mCategoryOutdoorRemainingCounts.Add(vCategory, vRemainingCount);
        }
    }

    // 从数据文件中读取指定产品分类的剩余次数信息
    private int LoadCategoryCount(GameFeedCategory pCategory) {
        // Key: the hash of the enum name in text form, for example the hash of "Carrot". A missing
        // key gives the category default, which is int.MaxValue for all listed items.
        string vKey = pCategory.ToString().GetHashCode().ToString();
        if (!PlayerPrefs.HasKey(vKey)) { return CategoryDefaultCount(pCategory); }

        int vRemainingCount = PlayerPrefs.GetInt(vKey);

        string vVerificationKey = (pCategory.ToString() + VerificationSuffix).GetHashCode().ToString();
        int vVerificationValue = (EncryptionPrefix + vRemainingCount.ToString()).GetHashCode();
        // A stored count is returned only when the hash of EncryptionPrefix plus the count text
        // matches its verification entry.
        if (vVerificationValue == PlayerPrefs.GetInt(vVerificationKey)) {
            return vRemainingCount;
        }

        // A failed verification gives 0, not the default. This differs from the scene and ads
        // loaders, which keep their defaults.
        return 0;
    }

    // 将指定类型产品剩余次数写入目标文件
    private void SaveCategoryCount(GameFeedCategory pCategory, int pCount) {
        // Only negatives are raised to 0; int.MaxValue passes through as the unlimited sentinel.
        pCount = Mathf.Clamp(pCount, 0, int.MaxValue);

        // Always writes to the indoor map, which is where FeedRemainingCount looks for Gift and
        // indoor categories.
        if (mCategoryIndoorRemainingCounts.ContainsKey(pCategory)) { 
            mCategoryIndoorRemainingCounts[pCategory] = pCount;
        }else{
            mCategoryIndoorRemainingCounts.Add(pCategory, pCount);
        }

        // Reads back the value just stored. For Gift and indoor categories this equals the clamped
        // pCount, so the saved number matches the map.
        int vRemainingCount = FeedRemainingCount(pCategory);

        string vKey = pCategory.ToString().GetHashCode().ToString();
        // Written without a flush, together with a verification value that hashes EncryptionPrefix
        // plus the count text.
        PlayerPrefs.SetInt(vKey, vRemainingCount);

        string vVerificationKey = (pCategory.ToString() + VerificationSuffix).GetHashCode().ToString();
        int vVerificationValue = (EncryptionPrefix + vRemainingCount.ToString()).GetHashCode();
        PlayerPrefs.SetInt(vVerificationKey, vVerificationValue);
    }

    // 获取指定类型产品默认拖拽次数，当数值为int.MaxValue时表示不受限制
    private int CategoryDefaultCount(GameFeedCategory pCategory) {
        // Unlisted categories default to 0, meaning no uses, not unlimited.
        if (!mCategoryDefaultCounts.ContainsKey(pCategory)) { return 0; }
        return mCategoryDefaultCounts[pCategory];
    }

    // 获取指定类型目标产品是否可以拖拽使用剩余次数
    public int FeedRemainingCount(GameFeedCategory pCategory) {
        // Gift and indoor categories read the indoor map, outdoor ones read the outdoor map, and
        // anything else returns 0. It indexes mMainCategoryInfos directly, so it needs
        // InitFeedCategoryDatas to have run.
        if (pCategory == GameFeedCategory.Gift || mMainCategoryInfos[GameFeedMainCategory.Indoor].Contains(pCategory)) {
            if (mCategoryIndoorRemainingCounts.ContainsKey(pCategory)) {
                return mCategoryIndoorRemainingCounts[pCategory];
            }
        }else if (mMainCategoryInfos[GameFeedMainCategory.Outdoor].Contains(pCategory)) {
            if (mCategoryOutdoorRemainingCounts.ContainsKey(pCategory)) {
                return mCategoryOutdoorRemainingCounts[pCategory];
            }
        }
        return 0;
    }
    // 给指定类型产品添加剩余拖拽次数(负数为减少)
    public void AddFeedRemainingCount(GameFeedCategory pCategory, int pCount) {
        // Indoor path: an unlimited count is left untouched. Otherwise the sum is clamped and
        // saved, so 3 plus -1 stores 2 with a new verification entry.
        if (pCategory == GameFeedCategory.Gift || mMainCategoryInfos[GameFeedMainCategory.Indoor].Contains(pCategory)) {
            if (FeedCountLimitationIsReleased(pCategory)) { return; }
            int vRemainingCount = FeedRemainingCount(pCategory);
            vRemainingCount += pCount;
            SaveCategoryCount(pCategory, vRemainingCount);
        } else if (mMainCategoryInfos[GameFeedMainCategory.Outdoor].Contains(pCategory)) {
            // Outdoor path: nothing changes while FeedOutdoor is released. Otherwise the count
            // changes only in memory. The += reads the entry first, so the category must already
            // be in the outdoor map. Categories in neither list are ignored.
            if (IsSceneReleasedAllowEnter(GameSceneId.FeedOutdoor)) { return; }
            mCategoryOutdoorRemainingCounts[pCategory] += pCount;
        }
    }
    // 指定类型产品拖拽次数是否解除限制
    public bool FeedCountLimitationIsReleased(GameFeedCategory pCategory) {
        // Only an exact int.MaxValue counts as released. Categories in neither list return 0, so
        // they report false.
        int vRemainingCount = FeedRemainingCount(pCategory);
        return vRemainingCount == int.MaxValue;
    }
    // 指定类型产品拖拽次数是否剩余
    public bool FeedHasRemainingCount(GameFeedCategory pCategory) {
        // Unlimited counts short-circuit. Otherwise any positive count allows use, and 0 blocks
        // it.
        if (FeedCountLimitationIsReleased(pCategory)) { return true; }
        int vRemainingCount = FeedRemainingCount(pCategory);
        return vRemainingCount > 0;
    }
    // 解除定类型产品拖拽次数限制
    public void FeedReleaseRemainingCountLimitation(GameFeedCategory pCategory) {
        if (FeedCountLimitationIsReleased(pCategory)) { return; }
        // Goes through SaveCategoryCount, so the int.MaxValue lands in the indoor map and
        // PlayerPrefs even for an outdoor category.
        SaveCategoryCount(pCategory, int.MaxValue);
    }
    // 解除所有类型产品拖拽次数限制
    public void FeedReleaseAllRemainingCountsLimitation() {
        // Covers only mFoodCategorys, so Gift and the outdoor items keep their current counts.
        foreach (GameFeedCategory vCategory in mFoodCategorys) {
            FeedReleaseRemainingCountLimitation(vCategory);
        }
    }
    // 检查所有类型产品拖拽次数是否完全解除限制
    public bool FeedAllCountsLimitationIsReleased() {
        // True only when every food category reads exactly int.MaxValue. An empty food list would
        // also give true.
        foreach (GameFeedCategory vCategory in mFoodCategorys) {
            if (!FeedCountLimitationIsReleased(vCategory)) { return false; }
        }
        return true;
    }
    // 添加可用礼物拖拽次数
    public void AddFeedGiftCount(int pCount) {
        // Gift takes the indoor path of AddFeedRemainingCount, so its count is saved unless it is
        // already unlimited.
        AddFeedRemainingCount(GameFeedCategory.Gift, pCount);
    }
    #endregion

    #region 微整形入口UI配置信息
    private void InitMakeUICategoryData() {

    }
    #endregion

    #region 物品UI信息
    private void InitItemData() { 
    
    }
    #endregion

    #region 跑步、飞行、医院人物动画配置信息
    private void InitFlyRaceHospitalSceneAnimData() {
        // Single clips map an animation type to a clip name and an optional audio id, where an
        // empty string means no audio. Fly_Glide and Fly_Sprint share fly_01, and Fly_Idle and
        // Fly_Slow share fly_02.
        mGameSceneAnimDatas = new Dictionary<GameCharacterAnimType, GameSceneSimpleAnimData>();
        mGameScenePlayerAnimDatas = new Dictionary<GameCharacterAnimType, List<GameSceneSimpleAnimData>>();

        mGameSceneAnimDatas.Add(GameCharacterAnimType.Common_Idle, new GameSceneSimpleAnimData("idle", string.Empty));

        mGameSceneAnimDatas.Add(GameCharacterAnimType.Race_Run, new GameSceneSimpleAnimData("race_run", string.Empty));
        mGameSceneAnimDatas.Add(GameCharacterAnimType.Race_Jump, new GameSceneSimpleAnimData("race_jump", string.Empty));
        mGameSceneAnimDatas.Add(GameCharacterAnimType.Race_Crouch, new GameSceneSimpleAnimData("race_crouch", string.Empty));
        mGameSceneAnimDatas.Add(GameCharacterAnimType.Race_Win, new GameSceneSimpleAnimData("dress_04", "5.04"));
        mGameSceneAnimDatas.Add(GameCharacterAnimType.Race_Lose, new GameSceneSimpleAnimData("dress_03", "5.03"));
        mGameSceneAnimDatas.Add(GameCharacterAnimType.Race_Collide, new GameSceneSimpleAnimData("run_collide", string.Empty));

        mGameSceneAnimDatas.Add(GameCharacterAnimType.Run_Walk, new GameSceneSimpleAnimData("run_walk", string.Empty));

        mGameSceneAnimDatas.Add(GameCharacterAnimType.Fly_Idle, new GameSceneSimpleAnimData("fly_02", string.Empty));
        mGameSceneAnimDatas.Add(GameCharacterAnimType.Fly_Glide, new GameSceneSimpleAnimData("fly_01", string.Empty));
        mGameSceneAnimDatas.Add(GameCharacterAnimType.Fly_Sprint, new GameSceneSimpleAnimData("fly_01", string.Empty));
        mGameSceneAnimDatas.Add(GameCharacterAnimType.Fly_Slow, new GameSceneSimpleAnimData("fly_02", string.Empty));
        mGameSceneAnimDatas.Add(GameCharacterAnimType.Fly_TakeOff, new GameSceneSimpleAnimData("fly_takeoff", string.Empty));
      
        mGameSceneAnimDatas.Add(GameCharacterAnimType.Hospital_CureIdle, new GameSceneSimpleAnimData("cure_idle", string.Empty));
        mGameSceneAnimDatas.Add(GameCharacterAnimType.Hospital_PainThron, new GameSceneSimpleAnimData("cure_pain01", string.Empty));
        mGameSceneAnimDatas.Add(GameCharacterAnimType.Hospital_PainInjection, new GameSceneSimpleAnimData("cure_pain02", string.Empty));
        mGameSceneAnimDatas.Add(GameCharacterAnimType.Hospital_Wash, new GameSceneSimpleAnimData("cure_wash", string.Empty));
        mGameSceneAnimDatas.Add(GameCharacterAnimType.Hospital_Recovery, new GameSceneSimpleAnimData("cure_recovery", string.Empty));
        mGameSceneAnimDatas.Add(GameCharacterAnimType.Hospital_Thermometer, new GameSceneSimpleAnimData("cure_thermometer", string.Empty));
        mGameSceneAnimDatas.Add(GameCharacterAnimType.Hospital_Medicine, new GameSceneSimpleAnimData("cure_medicine", string.Empty));
        
        mGameSceneAnimDatas.Add(GameCharacterAnimType.Shower_ShakeWater, new GameSceneSimpleAnimData("SPA_ShakeWater", string.Empty));
        mGameSceneAnimDatas.Add(GameCharacterAnimType.Shower_StartFirst, new GameSceneSimpleAnimData("SPA_Start_0", string.Empty));
        mGameSceneAnimDatas.Add(GameCharacterAnimType.Shower_UpdateFirst, new GameSceneSimpleAnimData("SPA_Update_0", string.Empty));
        mGameSceneAnimDatas.Add(GameCharacterAnimType.Shower_EndFirst, new GameSceneSimpleAnimData("SPA_End_0", string.Empty));
        mGameSceneAnimDatas.Add(GameCharacterAnimType.Shower_StartSecond, new GameSceneSimpleAnimData("SPA_Start_1", string.Empty));
        mGameSceneAnimDatas.Add(GameCharacterAnimType.Shower_UpdateSecond, new GameSceneSimpleAnimData("SPA_Update_1", string.Empty));
        mGameSceneAnimDatas.Add(GameCharacterAnimType.Shower_EndSecond, new GameSceneSimpleAnimData("SPA_End_1", string.Empty));
        mGameSceneAnimDatas.Add(GameCharacterAnimType.Shower_Blower, new GameSceneSimpleAnimData("SPA_Blower", string.Empty));
        
        mGameSceneAnimDatas.Add(GameCharacterAnimType.Shower_SingelCompleteOnce, new GameSceneSimpleAnimData("dress_01", "5.08"));


        // Clip sequences for multi-step types. Each list keeps its insertion order, and the lists
        // are handed out as live references.
        List<GameSceneSimpleAnimData> vAnimDatas01 = new List<GameSceneSimpleAnimData>();
        vAnimDatas01.Add(new GameSceneSimpleAnimData("fly_normal", string.Empty));
        vAnimDatas01.Add(new GameSceneSimpleAnimData("fly_glide", string.Empty));

        List<GameSceneSimpleAnimData> vAnimDatas07 = new List<GameSceneSimpleAnimData>();
        vAnimDatas07.Add(new GameSceneSimpleAnimData("dress_01", "5.08"));
        vAnimDatas07.Add(new GameSceneSimpleAnimData("idle", string.Empty));

        List<GameSceneSimpleAnimData> vAnimDatas09 = new List<GameSceneSimpleAnimData>();
        vAnimDatas09.Add(new GameSceneSimpleAnimData("cure_recovery", string.Empty));
        vAnimDatas09.Add(new GameSceneSimpleAnimData("dress_01", "5.01"));
        vAnimDatas09.Add(new GameSceneSimpleAnimData("dress_04", "5.04"));
        vAnimDatas09.Add(new GameSceneSimpleAnimData("idle", string.Empty));

        // Ten entries: four poses with audio followed by six "idle" entries. Any per-entry choice
        // over this list meets idle in 6 of 10 entries.
        List<GameSceneSimpleAnimData> vAnimDatas10 = new List<GameSceneSimpleAnimData>();
        vAnimDatas10.Add(new GameSceneSimpleAnimData("dress_01", "5.01"));
        vAnimDatas10.Add(new GameSceneSimpleAnimData("dress_02", "5.02"));
        vAnimDatas10.Add(new GameSceneSimpleAnimData("dress_04", "5.04"));
        vAnimDatas10.Add(new GameSceneSimpleAnimData("dress_05", "5.20"));
        vAnimDatas10.Add(new GameSceneSimpleAnimData("idle", string.Empty));
        vAnimDatas10.Add(new GameSceneSimpleAnimData("idle", string.Empty));
        vAnimDatas10.Add(new GameSceneSimpleAnimData("idle", string.Empty));
        vAnimDatas10.Add(new GameSceneSimpleAnimData("idle", string.Empty));
        vAnimDatas10.Add(new GameSceneSimpleAnimData("idle", string.Empty));
        vAnimDatas10.Add(new GameSceneSimpleAnimData("idle", string.Empty));

        List<GameSceneSimpleAnimData> vAnimDatas06 = new List<GameSceneSimpleAnimData>();
        vAnimDatas06.Add(new GameSceneSimpleAnimData("idle", string.Empty));
        vAnimDatas06.Add(new GameSceneSimpleAnimData("dress_04", "5.04"));

        // Five types get sequences. GameScenePlayerAnimDatas returns null for any other type.
        mGameScenePlayerAnimDatas.Add(GameCharacterAnimType.Fly_SlowNormal, vAnimDatas01);
        mGameScenePlayerAnimDatas.Add(GameCharacterAnimType.Hospital_MessionAllComplete, vAnimDatas09);
        mGameScenePlayerAnimDatas.Add(GameCharacterAnimType.Shower_AllComplete, vAnimDatas10);
        mGameScenePlayerAnimDatas.Add(GameCharacterAnimType.Shower_SingleComplete, vAnimDatas07);
        mGameScenePlayerAnimDatas.Add(GameCharacterAnimType.Race_WinLoop, vAnimDatas06);
    }

    /// <summary>
    /// Null for types without a single clip, so callers must check before reading the clip name.
    /// </summary>
    public GameSceneSimpleAnimData GameSceneAnimDatas(GameCharacterAnimType pType) {
        if (mGameSceneAnimDatas.ContainsKey(pType)) { return mGameSceneAnimDatas[pType]; }
        return null;
    }

    public List<GameSceneSimpleAnimData> GameScenePlayerAnimDatas(GameCharacterAnimType pType) {
        if (mGameScenePlayerAnimDatas.ContainsKey(pType)) { return mGameScenePlayerAnimDatas[pType]; }
        return null;
    }
    #endregion

    #region 跑步、医院、Shower 场景音频配置信息
    private void InitRaceHospitalSPASceneAudioData() {
        // The two per-type lookups start empty in this method. Only the three per-scene lists
        // below are filled.
        mGameSceneAudioClipDatas = new Dictionary<GameAudioClipType, GameSceneSimpleAudioData>();
        mGameSceneAudioClipListData = new Dictionary<GameAudioClipType, List<GameSceneSimpleAudioData>>();

        // Each entry carries its own audio type, a clip id (empty means no sound) and 0.0f. The
        // whole list is returned by GameShowerAudioClipListData.
        mShowerSceneAudioClipDatas = new List<GameSceneSimpleAudioData>();
        mShowerSceneAudioClipDatas.Add(new GameSceneSimpleAudioData(GameAudioClipType.Shower_ToolFinishedAudio, "particle_effect", 0.0f));
        mShowerSceneAudioClipDatas.Add(new GameSceneSimpleAudioData(GameAudioClipType.Shower_BrushMoveAudio, "6.01", 0.0f));
        mShowerSceneAudioClipDatas.Add(new GameSceneSimpleAudioData(GameAudioClipType.Shower_BrushDropAudio, "1.02", 0.0f));
        mShowerSceneAudioClipDatas.Add(new GameSceneSimpleAudioData(GameAudioClipType.Shower_ShampooMoveAudio, "6.02", 0.0f));
        mShowerSceneAudioClipDatas.Add(new GameSceneSimpleAudioData(GameAudioClipType.Shower_NozzleWorkAudio, "2.12", 0.0f));
        mShowerSceneAudioClipDatas.Add(new GameSceneSimpleAudioData(GameAudioClipType.Shower_TowelWorkAudio, "6.03", 0.0f));
        mShowerSceneAudioClipDatas.Add(new GameSceneSimpleAudioData(GameAudioClipType.Shower_BlowerWorkAudio, "6.04", 0.0f));
        mShowerSceneAudioClipDatas.Add(new GameSceneSimpleAudioData(GameAudioClipType.Shower_FlourWorkAudio, "6.06", 0.0f));
        mShowerSceneAudioClipDatas.Add(new GameSceneSimpleAudioData(GameAudioClipType.Shower_PerfumeWorkAudio, "6.05", 0.0f));
        mShowerSceneAudioClipDatas.Add(new GameSceneSimpleAudioData(GameAudioClipType.Shower_TipAudio, string.Empty, 0.0f));
        mShowerSceneAudioClipDatas.Add(new GameSceneSimpleAudioData(GameAudioClipType.Shower_TapBubbleAudio, "1.01", 0.0f));

        // The hospital list maps two types to clip id "4.12". Entries keep this order when the
        // list is returned.
        mHospitalSceneAudioClipDatas = new List<GameSceneSimpleAudioData>();
        mHospitalSceneAudioClipDatas.Add(new GameSceneSimpleAudioData(GameAudioClipType.Hospital_CureListShowAudio, string.Empty, 0.0f));
        mHospitalSceneAudioClipDatas.Add(new GameSceneSimpleAudioData(GameAudioClipType.Hospital_MessionCompleteAudio, "4.01", 0.0f));
        mHospitalSceneAudioClipDatas.Add(new GameSceneSimpleAudioData(GameAudioClipType.Hospital_ClipCollideAudio, "4.02", 0.0f));
        mHospitalSceneAudioClipDatas.Add(new GameSceneSimpleAudioData(GameAudioClipType.Hospital_InjectionWorkAudio, "4.03", 0.0f));
        mHospitalSceneAudioClipDatas.Add(new GameSceneSimpleAudioData(GameAudioClipType.Hospital_WashAudion, "4.05", 0.0f));
        mHospitalSceneAudioClipDatas.Add(new GameSceneSimpleAudioData(GameAudioClipType.Hospital_InPlateAudio, "4.06", 0.0f));
        mHospitalSceneAudioClipDatas.Add(new GameSceneSimpleAudioData(GameAudioClipType.Hospital_SprayAudio, "4.04", 0.0f));
        mHospitalSceneAudioClipDatas.Add(new GameSceneSimpleAudioData(GameAudioClipType.Hospital_ThermometerAudio, "4.09", 0.0f));
        mHospitalSceneAudioClipDatas.Add(new GameSceneSimpleAudioData(GameAudioClipType.Hospital_WoundplastWorkAudio, "4.07", 0.0f));
        mHospitalSceneAudioClipDatas.Add(new GameSceneSimpleAudioData(GameAudioClipType.Hospital_HeartWorkAudio, "4.08", 0.0f));
        mHospitalSceneAudioClipDatas.Add(new GameSceneSimpleAudioData(GameAudioClipType.Hospital_SpliceBoneAudio, "4.10", 0.0f));
        mHospitalSceneAudioClipDatas.Add(new GameSceneSimpleAudioData(GameAudioClipType.Hospital_XRayMachineMoveAudio, "4.11", 0.0f));
        mHospitalSceneAudioClipDatas.Add(new GameSceneSimpleAudioData(GameAudioClipType.Hospital_EatMedcineAudio, "4.12", 0.0f));
        mHospitalSceneAudioClipDatas.Add(new GameSceneSimpleAudioData(GameAudioClipType.Hospital_XRayFindAudio, "4.13", 0.0f));
        mHospitalSceneAudioClipDatas.Add(new GameSceneSimpleAudioData(GameAudioClipType.Hospital_EatMedcinePersonAudio, "4.12", 0.0f));
        mHospitalSceneAudioClipDatas.Add(new GameSceneSimpleAudioData(GameAudioClipType.Hospital_SickPersonAudio, "5.10", 0.0f));
        mHospitalSceneAudioClipDatas.Add(new GameSceneSimpleAudioData(GameAudioClipType.Hospital_SprayPersonAudio, "5.11", 0.0f));
        mHospitalSceneAudioClipDatas.Add(new GameSceneSimpleAudioData(GameAudioClipType.Hospital_InjectionOrClipPersonAudio, "5.12", 0.0f));
        mHospitalSceneAudioClipDatas.Add(new GameSceneSimpleAudioData(GameAudioClipType.Hospital_RecoveryPersonAudio, "5.01", 0.0f));
        

        // Race audio entries, one per type, returned whole by GameRaceAudioClipListData.
        mRaceSceneAudioClipDatas = new List<GameSceneSimpleAudioData>();
        mRaceSceneAudioClipDatas.Add(new GameSceneSimpleAudioData(GameAudioClipType.Race_TimeCutAudio, "3.01", 0.0f));
        mRaceSceneAudioClipDatas.Add(new GameSceneSimpleAudioData(GameAudioClipType.Race_GetCoinAudio, "3.02", 0.0f));
        mRaceSceneAudioClipDatas.Add(new GameSceneSimpleAudioData(GameAudioClipType.Race_GetFlyPropAudio, "3.03", 0.0f));
        mRaceSceneAudioClipDatas.Add(new GameSceneSimpleAudioData(GameAudioClipType.Race_GetPropAudio, "3.04", 0.0f));
        mRaceSceneAudioClipDatas.Add(new GameSceneSimpleAudioData(GameAudioClipType.Race_CollideObstacleAudio, "3.05", 0.0f));
        mRaceSceneAudioClipDatas.Add(new GameSceneSimpleAudioData(GameAudioClipType.Race_JumpAudio, "3.06", 0.0f));
        mRaceSceneAudioClipDatas.Add(new GameSceneSimpleAudioData(GameAudioClipType.Race_CollideEndAudio, "3.08", 0.0f));
        mRaceSceneAudioClipDatas.Add(new GameSceneSimpleAudioData(GameAudioClipType.Race_ScoreAddingAudio, "3.09", 0.0f));
        mRaceSceneAudioClipDatas.Add(new GameSceneSimpleAudioData(GameAudioClipType.Race_FontUIFallEffectAudio, "3.10", 0.0f));
        mRaceSceneAudioClipDatas.Add(new GameSceneSimpleAudioData(GameAudioClipType.Race_ShowSysUIAudio, string.Empty, 0.0f));
    }

    /// <summary>
    /// Returns null when the type has no entry in the per-type lookup.
    /// </summary>
    public GameSceneSimpleAudioData GameSceneAudioClipData(GameAudioClipType pType) {
        if (mGameSceneAudioClipDatas.ContainsKey(pType)) { return mGameSceneAudioClipDatas[pType]; }
        return null;
    }

    public List<GameSceneSimpleAudioData> GameSceneAudioClipListDatas(GameAudioClipType pType) {
        if (mGameSceneAudioClipListData.ContainsKey(pType)) { return mGameSceneAudioClipListData[pType]; }
        return null;
    }

    /// <summary>
    /// The three properties return the live lists, so changes made by a caller are visible to later
    /// callers.
    /// </summary>
    public List<GameSceneSimpleAudioData> GameRaceAudioClipListData {
        get {
            return mRaceSceneAudioClipDatas;
        }
    }

    public List<GameSceneSimpleAudioData> GameHospitalAudioClipListData {
        get {
            return mHospitalSceneAudioClipDatas;
        }
    }

    public List<GameSceneSimpleAudioData> GameShowerAudioClipListData {
        get {
            return mShowerSceneAudioClipDatas;
        }
    }
    #endregion

    #region 加载存储游戏记录信息
    // 加载并更新记录相关信息
    public void LoadRecord() {
        // The version is read first so that the check at the end still sees the value from before
        // UpdateRecordVersion overwrites it.
        LoadRecrodVersion();
        UpdateRecordVersion();

        // 加载并更新不同游戏数据信息
        InvitationLoadRemainingTimes();
        LoadSceneLimitation();
        LoadRemoveAdsState();
        LoadFeedCategoryRecord();

        // 物品信息读取
        foreach (TallenorStoreProductItemData vProductData in mStoreProductDatas) { vProductData.LoadPurchaseStatus(); }
        foreach (TallenorStoreProductItemData vProductData in mHiddenProductDatas.Values) { vProductData.LoadPurchaseStatus(); }

        // True on a fresh install (-1) and on the first launch after RECORD_VERSION changes. For
        // example, a stored 0 against 1 gives true.
        mIsFirstCheckNewVersion = mLoadedRecordVersion != GameData.RECORD_VERSION ? true : false;
    }

    // 保存存档数据
    public void SaveRecord() {
        // Only flushes PlayerPrefs. Setters that skip this rely on a later call to make their
        // writes durable.
        PlayerPrefs.Save();
    }

    // 存档版本是否发生改变
    public bool RecordVersionIsChanged {
        // Compares the version loaded at startup, so after an upgrade this stays true for the
        // whole session, even though the stored number was already updated.
        get { return mLoadedRecordVersion != GameData.RECORD_VERSION; }
    }
    // 是否是新下载安装的启动
    public bool RecordIsNewInstalled {
        // -1 is set only when no record version key exists. Any stored value, even 0, counts as an
        // existing install.
        get { return mLoadedRecordVersion < 0; }
    }
    // 加载记录的存档版本号
    private void LoadRecrodVersion() {
        if (PlayerPrefs.HasKey(mRecordVersionKey)) {
            mLoadedRecordVersion = PlayerPrefs.GetInt(mRecordVersionKey);
        }else{
            mLoadedRecordVersion = -1;
        }
    }
    // 更新存档版本号
    private void UpdateRecordVersion() {
        // Writes and flushes only when the stored number differs from RECORD_VERSION, so an
        // unchanged record is not rewritten.
        if (!RecordVersionIsChanged) { return; }
        
        PlayerPrefs.SetInt(mRecordVersionKey, GameData.RECORD_VERSION);
        SaveRecord();
    }
    #endregion
	
    #region 角色基础数据
    /// <summary>
    /// Builds four roles at indices 0..3: names, map button sprites, base dress parts and base
    /// skins. The ++vIndex pattern keeps the indices of all four tables aligned. It reads
    /// mDressCategoryStepInfos, so InitDressUICategoryInfos must run first.
    /// </summary>
    private void initRoleData() {
        int vIndex = 0;

        // 角色名字
        mRoleName = new Dictionary<int, string>();
        mRoleName.Add(vIndex, "Crace");
        mRoleName.Add(++vIndex, "Julia");
        mRoleName.Add(++vIndex, "Zoe");
        mRoleName.Add(++vIndex, "Cindy");

        // 角色图标
        vIndex = 0;
        mRoleButtonName = new Dictionary<int, string>();
        // Index 1 uses "map3" and index 2 uses "map2", so the sprite number does not follow the
        // role index.
        mRoleButtonName.Add(vIndex, "map1");
        mRoleButtonName.Add(++vIndex, "map3");
        mRoleButtonName.Add(++vIndex, "map2");
        mRoleButtonName.Add(++vIndex, "map4");

        // 角色用于装扮的基础数据
        vIndex = 0;
        mRoleBaseDress = new Dictionary<int, Dictionary<string, string>>();
        mRoleBaseSkin = new Dictionary<int, string>();

        // Each base dress maps four UI category names (body, eyecolor, hair and horn) to asset
        // names. The skin table repeats the body value for the same index.
        Dictionary<string, string> vDress = new Dictionary<string, string>();
        vDress.Add(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Body], "skin_001_001");
        vDress.Add(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Eyecolor], "eyecolor_001_001");
        vDress.Add(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Hair], "hair_001_001");
        vDress.Add(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Horn], "horn_001_001");
        mRoleBaseDress.Add(vIndex, vDress);
        mRoleBaseSkin.Add(vIndex, "skin_001_001");

        Dictionary<string, string> vDress1 = new Dictionary<string, string>();
        vDress1.Add(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Body], "skin_001_002");
        vDress1.Add(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Eyecolor], "eyecolor_001_005");
        vDress1.Add(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Hair], "hair_010_001");
        vDress1.Add(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Horn], "horn_006_001");
        mRoleBaseDress.Add(++vIndex, vDress1);
        mRoleBaseSkin.Add(vIndex, "skin_001_002");

        Dictionary<string, string> vDress2 = new Dictionary<string, string>();
        vDress2.Add(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Body], "skin_001_003");
        vDress2.Add(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Eyecolor], "eyecolor_001_010");
        vDress2.Add(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Hair], "hair_004_001");
        vDress2.Add(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Horn], "horn_005_001");
        mRoleBaseDress.Add(++vIndex, vDress2);
        mRoleBaseSkin.Add(vIndex, "skin_001_003");

        Dictionary<string, string> vDress3 = new Dictionary<string, string>();
        vDress3.Add(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Body], "skin_001_006");
        vDress3.Add(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Eyecolor], "eyecolor_001_004");
        vDress3.Add(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Hair], "hair_017_001");
        vDress3.Add(mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Horn], "horn_005_001");
        mRoleBaseDress.Add(++vIndex, vDress3);
        mRoleBaseSkin.Add(vIndex, "skin_001_006");

        // Saved names replace the defaults, so the default names hold only where nothing was
        // saved.
        loadRoleName();
    }

    // 根据索引获取Role 按钮的名字
    public string getRoleButtonName(int pIndex) {
        // An out-of-range index only logs. The lookup that follows then throws
        // KeyNotFoundException for a missing key.
        if (pIndex >= mRoleButtonName.Count || pIndex < 0) {
            Debug.LogError("getRoleButtonName --> pIndex is Illegal");
        }
        return mRoleButtonName[pIndex];
    }

    // 获取当前Role 按钮的字段
    public string getCurRoleBtnName() {
        // Uses mCurSelectRoleIndex, which starts at 0 and is not range-checked when set.
        return getRoleButtonName(mCurSelectRoleIndex);
    }

    // 根据索引获取Role 的名字
    public string getRoleName(int pIndex) {
        // Same log-then-index behaviour as getRoleButtonName for indices outside 0..Count-1.
        if (pIndex >= mRoleName.Count || pIndex < 0) {
            Debug.LogError("getRoleName --> pIndex is Illegal");
        }
        return mRoleName[pIndex];
    }

    // 获取当前Role 的字段
    public string getCurRoleName() {
        return getRoleName(mCurSelectRoleIndex);
    }

    public Dictionary<string , string> getRoleBaseDressData(int pIndex) {
        // Returns the live inner dictionary, so edits by a caller change the base dress for later
        // callers too.
        if (pIndex >= mRoleBaseDress.Count || pIndex < 0) {
            Debug.LogError("getRoleBaseDressData --> pIndex is Illegal");
        }

        return mRoleBaseDress[pIndex];
    }

    public string getRoleBaseSkinData(int pIndex) {
        if (pIndex >= mRoleBaseDress.Count || pIndex < 0)
        {
            Debug.LogError("getRoleBaseSkinData --> pIndex is Illegal");
        }

        return mRoleBaseSkin[pIndex];
    }
    /// <summary>
    /// 当前角色类型
    /// </summary>
    public int CurSelectRoleIndex {
        get 
        {
            return mCurSelectRoleIndex;
        }

        set 
        {
            mCurSelectRoleIndex = value;
        }
    }

    /// <summary>
    /// 获取角色名信息
    /// </summary>
    public Dictionary<int, string> AllPonyNames {
        // Returns the live name map. Callers may edit names in place and then call saveRoleName to
        // persist them.
        get {
            return mRoleName;
        }
    }

    /// <summary>
    /// 加载角色名信息
    /// </summary>
    private void loadRoleName() {
        // Plain keys "RoleNameKey0" to "RoleNameKey3", without hashing or verification. Only keys
        // that exist replace the defaults.
        for (int i = 0; i < mRoleName.Count; i++) {
            if (PlayerPrefs.HasKey(mRoleNameKey + i.ToString())) {
                mRoleName[i] = PlayerPrefs.GetString(mRoleNameKey + i.ToString());
            }
        }
    }

    /// <summary>
    /// 存储角色名
    /// </summary>
    public void saveRoleName() {
        // Writes every name, including unchanged defaults, then flushes.
        for (int i = 0; i < mRoleName.Count; i++) {
            PlayerPrefs.SetString(mRoleNameKey + i.ToString() , mRoleName[i]);
        }

        SaveRecord();
    }
    #endregion
	
    #region 角色限制
    private void initRoleStore() {
        // Reused when Init runs again. Clearing first keeps Dictionary.Add from throwing on the
        // same indices.
        if (mRoleLimitation == null) {
            mRoleLimitation = new Dictionary<int, bool>();
        }else{
            mRoleLimitation.Clear();
        }

        int vIndex = 0;

        // All four roles start as obtained.
        mRoleLimitation.Add(vIndex, true);
        mRoleLimitation.Add(++vIndex, true);
        mRoleLimitation.Add(++vIndex, true);
        mRoleLimitation.Add(++vIndex, true);
    }

    /// <summary>
    /// 角色限制
    /// </summary>
    public bool isRoleObtained() {
        // True only if every index from 0 to RoleCount-1 is obtained, and it stops at the first
        // missing one. With the defaults above this is true.
        bool vIsObtained = true;
        for (int vIndex = 0; vIndex < RoleCount; vIndex++) {
            if (!isRoleObtained(vIndex)) {
                vIsObtained = false;
                break;
            }
        }

        return vIsObtained;
    }

    /// <summary>
    /// 目标角色是否已获得
    /// </summary>
    public bool isRoleObtained(int pIndex) {
        // Indices without an entry count as not obtained.
        if (mRoleLimitation.ContainsKey(pIndex)) {
            return mRoleLimitation[pIndex];
        }
        return false;
    }

    /// <summary>
    /// 解除限制
    /// </summary>
    public void UnlockRole(int pIndex) {
        // The indexer adds or overwrites, then SaveRoleLimitation writes and flushes.
        mRoleLimitation[pIndex] = true;
        SaveRoleLimitation(pIndex, true);
    }
    public void UnlockAllRole() {
        // Unlocks each index up to RoleCount, writing and flushing PlayerPrefs once per role.
        for (int vIndex = 0; vIndex < RoleCount; vIndex++) {
            UnlockRole(vIndex);
        }
    }

    /// <summary>
    /// 保存记录
    /// </summary>
    private void SaveRoleLimitation(int pIndex, bool pLock) {
        // The key is the hash of the index text, for example the hash of "0", so these keys share
        // a form with other hashed numeric-text keys.
        string vKey = pIndex.ToString().GetHashCode().ToString();
        int vUnLock = pLock ? 1 : 0;
        PlayerPrefs.SetInt(vKey, vUnLock);

        // The literal "_verification" matches mVerificationSuffix. The verification value hashes
        // EncryptionPrefix followed by the hashed key text, not by the stored 1 or 0.
        string vVerificationKey = (vKey + "_verification").GetHashCode().ToString();
        int vVerificationValue = (EncryptionPrefix + vKey.ToString()).GetHashCode();
        PlayerPrefs.SetInt(vVerificationKey, vVerificationValue);

        SaveRecord();
    }
    
    /// <summary>
    /// 读取记录
    /// </summary>
    private void LoadRoleLimitation() {
        for (int vIndex = 0; vIndex < RoleCount; vIndex++) {
            // Reads each index's stored flag. When the verification matches, a stored 1 marks the
            // role obtained and anything else marks it not obtained.
            string vKey = vIndex.ToString().GetHashCode().ToString();
            if (!PlayerPrefs.HasKey(vKey)) { continue; }

            int vUnlock = PlayerPrefs.GetInt(vKey);

            string vVerificationKey = (vKey + "_verification").GetHashCode().ToString();
            // Recomputes the same prefix-plus-key hash that SaveRoleLimitation writes, so the
            // check does not depend on whether the stored flag is 1 or 0.
            int vVerificationValue = (EncryptionPrefix + vKey.ToString()).GetHashCode();
            int vSavedVerificationValue = PlayerPrefs.GetInt(vVerificationKey);
            if (vVerificationValue == PlayerPrefs.GetInt(vVerificationKey)) {
                mRoleLimitation[vIndex] = (vUnlock == 1);
            }
        }
    }
    #endregion
	
    #region 内容商店商品信息
    private void InitStoreProductInfos() {
        
        // 内容区逻辑初始化
        if (mSceneAllowEnterLimitation == null) {
            mSceneAllowEnterLimitation = new Dictionary<GameSceneId, bool>();
        } else {
            mSceneAllowEnterLimitation.Clear();
        }
        mSceneAllowEnterLimitation.Add(GameSceneId.FeedOutdoor, true);
        mSceneAllowEnterLimitation.Add(GameSceneId.Photo, true);
        mSceneAllowEnterLimitation.Add(GameSceneId.Hospital, true);
        mSceneAllowEnterLimitation.Add(GameSceneId.Shower, true);
        mSceneAllowEnterLimitation.Add(GameSceneId.CoverShoot, true);


        // Bundle ids come from the plugin manager per product id. IsAllContentsObtained and
        // PurchaseStoreProduct match on them later, so each must be unique in the list.
        GamePluginManager vPluginManager = GamePluginManager.ShareManager;
        TallenorStoreProductItemData vData = null;
        if (mStoreProductDatas == null) {
            mStoreProductDatas = new List<TallenorStoreProductItemData>();
        } else {
            mStoreProductDatas.Clear();
        }

        // Fourteen model pack names, shared by the Unlock_All product and the Dresses product.
        string[] vUnlockPacks = { "model_accessories_002", "model_basic_002", "model_dress_002", "model_eyecolor_002", 
                                    "model_eyeshadow_002", "model_eyelash_002", "model_hair_002", "model_horn_002", 
                                    "model_shoes_002", "model_skin_002", "model_tail_002", "model_tattoo_002",
                                    "model_wing_002", "model_sticker_002"
            };

        // The Unlock_All product combines six content kinds: model packs, the invitation limit,
        // five scenes, ad removal, feed categories and roles. Every product receives
        // EncryptionPrefix, which triggers the UUID lookup if nothing has read the prefix yet.
        vData = new TallenorStoreProductItemData(EncryptionPrefix, vPluginManager.StoreProductBundleIdentifier(GameStoreProductId.Unlock_All),
                                             "txt_store_product_title_01", new TallenorUISpriteButtonData("store_all", string.Empty),
                                             string.Empty,
                                             new TallenorStoreProductItemContentBaseData[] { 
                                                 new GameStoreProductItemContentDressModelPackData(vUnlockPacks),
                                                 new GameStoreProductItemContentInvitationLimitationData(),
                                                 new GameStoreProductItemContentSceneLimitationData(new GameSceneId[]{ GameSceneId.FeedOutdoor, 
                                                                                                                       GameSceneId.Hospital, 
                                                                                                                       GameSceneId.Photo,
                                                                                                                       GameSceneId.Shower,
                                                                                                                       GameSceneId.CoverShoot }),
                                                 new GameStoreProductItemContentRemoveAdsData(),
                                                 new GameStoreProductItemFeedCategoryData(),
                                                 new GameStoreProductItemRoleData()
                                             });
        mStoreProductDatas.Add(vData);

        vData = new TallenorStoreProductItemData(EncryptionPrefix, vPluginManager.StoreProductBundleIdentifier(GameStoreProductId.SceneLimitation_Feed),
                                             "txt_store_product_title_02", new TallenorUISpriteButtonData("store_spa", string.Empty),
                                             string.Empty, 
                                             new TallenorStoreProductItemContentBaseData[] { 
                                                 new GameStoreProductItemContentSceneLimitationData(new GameSceneId[]{ GameSceneId.FeedOutdoor }) 
                                             });
        mStoreProductDatas.Add(vData);

        vData = new TallenorStoreProductItemData(EncryptionPrefix, vPluginManager.StoreProductBundleIdentifier(GameStoreProductId.SceneLimitation_Hospital),
                                             "txt_store_product_title_03", new TallenorUISpriteButtonData("store_doctor", string.Empty),
                                             string.Empty, 
                                             new TallenorStoreProductItemContentBaseData[]{
                                                 new GameStoreProductItemContentSceneLimitationData(new GameSceneId[]{ GameSceneId.Hospital })
                                             });
        mStoreProductDatas.Add(vData);

        // One product releases both CoverShoot and Photo.
        vData = new TallenorStoreProductItemData(EncryptionPrefix, vPluginManager.StoreProductBundleIdentifier(GameStoreProductId.SceneLimitation_Photo),
                                             "txt_store_product_title_04", new TallenorUISpriteButtonData("store_pony", string.Empty),
                                             string.Empty, new TallenorStoreProductItemContentBaseData[]{
                                                 new GameStoreProductItemContentSceneLimitationData(new GameSceneId[]{ GameSceneId.CoverShoot, GameSceneId.Photo })
                                             });
        mStoreProductDatas.Add(vData);

        vData = new TallenorStoreProductItemData(EncryptionPrefix, vPluginManager.StoreProductBundleIdentifier(GameStoreProductId.SceneLimitation_Shower),
                                             "txt_store_product_title_06", new TallenorUISpriteButtonData("store_party", string.Empty),
                                             string.Empty, new TallenorStoreProductItemContentBaseData[]{
                                                 new GameStoreProductItemContentSceneLimitationData(new GameSceneId[]{ GameSceneId.Shower })
                                             });
        mStoreProductDatas.Add(vData);



        vData = new TallenorStoreProductItemData(EncryptionPrefix, vPluginManager.StoreProductBundleIdentifier(GameStoreProductId.Dresses),
                                             "txt_store_product_title_05", new TallenorUISpriteButtonData("store_fca", string.Empty),
                                             string.Empty, 
                                             new TallenorStoreProductItemContentBaseData[]{
                                                 new GameStoreProductItemContentDressModelPackData(vUnlockPacks),
                                                 new GameStoreProductItemFeedCategoryData()
                                             });
        mStoreProductDatas.Add(vData);

        // 去广告信息
        vData = new GameStoreProductItemData(EncryptionPrefix, vPluginManager.StoreProductBundleIdentifier(GameStoreProductId.RemoveAds), 
                                             "txt_store_remove_ads", new TallenorUISpriteButtonData("btn_biggreen", string.Empty), 
                                             string.Empty, 
                                             new TallenorStoreProductItemContentBaseData[] { 
                                                 new GameStoreProductItemContentRemoveAdsData() 
                                             }, "txt_store_no_ads");
        mStoreProductDatas.Add(vData);

        vData = new TallenorStoreProductItemData(EncryptionPrefix, vPluginManager.StoreProductBundleIdentifier(GameStoreProductId.AllPonies),
                                             "txt_store_product_title_07", new TallenorUISpriteButtonData("store_pony", string.Empty),
                                             string.Empty,
                                             new TallenorStoreProductItemContentBaseData[]{
                                                 new GameStoreProductItemRoleData()
                                             });
        mStoreProductDatas.Add(vData);

        // The hidden map is created or cleared but not filled here, so HiddenStoreData returns
        // null unless entries are added elsewhere.
        if (mHiddenProductDatas == null) {
            mHiddenProductDatas = new Dictionary<GameStoreProductId, TallenorStoreProductItemData>();
        }else{
            mHiddenProductDatas.Clear();
        }
    }
    // 返回商品数据信息
    public List<TallenorStoreProductItemData> StoreProductDatas { get { return mStoreProductDatas; } }
    // 内容是否已经全部获得
    public bool IsAllContentsObtained() {
        // Only the Unlock_All product is checked. If no product carries its bundle id, the result
        // is false.
        string vBundleIdentifier = GamePluginManager.ShareManager.StoreProductBundleIdentifier(GameStoreProductId.Unlock_All);
        foreach (TallenorStoreProductItemData vProductData in mStoreProductDatas) {
            if (vProductData.BundleId == vBundleIdentifier) {
                return vProductData.IsContentsObtained;
            }
        }
        return false;
    }
    // 获取隐藏功能数据
    public TallenorStoreProductItemData HiddenStoreData(GameStoreProductId pProductId) {
        // Null for ids without an entry.
        if (!mHiddenProductDatas.ContainsKey(pProductId)) { return null; }
        return mHiddenProductDatas[pProductId];
    }
    
    public void PurchaseStoreProduct(string pProductBundleId) {
        // Only the first product with a matching bundle id is purchased, and an unknown id does
        // nothing. SaveRecord flushes whatever the product's contents wrote.
        foreach (TallenorStoreProductItemData vProductData in mStoreProductDatas) {
            if (vProductData.BundleId == pProductBundleId) {
                vProductData.Purchase();
                SaveRecord();
                break;
            }
        }
    }
    #endregion
	
	#region 坐标信息
	/// <summary>
	/// enterscenePos is read fresh for each use and gives 1.2 on screens wider than 4:3, 1.0
	/// otherwise. The entry, stage-exit and award-entry positions mirror it on the x axis; the
	/// stage-exit pair also has z = 2.
	/// </summary>
	private void InitPostionInfo(){
		mEnterScectInitPos = new Vector3[]{new Vector3(enterscenePos,0,0),new Vector3(-enterscenePos,0,0)};
        mStagePos = new Vector3[] { new Vector3(0.317f, 0, 0), new Vector3(-0.317f, 0, 0) };
        mLevelStagePos = new Vector3[] { new Vector3(enterscenePos, 0, 2f), new Vector3(-enterscenePos, 0, 2f) };                               
        mAwardEnterPos = new Vector3(enterscenePos,0,0);
        // Three award positions from right to centre to left at x = 0.55, 0 and -0.55.
        mAwardPos = new Vector3[]{new Vector3(0.55f,0,0),new Vector3(0, 0, 0), new Vector3(-0.55f,0,0)};
        mGetAwardPos = new Vector3(0, 0, 0.8f);

        // PK界面新增动画信息
        animCharacterVoteHappy = new TallenorRoleIdleAnimData("contest_happy", null, null);
        animCharacterVoteLose = new TallenorRoleIdleAnimData("Vote disappointed", null, null);
        animCharactergGetCup1 = new TallenorRoleIdleAnimData("contest_cup1", new TallenorRoleIdleAnimAudioData("7.07"), null);
        animCharactergGetCup2 = new TallenorRoleIdleAnimData("contest_cup2", null, null);
        mAddScoreAudioData = new TallenorRoleIdleAnimAudioData("3.11", true);
        mAddScoreOverAudioData = new TallenorRoleIdleAnimAudioData("3.12");


        // Eleven skin asset names, skin_001_001 to skin_001_011, returned by SkinListData as the
        // live list.
        mSkinLists  = new List<string>();
        mSkinLists.Add("skin_001_001");
        mSkinLists.Add("skin_001_002");
        mSkinLists.Add("skin_001_003");
        mSkinLists.Add("skin_001_004");
        mSkinLists.Add("skin_001_005");
        mSkinLists.Add("skin_001_006");
        mSkinLists.Add("skin_001_007");
        mSkinLists.Add("skin_001_008");
        mSkinLists.Add("skin_001_009");
        mSkinLists.Add("skin_001_010");
        mSkinLists.Add("skin_001_011");

        // Six fixed default names in a public list that callers can read or change directly.
        mPonysName = new List<string>();
        mPonysName.Add("Lucy");
        mPonysName.Add("Lola");
        mPonysName.Add("Molly");
        mPonysName.Add("Daisy");
        mPonysName.Add("Fluffy");
        mPonysName.Add("Mittens");
	}

    public List<string> SkinListData
    {
        get
        {
            return mSkinLists;
        } 
    }
    #endregion

    #region Admob 是否第一次进入投票场景
    public bool IsFirstEnterVoteScene {
        get 
        {
            // Reading this property has a side effect. The first read ever writes the marker key
            // and returns true, and later reads return false. The write is not flushed, so an exit
            // before the next save makes the next launch report true again.
            if (!PlayerPrefs.HasKey("TallenorPony_ResetPowerValue"))
            {
                PlayerPrefs.SetString("TallenorPony_ResetPowerValue", "true");
                mIsFirstEnterVoteScene = true;
            }
            else 
            {
                mIsFirstEnterVoteScene = false;
            }
            return mIsFirstEnterVoteScene;
        }
    }

    /// <summary>
    /// PK 得奖机制
    /// </summary>
    public bool IsPonyGertAward 
    {
        get 
        {
            bool vIsPonyGetAward = false;
                        
            // When the last two results match, the next one is forced to the opposite. Two misses
            // (0, 0) force an award, and two awards (1, 1) force a miss, so no result repeats
            // three times in a row. Both fields start at 0, so the first call in a session always
            // awards.
            if (oneFontResult == towFontResult)
            {
                vIsPonyGetAward = oneFontResult == 0 ? true : false;

                // Shifts the window: the newer result becomes the older one, and this call's
                // result is stored as the newer.
                oneFontResult = towFontResult;
                towFontResult = vIsPonyGetAward ? 1 : 0;

                return vIsPonyGetAward;
            }

            // Otherwise a fresh draw from 0 to 4 wins when below 2, a 40 percent chance, and the
            // window shifts the same way.
            int vRandomValue = UnityEngine.Random.Range(0, mRandomBase);

            if (vRandomValue < mWintTimeOnceTurn)
            {
                vIsPonyGetAward = true;
            }
            else
            {
                vIsPonyGetAward = false;
            }
 
            oneFontResult = towFontResult;
            towFontResult = vIsPonyGetAward ? 1 : 0;
            
            return vIsPonyGetAward;
        }
    }
    #endregion

    private float enterscenePos
    {
        get
        {
            // Width divided by height. 1920×1080 gives about 1.78, which returns 1.2. 1024×768
            // gives 1.3333334 as a float, which is not strictly greater, so it returns 1.0.
            float screenvLenth = (float)Screen.width / (float)Screen.height;
            if (screenvLenth > 1.3333334f)
            {
                return 1.2f;
            }
            return 1.0f;
        }
        set
        {
            enterscenePos = value;
            mEnterScectInitPos = new Vector3[] { new Vector3(enterscenePos, 0, 0), new Vector3(-enterscenePos, 0, 0) };
            mLevelStagePos = new Vector3[] { new Vector3(enterscenePos, 0, 0), new Vector3(-enterscenePos, 0, 0) };
            mAwardEnterPos = new Vector3(enterscenePos, 0, 0);
        }
    }

    public void GetOutOfScenePointx(Camera camera)
    {
        // Logs the visible world size at z = -1 for the given camera and returns nothing.
        Vector2 vSceneSize = GetSceneSize(camera, -1f);
        Debug.Log("-------------" + vSceneSize);
    }

    public static Vector2 GetSceneSize(Camera camera, float z)
    {
        // Takes the screen depth of a point at the camera's x and y with the given world z. Both
        // screen corners are then unprojected at that depth.
        var vLeftTopRes = camera.WorldToScreenPoint(new Vector3(camera.transform.position.x, camera.transform.position.y, z));
        var vLeftTopTarget = new Vector3(0, 0, vLeftTopRes.z);
        // Unprojects with Camera.main, not the camera passed in, so the two must share a
        // projection for the size to be right, and a scene without a MainCamera-tagged camera
        // makes Camera.main null.
        var vLeftTop = Camera.main.ScreenToWorldPoint(vLeftTopTarget);

        var vRightDownTarget = new Vector3(Screen.width, Screen.height, vLeftTopRes.z);
        var vRightDown = Camera.main.ScreenToWorldPoint(vRightDownTarget);

        // Screen point (0, 0) is Unity's bottom-left corner. Mathf.Abs makes the corner order
        // irrelevant, so the result is the visible world width and height at that depth.
        float vWidth = Mathf.Abs(vLeftTop.x - vRightDown.x);
        float vHeight = Mathf.Abs(vLeftTop.y - vRightDown.y);

        return new Vector2(vWidth, vHeight);
    }
}
