/*
 * Four-tile hex shape that includes the center cell, randomly turned in 60-degree steps.
 */
using UnityEngine;

public class BlockL : BlockInfo {
	public BlockL()
	{
		N = 1;
		points = new Hex[]{ new Hex (0, 0, 0), 
								new Hex (0, 1, -1),
								new Hex (-1, 1, 0), 
								new Hex (0, -1, 1)
							};
		
		RandomRotation ();
	}
}
