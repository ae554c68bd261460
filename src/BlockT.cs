/*
 * A hex block of a centre cell and three alternate neighbours, turned by RandomRotation when
 * built.
 */
using UnityEngine;

public class BlockT : BlockInfo {
	public BlockT()
	{
		// T block
		//   X
		//    OX
		//   X

		N = 1;
		points = new Hex[]{ new Hex (0, 0, 0),
								new Hex (1, 0, -1),
								new Hex (-1, 1, 0),
								new Hex (0, -1, 1)
							};

		RandomRotation ();
	}
}
