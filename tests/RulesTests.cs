/*
 * Checks the hex-grid helpers on their own, with no scene: pixel conversion with a pointy layout,
 * line drawing between two hexes, and turning a block by 60 degrees. Each test builds its own
 * objects, so nothing is shared between them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The hex rules that the hex board's play rests on: placing by pixel, lines and turning.</summary>
public class RulesTests
{
    [Fact]
    public void HexCentrePixelComesBackAsThatHex()
    {
        var layout = new Layout(Layout.pointy, new Vector3(0.3f, 0.3f), new Vector3(1, -2));
        for (int q = -4; q <= 4; q++)
            for (int r = -4; r <= 4; r++)
            {
                // s = -q - r keeps the three cube coordinates summing to zero for every hex in the
                // 9 by 9 sweep.
                var hex = new Hex(q, r, -q - r);
                Assert.Equal(hex, FractionalHex.HexRound(Layout.PixelToHex(layout, Layout.HexToPixel(layout, hex))));
            }
    }

    [Fact]
    public void LineBetweenHexesThreeApartHasFourHexes()
    {
        // The two ends differ by 3, -3 and 0, so they are 3 apart and the line holds both ends
        // plus two hexes between them.
        var line = FractionalHex.HexLinedraw(new Hex(-1, 2, -1), new Hex(2, -1, -1));
        Assert.Equal(4, line.Count);
        // Neighbours one apart throughout means the line has no gap and no repeated hex.
        Assert.All(line.Zip(line.Skip(1)), pair => Assert.Equal(1, Hex.Distance(pair.First, pair.Second)));
    }

    [Fact]
    public void SixTurnsOf60DegreesGiveTheStartPoints()
    {
        var block = new BlockT();
        // The first assert can see the turn only if Rotate60 gives points a new array rather than
        // changing this one.
        Hex[] start = block.points;
        block.Rotate60();
        Assert.NotEqual(start, block.points);
        // Five more turns make six, a full 360 degrees.
        for (int i = 0; i < 5; i++) block.Rotate60();
        Assert.Equal(start, block.points);
    }
}
