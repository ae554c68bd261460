/*
 * Holds a block's hex offsets, radius N and shape index, and turns the offsets 60 degrees by
 * mapping each (q, r, s) to (-s, -q, -r).
 */
using UnityEngine;
using System.Collections.Generic;

public class BlockInfo  {
		public int N;
		public Hex[] points;
		public Color color;

    public int shapeIndex;

		public void RandomRotation ()
		{
				// Integer Random.Range excludes 6, so this makes 0 to 5 turns.
				var count = Random.Range (0, 6);
				for (int i = 1; i <= count; i++)
						Rotate60 ();
		}

		public void Rotate60 ()
		{
				points = GetRotate60Points (points);
		}

		public static Hex[] GetRotate60Points (Hex[] listPoints)
		{
				List<Hex> temp = new List<Hex> ();
				foreach (var point in listPoints) {
						temp.Add (new Hex (-point.s, -point.q, -point.r));
				}
				return temp.ToArray ();
		}
}
