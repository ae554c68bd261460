/*
 * Defines a four-tile hex shape of radius 1, turned a random number of 60-degree steps.
 */
using UnityEngine;

public class BlockC : BlockInfo {
		public BlockC()
		{
				// C block
				//     X
				//   XOX
				//     X

				N = 1;
				points = new Hex[]{ new Hex (0, 1, -1),
										new Hex (-1, 0, 1),
										new Hex (-1, 1, 0), 
										new Hex (1, 0, -1)
								};

				RandomRotation ();
		}
}
