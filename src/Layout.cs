/*
 * Maps hex cells to plane points and back. HexToPixel multiplies q and r by the orientation's
 * first four values, scales x and y by size, and adds origin. PixelToHex reverses those steps with
 * the last four values.
 */
using UnityEngine;

/// <summary>
/// Places hexes in the plane. size is the distance from a hex centre to a corner; r grows along +y.
/// </summary>
public struct Layout {
	public static readonly Orientation pointy = new Orientation (System.Math.Sqrt (3.0), System.Math.Sqrt (3.0) / 2.0, 0.0, 3.0 / 2.0,
		System.Math.Sqrt (3.0) / 3.0, -1.0 / 3.0, 0.0, 2.0 / 3.0);

	public readonly Orientation orientation;
	public readonly Vector3 size;
	public readonly Vector3 origin;

	public Layout (Orientation orientation, Vector3 size, Vector3 origin) {
		this.orientation = orientation;
		this.size = size;
		this.origin = origin;
	}

	public static Vector3 HexToPixel (Layout layout, Hex h) {
		Orientation M = layout.orientation;
		double x = (M.f0 * h.q + M.f1 * h.r) * layout.size.x;
		double y = (M.f2 * h.q + M.f3 * h.r) * layout.size.y;
		return new Vector3 ((float)x + layout.origin.x, (float)y + layout.origin.y);
	}

	public static FractionalHex PixelToHex (Layout layout, Vector3 p) {
		Orientation M = layout.orientation;
		// The origin is removed and the size divided out before the inverse step, the reverse of
		// HexToPixel's order.
		double x = (p.x - layout.origin.x) / layout.size.x;
		double y = (p.y - layout.origin.y) / layout.size.y;
		double q = M.b0 * x + M.b1 * y;
		double r = M.b2 * x + M.b3 * y;
		// s is derived as -q - r, so the result keeps the cube rule. The values stay fractional,
		// with no rounding to a cell here.
		return new FractionalHex (q, r, -q - r);
	}
}
