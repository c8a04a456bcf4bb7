// Stand-in for NGUI's UISlider: a progress bar the player can set (here by script: value, onChange, foreground, thumb) or
// drag: a drag moves the value by its share of the slider's length (its background widget's, else its collider's).
using UnityEngine;

public class UISlider : UIProgressBar
{
	public float sliderValue { get { return value; } set { this.value = value; } }

	void OnDrag(Vector2 delta)
	{
		bool horizontal = fillDirection == FillDirection.LeftToRight || fillDirection == FillDirection.RightToLeft;
		BoxCollider box = GetComponent<BoxCollider>();
		float length = mBG != null ? (horizontal ? mBG.width : mBG.height) : box != null ? (horizontal ? box.size.x : box.size.y) : 0f;
		if (length <= 0f) return;
		float move = (horizontal ? delta.x : delta.y) / length;
		value += fillDirection == FillDirection.RightToLeft || fillDirection == FillDirection.TopToBottom ? -move : move;
	}
}
