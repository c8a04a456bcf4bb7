/*
 * Update moves the scene through SceneStatus one step per frame at most: Init in the first frame,
 * InitScene once both this scene and the controller are ready, play once the controller allows it,
 * and the exit once both sides agree after PlayEnd. MainController has to be assigned before the
 * second Update, where the controller is first asked about readiness. Subclasses fill in the
 * virtual Init, Clean, Play and gesture hooks, and the controller's recognizers feed gestures in
 * only while the scene plays. The roots' transforms are saved after init and put back at exit, so
 * a retained scene can run again from the same layout.
 */
using UnityEngine;

namespace RenreRia.SceneManagement
{
	// Drives one scene's life on the player loop: init, enter, play (with the controller's gestures), exit and clean, reporting each step to its controller.
	public abstract class TallenorSceneManagerBase : MonoBehaviour
	{
		/// <summary>
		/// Combined with "|"; OwnsElement tests for overlap, e.g. UI | Background = 5, and 5 &amp;
		/// Content (2) = 0, so content is neither inited nor cleaned.
		/// </summary>
		[System.Flags]
		public enum SceneElementType
		{
			None = 0,
			UI = 1,
			Content = 2,
			Background = 4
		}

		/// <summary>
		/// The normal order is the one declared here; only Update, PlayEnd and OnEnable change the
		/// status.
		/// </summary>
		public enum SceneStatus
		{
			None,
			SceneInit,
			SceneWillEnter,
			ScenePlay,
			SceneWillExit,
			SceneExited
		}

		// The scene's own UI, created under the controller's UI root when the scene owns SceneElementType.UI.
		public GameObject uiPrefab;

		protected ITallenorSceneManagerController mMainController;
		protected Camera mMainCamera;
		protected Transform mUiRootTrans;
		protected Transform mContentRootTrans;
		protected Transform mBackgroundRootTrans;

		/// <summary>
		/// Subclasses set this in InitSceneElementTypes; the default None means InitScene and Clean
		/// touch no root and create no UI.
		/// </summary>
		protected SceneElementType mOwnedSceneElementTypes = SceneElementType.None;
		protected TallenorGestureType mValidGestureTypes = TallenorGestureType.None;
		protected SceneStatus mSceneStatus = SceneStatus.None;

		// Depth of the background root in front of the main camera; InitBackgroundDistance sets it, InitBackground applies it.
		protected float mBackgroundDistance;

		/// <summary>
		/// Keeps handlers from being added twice and lets OnDestroy remove them only if they were
		/// added.
		/// </summary>
		private bool mGesturesListened;

		// The content root's world position when the scene was inited.
		protected Vector3 mContentRootOriginPos;

		/// <summary>
		/// Taken by RecordInitSceneInfos after the elements are inited and put back by
		/// ResumeInitSceneInfos at exit; the background origin values, taken before InitBackground
		/// moves the root, are restored afterwards by CleanBackground.
		/// </summary>
		private Vector3 mContentRootScale, mBackgroundRootPos, mBackgroundRootScale;
		private Quaternion mContentRootRotation, mBackgroundRootRotation;
		private Vector3 mBackgroundOriginPos, mBackgroundOriginScale;
		private Quaternion mBackgroundOriginRotation;

		public virtual ITallenorSceneManagerController MainController
		{
			get
			{
				return mMainController;
			}
			// Caches the controller's content and background roots. Camera.main is read here, so
			// the main camera has to exist when the controller is assigned.
			set
			{
				mMainController = value;
				if (mMainController != null)
				{
					mContentRootTrans = mMainController.SceneContentRootTrans;
					mBackgroundRootTrans = mMainController.SceneBackgroundRootTrans;
				}
				mMainCamera = Camera.main;
			}
		}

		// Set by the controller when the scene being left should be kept for reuse.
		public bool IsSceneRetained
		{
			get;
			set;
		}

		#region Player loop

		private void OnEnable()
		{
			// A retained manager activated again runs its whole life once more.
			if (mSceneStatus == SceneStatus.SceneExited)
			{
				mSceneStatus = SceneStatus.None;
			}
		}

