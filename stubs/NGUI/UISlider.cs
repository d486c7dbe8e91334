// Replacement for NGUI's UISlider: a progress bar the player can set; the code only sets its value.
public class UISlider : UIProgressBar
{
}
