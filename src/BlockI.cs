using UnityEngine;

public class BlockI : BlockInfo {
	public BlockI()
	{
		// I block
		//     X
		//    XO
		//   XO
		//   X
		
		N = 2;
		points = new Hex[] {
			new Hex (1, -2, 1),
			new Hex (0, -1, 1),
			new Hex (-1, 0, 1),
			new Hex (-2, 1, 1)
		};
		RandomRotation ();
	}
}