		/// <summary>
		/// Since None and SceneInit take separate frames, InitScene runs at the earliest in the
		/// second frame and play starts at the earliest in the third.
		/// </summary>
		private void Update()
		{
			switch (mSceneStatus)
			{
			case SceneStatus.None:
				mSceneStatus = SceneStatus.SceneInit;
				Init();
				break;
			case SceneStatus.SceneInit:
				// The scene's own check is evaluated first, so the controller is not asked while
				// the scene is still preparing.
				if (IsSceneReadyForInitialization && mMainController.IsReadyForSceneInit)
				{
					InitScene();
				}
				break;
			case SceneStatus.SceneWillEnter:
				if (mMainController.IsReadyForScenePlay)
				{
					// The status changes before PlayStart, so a PlayEnd called from PlayStart is
					// accepted and AllowSceneTouch is already true.
					mSceneStatus = SceneStatus.ScenePlay;
					ListenGestures(true);
					PlayStart();
					mMainController.OnSceneDidEnter(this);
				}
				break;
			case SceneStatus.ScenePlay:
				PlayUpdate();
				break;
			case SceneStatus.SceneWillExit:
				if (mMainController.IsReadyForSceneExit && IsSceneReadyForExit)
				{
					// Once the status is SceneExited, Update does nothing more until OnEnable
					// resets it to None.
					mSceneStatus = SceneStatus.SceneExited;
					ResumeInitSceneInfos();
					Clean();
					mMainController.OnSceneDidExit(this);
				}
				break;
			}
		}

		private void FixedUpdate()
		{
			if (mSceneStatus == SceneStatus.ScenePlay)
			{
				FixedPlayUpdate();
			}
		}

		/// <summary>
		/// If gestures were never subscribed or were already removed, ListenGestures returns
		/// without doing anything.
		/// </summary>
		private void OnDestroy()
		{
			ListenGestures(false);
		}

		/// <summary>
		/// Elements are inited in the order background, content, UI. The roots are recorded after
		/// those steps, and the controller hears OnSceneWillEnter last, when everything is set up.
		/// </summary>
		private void InitScene()
		{
			mSceneStatus = SceneStatus.SceneWillEnter;

			if (OwnsElement(SceneElementType.Background))
			{
				InitBackground();
			}
			if (OwnsElement(SceneElementType.Content))
			{
				InitContent();
			}
			if (OwnsElement(SceneElementType.UI))
			{
				InitUI();
			}
			// The scene's sound starts in the controller's current music setting.
			SwitchSceneSound(mMainController.MusicIsOn);

			RecordInitSceneInfos();
			ProcessWhenSceneInited();

			mMainController.OnSceneWillEnter(this);
		}

		private bool OwnsElement(SceneElementType pType)
		{
			return (mOwnedSceneElementTypes & pType) != 0;
		}

		#endregion

		#region Init and Clean

		/// <summary>
		/// An override that skips base.Init leaves both type fields at None unless it sets them
		/// itself.
		/// </summary>
		protected virtual void Init()
		{
			InitSceneElementTypes();
			InitSceneGestureTypes();
		}

		protected virtual void InitSceneElementTypes()
		{
			mOwnedSceneElementTypes = SceneElementType.None;
		}

		protected virtual void InitSceneGestureTypes()
		{
			mValidGestureTypes = TallenorGestureType.None;
		}

		protected virtual bool IsSceneReadyForInitialization
		{
			get
			{
				return true;
			}
		}

		protected virtual bool IsSceneReadyForExit
		{
			get
			{
				return true;
			}
		}

		// Default: the background root keeps its current depth in front of the camera.
		protected virtual void InitBackgroundDistance()
		{
			// Depth is the offset's projection on the camera's forward axis, e.g. a camera at z
			// -10 looking along +z and a root at z 5 give 15.
			mBackgroundDistance = Vector3.Dot(mBackgroundRootTrans.position - mMainCamera.transform.position, mMainCamera.transform.forward);
		}

		protected virtual void InitBackground()
		{
			mBackgroundOriginPos = mBackgroundRootTrans.localPosition;
			mBackgroundOriginRotation = mBackgroundRootTrans.localRotation;
			mBackgroundOriginScale = mBackgroundRootTrans.localScale;

			InitBackgroundDistance();

			Transform cameraTrans = mMainCamera.transform;
			float depth = Vector3.Dot(mBackgroundRootTrans.position - cameraTrans.position, cameraTrans.forward);
			// Moves the root along the camera's forward axis only, by the gap to
			// mBackgroundDistance, e.g. a wanted 20 at depth 15 moves it 5 forward; its sideways
			// offset is kept.
			mBackgroundRootTrans.position += cameraTrans.forward * (mBackgroundDistance - depth);
		}

		protected virtual void InitContent()
		{
		}

		protected virtual void InitUI()
		{
			if (uiPrefab != null)
			{
				// The prefab instance becomes mUiRootTrans, which CleanUI later destroys.
				mUiRootTrans = NGUITools.AddChild(mMainController.SceneUIRootTrans.gameObject, uiPrefab).transform;
			}
		}

