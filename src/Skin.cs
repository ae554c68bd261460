using UnityEngine;

/// <summary>
/// A look of the boards: the background tile's sprite and colour, and a block sprite for each shape.
/// </summary>
public class Skin {
	public string name;
	public Color bgrColor;
	public Sprite bgrSprite;
	public Sprite[] blockSprites;

	public Skin (string name, Color bgrColor) {
		this.name = name;
		this.bgrColor = bgrColor;
		bgrSprite = new Sprite (name + " bgr");
		blockSprites = new Sprite[8];
		for (int i = 0; i < blockSprites.Length; i++) {
			blockSprites[i] = new Sprite (name + " block " + i);
		}
	}

	public Sprite GetBlockSprite (int shapeIndex) {
		return blockSprites[shapeIndex % blockSprites.Length];
	}

	public Sprite GetBgrSprite () {
		return bgrSprite;
	}

	public Color GetBgrColor () {
		return bgrColor;
	}
}
