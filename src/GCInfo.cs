using UnityEngine;

/// <summary>
/// Layout of the GC portal: pages are designed on an 800x1280 portrait or 1280x800 landscape
/// canvas and Converter scales their rects to the screen.
/// </summary>
public class GCInfo
{
	public enum TabToShow {Leader}

	public static TabToShow leaderTab;

	public static bool portraitMode {
		get { return Screen.height > Screen.width; }
	}

	public static float MAX_WIDTH {
		get { return portraitMode ? 800 : 1280; }
	}

	public static float MAX_HEIGHT {
		get { return portraitMode ? 1280 : 800; }
	}

	public static Rect Converter(Rect rect) {
		float scaleX = Screen.width / MAX_WIDTH;
		float scaleY = Screen.height / MAX_HEIGHT;
		return new Rect(rect.x * scaleX, rect.y * scaleY, rect.width * scaleX, rect.height * scaleY);
	}
}
