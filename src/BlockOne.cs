/*
 * Single-tile block at the center, so its random rotation changes nothing.
 */
using UnityEngine;

public class BlockOne : BlockInfo {
		public BlockOne()
		{
				N = 1;
				points = new Hex[]{ new Hex (0, 0, 0) };
				RandomRotation ();
		}
}
