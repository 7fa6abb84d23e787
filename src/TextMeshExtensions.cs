using UnityEngine;

/// <summary>
/// Extension form of LanguageManager.AdjustFontSize; adjust false leaves the text as it is.
/// </summary>
public static class TextMeshExtensions
{
	public static void AdjustFontSize(this TextMesh toAdjust, bool rowSplit, bool adjust)
	{
		if (adjust)
		{
			elSingleton<LanguageManager>.Instance.AdjustFontSize(toAdjust, rowSplit);
		}
	}
}