		// A UITexture under the background root showing the given texture, or the one loaded by name.
		protected UITexture GenerateBackgroundUiTexture(Vector3 pScale, int pDepth, Texture pTexture, string pTextureName)
		{
			// A given texture wins over the name. With neither, the UITexture is created with no
			// texture. MakePixelPerfect sizes the widget to the texture before pScale replaces its
			// local scale.
			UITexture background = NGUITools.AddChild<UITexture>(mBackgroundRootTrans.gameObject);
			if (pTexture == null && !string.IsNullOrEmpty(pTextureName))
			{
				pTexture = Resources.Load(pTextureName, typeof(Texture)) as Texture;
			}
			background.mainTexture = pTexture;
			background.depth = pDepth;
			background.MakePixelPerfect();
			background.transform.localScale = pScale;
			return background;
		}

		protected virtual void RecordInitSceneInfos()
		{
			// The content position is kept in world space, the other values in local space.
			mContentRootOriginPos = mContentRootTrans.position;
			mContentRootRotation = mContentRootTrans.localRotation;
			mContentRootScale = mContentRootTrans.localScale;

			mBackgroundRootPos = mBackgroundRootTrans.localPosition;
			mBackgroundRootRotation = mBackgroundRootTrans.localRotation;
			mBackgroundRootScale = mBackgroundRootTrans.localScale;
		}

		protected virtual void ResumeInitSceneInfos()
		{
			mContentRootTrans.localRotation = mContentRootRotation;
			mContentRootTrans.localScale = mContentRootScale;
			mContentRootTrans.position = mContentRootOriginPos;

			mBackgroundRootTrans.localPosition = mBackgroundRootPos;
			mBackgroundRootTrans.localRotation = mBackgroundRootRotation;
			mBackgroundRootTrans.localScale = mBackgroundRootScale;
		}

		protected virtual void ProcessWhenSceneInited()
		{
		}

		/// <summary>
		/// Cleans in reverse order of InitScene: UI, then content, then background.
		/// </summary>
		protected virtual void Clean()
		{
			if (OwnsElement(SceneElementType.UI))
			{
				CleanUI();
			}
			if (OwnsElement(SceneElementType.Content))
			{
				CleanContent();
			}
			if (OwnsElement(SceneElementType.Background))
			{
				CleanBackground();
			}
		}

		protected virtual void CleanUI()
		{
			if (mUiRootTrans != null)
			{
				Destroy(mUiRootTrans.gameObject);
				mUiRootTrans = null;
			}
		}

		protected virtual void CleanContent()
		{
		}

		protected virtual void CleanBackground()
		{
			mBackgroundRootTrans.localPosition = mBackgroundOriginPos;
			mBackgroundRootTrans.localRotation = mBackgroundOriginRotation;
			mBackgroundRootTrans.localScale = mBackgroundOriginScale;
		}

		#endregion

		#region Play

		protected virtual void PlayStart()
		{
		}

		protected virtual void PlayUpdate()
		{
		}

		protected virtual void FixedPlayUpdate()
		{
		}

		// Leaves play: the controller is told the scene will exit, and the exit itself follows once both sides are ready.
		protected virtual void PlayEnd()
		{
			// A repeated PlayEnd, or one called outside play, tells the controller nothing.
			if (mSceneStatus != SceneStatus.ScenePlay)
			{
				return;
			}

			mSceneStatus = SceneStatus.SceneWillExit;
			ListenGestures(false);
			mMainController.OnSceneWillExit(this);
		}

		// Returns whether the back event was handled.
		public virtual bool ProcessBackEvent()
		{
			return false;
		}

		public virtual void SwitchSceneSound(bool pEnabled)
		{
			// The true includes inactive children, but only sources that exist at this moment are
			// switched.
			foreach (AudioSource source in GetComponentsInChildren<AudioSource>(true))
			{
				source.mute = !pEnabled;
			}
		}

		#endregion

		#region Gestures

		/// <summary>
		/// Overrides can block touches during play too; outside play they are always blocked here.
		/// </summary>
		protected virtual bool AllowSceneTouch
		{
			get
			{
				return mSceneStatus == SceneStatus.ScenePlay;
			}
		}

