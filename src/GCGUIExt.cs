using UnityEngine;

/// <summary>
/// GUI calls of the GC portal taking rects in the pages' design coordinates (see GCInfo).
/// </summary>
public class GCGUIExt
{
	public enum FontType {Small}

	public static void DrawTexture(Rect rect, Texture2D texture) {
		if (texture != null)
			GUI.DrawTexture(GCInfo.Converter(rect), texture);
	}

	public static bool Button(Rect rect, string text, GUIStyle style) {
		return GUI.Button(GCInfo.Converter(rect), text, style);
	}

	public static void Label(Rect rect, string text, GUIStyle style) {
		GUI.Label(GCInfo.Converter(rect), text, style);
	}

	/// <summary>
	/// The label over the top 40% of the rect, the text field under it.
	/// </summary>
	public static string TextAreaLabled(Rect rect, string text, string label, GUIStyle style) {
		GUI.Label(GCInfo.Converter(LabelPart(rect)), label, style);
		return GUI.TextField(GCInfo.Converter(FieldPart(rect)), text);
	}

	public static string PasswordLabled(Rect rect, string password, string label, GUIStyle style) {
		GUI.Label(GCInfo.Converter(LabelPart(rect)), label, style);
		return GUI.PasswordField(GCInfo.Converter(FieldPart(rect)), password, '*');
	}

	static Rect LabelPart(Rect rect) {
		return new Rect(rect.x, rect.y, rect.width, rect.height * 0.4f);
	}

	static Rect FieldPart(Rect rect) {
		return new Rect(rect.x, rect.y + rect.height * 0.4f, rect.width, rect.height * 0.6f);
	}

	/// <summary>
	/// Draws the texture turned by angle degrees around the rect's centre.
	/// </summary>
	public static void RotatingTexture(Rect rect, Texture2D texture, float angle) {
		if (texture == null)
			return;
		Rect screenRect = GCInfo.Converter(rect);
		Matrix4x4 matrix = GUI.matrix;
		GUIUtility.RotateAroundPivot(angle, new Vector2(screenRect.x + screenRect.width / 2, screenRect.y + screenRect.height / 2));
		GUI.DrawTexture(screenRect, texture);
		GUI.matrix = matrix;
	}

	/// <summary>
	/// A button that keeps the design rect's proportions, centred where the rect lands on the
	/// screen, drawn over the frame texture.
	/// </summary>
	public static bool AspectButton(Rect rect, string text, GUIStyle style, Texture2D frame) {
		Rect screenRect = GetAspectbuttonRect(rect);
		if (frame != null)
			GUI.DrawTexture(screenRect, frame);
		return GUI.Button(screenRect, text, style);
	}

	public static Rect GetAspectbuttonRect(Rect rect) {
		Rect screenRect = GCInfo.Converter(rect);
		float scale = Mathf.Min(Screen.width / GCInfo.MAX_WIDTH, Screen.height / GCInfo.MAX_HEIGHT);
		float width = rect.width * scale;
		float height = rect.height * scale;
		return new Rect(screenRect.x + (screenRect.width - width) / 2, screenRect.y + (screenRect.height - height) / 2, width, height);
	}

	/// <summary>
	/// The portal font of that size (Resources "GcFonts/Small"); null leaves the skin's font.
	/// </summary>
	public static Font getRightFont(FontType type) {
		return Resources.Load("GcFonts/" + type) as Font;
	}
}
