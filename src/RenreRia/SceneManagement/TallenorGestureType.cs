// The scene gestures a scene manager accepts from the controller's recognizers, combined with "|".
namespace RenreRia.SceneManagement
{
	[System.Flags]
	public enum TallenorGestureType
	{
		None = 0,
		Tap = 1,
		Drag = 2,
		TwoFingerDrag = 4,
		Pinch = 8,
		Swipe = 16,
		LongPress = 32,
		Down = 64,
		Up = 128
	}
}
