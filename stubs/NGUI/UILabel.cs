// Replacement for NGUI's UILabel: a widget that holds its text.
public class UILabel : UIWidget
{
    public string text = "";
}
