/*
 * Holds the skin the boards are drawn with; ToNextSkin steps through the two fixed skins, wrapping
 * from Dark back to Light.
 */
using UnityEngine;

public class ThemeModeController {
	static Skin[] skins = {
		new Skin ("Light", new Color (0.88f, 0.88f, 0.88f, 1f)),
		new Skin ("Dark", new Color (0.25f, 0.25f, 0.30f, 1f)),
	};
	static int skinIndex = 0;

	public static Skin currentSkin = skins[0];

	public static void ToNextSkin () {
		skinIndex = (skinIndex + 1) % skins.Length;
		currentSkin = skins[skinIndex];
	}
}
