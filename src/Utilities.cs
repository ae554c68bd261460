using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Utilities {

	/// <summary>
	/// The main camera's view in world units.
	/// </summary>
	public static Bounds OrthographicBounds () {
		Camera camera = Camera.main;
		float cameraHeight = camera.orthographicSize * 2;
		return new Bounds (camera.transform.position, new Vector3 (cameraHeight * camera.aspect, cameraHeight, 0));
	}

	/// <summary>
	/// Hex h of a hex grid of radius N is kept at [q + N, r + N].
	/// </summary>
	public static T GetHexMatrixValue<T> (T[,] matrix, int N, Hex h) {
		return matrix[h.q + N, h.r + N];
	}

	public static void SetHexMatrixValue<T> (T[,] matrix, int N, Hex h, T value) {
		matrix[h.q + N, h.r + N] = value;
	}

	public static Color getLighterColor (Color color) {
		return Color.Lerp (color, Color.white, 0.4f);
	}

	/// <summary>
	/// Counts the text up from from to to over duration, and ends at to.
	/// </summary>
	public static IEnumerator CoroutineIncreasePoint (Text text, float duration, int from, int to) {
		float elapsed = 0;
		while (elapsed < duration) {
			text.text = (from + (int)((to - from) * (elapsed / duration))).ToString ();
			yield return null;
			elapsed += Time.deltaTime;
		}
		text.text = to.ToString ();
	}

	/// <summary>
	/// Fades the text's alpha to 0 over duration.
	/// </summary>
	public static IEnumerator CoroutineFadeOutText (Text text, float duration) {
		Color color = text.color;
		float alpha = color.a;
		float elapsed = 0;
		while (elapsed < duration) {
			color.a = alpha * (1 - elapsed / duration);
			text.color = color;
			yield return null;
			elapsed += Time.deltaTime;
		}
		color.a = 0;
		text.color = color;
	}
}
