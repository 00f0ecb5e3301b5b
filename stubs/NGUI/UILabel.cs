// Stand-in for NGUI's UILabel: the text it would draw, kept as state so the host can print it.
public class UILabel : UIWidget
{
	public string text = "";
}