		private void ListenGestures(bool pListen)
		{
			// If the controller is missing at OnDestroy, no handler is removed.
			if (mGesturesListened == pListen || mMainController == null)
			{
				return;
			}
			mGesturesListened = pListen;

			ITallenorSceneManagerController controller = mMainController;
			if (pListen)
			{
				controller.GestureTapRecognizer.OnGesture += OnTapGesture;
				controller.GestureDragRecognizer.OnGesture += OnDragGesture;
				controller.GestureTwoFingerDragRecognizer.OnGesture += OnTwoFingerDragGesture;
				controller.GesturePinchRecognizer.OnGesture += OnPinchGesture;
				controller.GestureSwipeRecognizer.OnGesture += OnSwipeGesture;
				controller.GestureLongPressRecognizer.OnGesture += OnLongPressGesture;
				controller.GestureFingerDownRecognizer.OnFingerEvent += OnFingerDownEvent;
				controller.GestureFingerUpRecognizer.OnFingerEvent += OnFingerUpEvent;
			}
			else
			{
				controller.GestureTapRecognizer.OnGesture -= OnTapGesture;
				controller.GestureDragRecognizer.OnGesture -= OnDragGesture;
				controller.GestureTwoFingerDragRecognizer.OnGesture -= OnTwoFingerDragGesture;
				controller.GesturePinchRecognizer.OnGesture -= OnPinchGesture;
				controller.GestureSwipeRecognizer.OnGesture -= OnSwipeGesture;
				controller.GestureLongPressRecognizer.OnGesture -= OnLongPressGesture;
				controller.GestureFingerDownRecognizer.OnFingerEvent -= OnFingerDownEvent;
				controller.GestureFingerUpRecognizer.OnFingerEvent -= OnFingerUpEvent;
			}
		}

		private bool AcceptGesture(TallenorGestureType pType)
		{
			// E.g. mValidGestureTypes = Tap | Swipe = 17; a Drag (2) gives 17 & 2 = 0 and is
			// dropped.
			return AllowSceneTouch && (mValidGestureTypes & pType) != 0;
		}

		private void OnTapGesture(TapGesture pGesture)
		{
			// The hook's handled result is not used by these dispatchers.
			if (AcceptGesture(TallenorGestureType.Tap)) ProcessSceneTapAfterBase(pGesture);
		}

		private void OnDragGesture(DragGesture pGesture)
		{
			if (AcceptGesture(TallenorGestureType.Drag)) ProcessSceneDragAfterBase(pGesture);
		}

		private void OnTwoFingerDragGesture(DragGesture pGesture)
		{
			if (AcceptGesture(TallenorGestureType.TwoFingerDrag)) ProcessSceneTwoFingerDragAfterBase(pGesture);
		}

		private void OnPinchGesture(PinchGesture pGesture)
		{
			if (AcceptGesture(TallenorGestureType.Pinch)) ProcessScenePinchAfterBase(pGesture);
		}

		private void OnSwipeGesture(SwipeGesture pGesture)
		{
			if (AcceptGesture(TallenorGestureType.Swipe)) ProcessSceneSwipeAfterBase(pGesture);
		}

		private void OnLongPressGesture(LongPressGesture pGesture)
		{
			if (AcceptGesture(TallenorGestureType.LongPress)) ProcessSceneLongPressAfterBase(pGesture);
		}

		private void OnFingerDownEvent(FingerDownEvent pEvent)
		{
			if (AcceptGesture(TallenorGestureType.Down)) ProcessSceneFingerDownAfterBase(pEvent);
		}

		private void OnFingerUpEvent(FingerUpEvent pEvent)
		{
			if (AcceptGesture(TallenorGestureType.Up)) ProcessSceneFingerUpAfterBase(pEvent);
		}

		// Each hook returns whether it handled the gesture; the base handles none.
		protected virtual bool ProcessSceneTapAfterBase(TapGesture pTapGesture)
		{
			return false;
		}

		protected virtual bool ProcessSceneDragAfterBase(DragGesture pDragGesture)
		{
			return false;
		}

		protected virtual bool ProcessSceneTwoFingerDragAfterBase(DragGesture pDragGesture)
		{
			return false;
		}

		protected virtual bool ProcessScenePinchAfterBase(PinchGesture pPinchGesture)
		{
			return false;
		}

		protected virtual bool ProcessSceneSwipeAfterBase(SwipeGesture pSwipeGesture)
		{
			return false;
		}

		protected virtual bool ProcessSceneLongPressAfterBase(LongPressGesture pLongPressGesture)
		{
			return false;
		}

		protected virtual bool ProcessSceneFingerDownAfterBase(FingerDownEvent pFingerDownEvent)
		{
			return false;
		}

		protected virtual bool ProcessSceneFingerUpAfterBase(FingerUpEvent pFingerUpEvent)
		{
			return false;
		}

		#endregion
	}
}
