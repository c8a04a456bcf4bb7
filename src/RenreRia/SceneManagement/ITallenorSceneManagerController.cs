using UnityEngine;

namespace RenreRia.SceneManagement
{
	// What a scene manager needs from the controller that hosts it: the shared roots and recognizers, the readiness gates and the lifecycle callbacks.
	public interface ITallenorSceneManagerController
	{
		void OnSceneWillEnter(TallenorSceneManagerBase pSceneManager);
		void OnSceneDidEnter(TallenorSceneManagerBase pSceneManager);
		void OnSceneWillExit(TallenorSceneManagerBase pSceneManager);
		void OnSceneDidExit(TallenorSceneManagerBase pSceneManager);

		TapRecognizer GestureTapRecognizer { get; }
		DragRecognizer GestureDragRecognizer { get; }
		PinchRecognizer GesturePinchRecognizer { get; }
		SwipeRecognizer GestureSwipeRecognizer { get; }
		DragRecognizer GestureTwoFingerDragRecognizer { get; }
		FingerDownDetector GestureFingerDownRecognizer { get; }
		FingerUpDetector GestureFingerUpRecognizer { get; }
		LongPressRecognizer GestureLongPressRecognizer { get; }

		Transform SceneContentRootTrans { get; }
		Transform SceneBackgroundRootTrans { get; }
		Transform SceneUIRootTrans { get; }

		bool IsReadyForSceneInit { get; }
		bool IsReadyForScenePlay { get; }
		bool IsReadyForSceneExit { get; }

		bool MusicIsOn { get; set; }
	}
}
