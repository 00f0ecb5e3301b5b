// Stand-in for NGUI's UISprite: the name of the atlas sprite it would draw, kept as state.
public class UISprite : UIWidget
{
	public string spriteName = "";

	/// <summary>
	/// NGUI sizes the widget to its sprite's pixels; there is no atlas here, so the size stays.
	/// </summary>
	public void MakePixelPerfect ()
	{
	}
}
