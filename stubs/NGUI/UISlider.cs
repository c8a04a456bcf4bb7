// Stand-in for NGUI's UISlider: a progress bar the player can set (here by script: value, onChange, foreground, thumb).
public class UISlider : UIProgressBar
{
	public float sliderValue { get { return value; } set { this.value = value; } }
}
