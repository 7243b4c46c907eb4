/// <summary>
/// Sets label texts that are already translated (Localizer.Get) or are names.
/// </summary>
public static class LabelUtility
{
	/// <summary>
	/// Shows text on label; with fitSize the label is then resized to the new text
	/// (MakePixelPerfect).
	/// </summary>
	public static void SetText(this UILabel label, string text, bool fitSize = false)
	{
		label.text = text;
		if (fitSize)
		{
			label.MakePixelPerfect();
		}
	}
}
