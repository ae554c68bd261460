/// <summary>
/// A cell of the hex board in cube coordinates, where q + r + s = 0.
/// </summary>
public struct Hex {
	public readonly int q;
	public readonly int r;
	public readonly int s;

	public Hex (int q, int r, int s) {
		this.q = q;
		this.r = r;
		this.s = s;
	}

	public static Hex Add (Hex a, Hex b) {
		return new Hex (a.q + b.q, a.r + b.r, a.s + b.s);
	}

	public static int Distance (Hex a, Hex b) {
		int dq = System.Math.Abs (a.q - b.q);
		int dr = System.Math.Abs (a.r - b.r);
		int ds = System.Math.Abs (a.s - b.s);
		return System.Math.Max (dq, System.Math.Max (dr, ds));
	}
}
