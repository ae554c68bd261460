using UnityEngine;

/// <summary>
/// The shapes of the square board's blocks and the colour of each shape in the current game.
/// </summary>
public class BlockRandomData {
	// Rows from top to bottom, X where a tile is. Shape 0, the single tile, is the small block.
	static string[][] shapes = {
		new string[] { "X" },
		new string[] { "XX" },
		new string[] { "XXX" },
		new string[] { "XXXX" },
		new string[] { "XXXXX" },
		new string[] { "X", "X" },
		new string[] { "X", "X", "X" },
		new string[] { "X", "X", "X", "X" },
		new string[] { "X", "X", "X", "X", "X" },
		new string[] { "XX", "XX" },
		new string[] { "XXX", "XXX", "XXX" },
		new string[] { "XX", "X." },
		new string[] { "XX", ".X" },
		new string[] { ".X", "XX" },
		new string[] { "X.", "XX" },
		new string[] { "XXX", "X..", "X.." },
		new string[] { "XXX", "..X", "..X" },
		new string[] { "..X", "..X", "XXX" },
		new string[] { "X..", "X..", "XXX" },
	};

	static Color[] palette = {
		new Color (0.96f, 0.36f, 0.36f, 1f),
		new Color (0.98f, 0.65f, 0.25f, 1f),
		new Color (0.98f, 0.85f, 0.30f, 1f),
		new Color (0.50f, 0.84f, 0.38f, 1f),
		new Color (0.30f, 0.80f, 0.75f, 1f),
		new Color (0.36f, 0.60f, 0.95f, 1f),
		new Color (0.60f, 0.45f, 0.90f, 1f),
		new Color (0.93f, 0.45f, 0.75f, 1f),
	};

	// Index into palette for each shape.
	static int[] shapeColors = new int[shapes.Length];

	/// <summary>
	/// Returns a new render matrix [x, y] with 1 where a tile is.
	/// </summary>
	public static int[,] getRandomShapeData (bool isSmall, out int shapeIndex) {
		shapeIndex = isSmall ? 0 : Random.Range (0, shapes.Length);
		string[] rows = shapes[shapeIndex];
		int[,] matrix = new int[rows[0].Length, rows.Length];
		for (int y = 0; y < rows.Length; y++) {
			for (int x = 0; x < rows[y].Length; x++) {
				if (rows[y][x] == 'X') {
					matrix[x, y] = 1;
				}
			}
		}
		return matrix;
	}

	public static Color GetColorWithIndex (int shapeIndex) {
		return palette[shapeColors[shapeIndex]];
	}

	public static void RandomShapeColors () {
		for (int i = 0; i < shapeColors.Length; i++) {
			shapeColors[i] = Random.Range (0, palette.Length);
		}
	}
}
