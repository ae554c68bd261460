/*
 * Draws a straight line between two cube-coordinate hexes: HexLinedraw takes Hex.Distance plus one
 * evenly spaced samples with HexLerp and snaps each through HexRound, which rounds all three axes
 * and then recomputes the axis with the largest rounding error so that q + r + s comes out as
 * zero.
 */
using System.Collections.Generic;

public struct FractionalHex {
	public readonly double q;
	public readonly double r;
	public readonly double s;

	public FractionalHex (double q, double r, double s) {
		this.q = q;
		this.r = r;
		this.s = s;
	}

	public static Hex HexRound (FractionalHex h) {
		int q = (int)System.Math.Round (h.q);
		int r = (int)System.Math.Round(h.r);
		int s = (int)System.Math.Round(h.s);
		
		var q_diff = System.Math.Abs(q - h.q);
		var r_diff = System.Math.Abs(r - h.r);
		var s_diff = System.Math.Abs(s - h.s);
		
		if (q_diff > r_diff && q_diff > s_diff)
		{
			q = -r - s;
		}
		else if (r_diff > s_diff)
		{
			r = -q - s;
		}
		else
		{
			s = -q - r;
		}
		
		return new Hex(q, r, s);
	}

	public static FractionalHex HexLerp(Hex a, Hex b, double t) {
		return new FractionalHex(a.q + (b.q - a.q) * t, a.r + (b.r - a.r) * t, a.s + (b.s - a.s) * t);
	}

	public static List<Hex> HexLinedraw(Hex a, Hex b) {
		int N = Hex.Distance(a, b);
		List<Hex> results = new List<Hex>();
		// Max keeps the step finite when both ends are the same hex, which yields a single-hex
		// line.
		var step = 1.0 / System.Math.Max(N, 1);
		for (int i = 0; i <= N; i++)
		{
			results.Add(HexRound(HexLerp(a, b, step * i)));
		}
		return results;
	}
}
