using System.Globalization;
using UnityEngine;

[System.Serializable]
public class ColorX {
	/// <summary>
	/// The colour written as "RRGGBB", e.g. "FF8000" gives (1, 0.502, 0, 1). Text it cannot parse
	/// gives Color.black, which callers take as no colour.
	/// </summary>
	public static Color HexToRGB (string hex) {
		int rgb;
		if (hex == null || hex.Length != 6 || !int.TryParse(hex, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out rgb))
			return Color.black;
		return new Color(((rgb >> 16) & 0xFF) / 255f, ((rgb >> 8) & 0xFF) / 255f, (rgb & 0xFF) / 255f, 1f);
	}
}
