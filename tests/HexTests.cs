/*
 * Drives play on the hex board end to end. Each test writes a saved hex game into the shared
 * progress data, or starts fresh, and starts the scene through the host. It then sends drag,
 * rotate, hat, press and wait commands and checks the board's fill matrix, the score texts, the
 * game state and the saved data. Cells are cube coordinates (q, r, s) with s = -q - r, kept in 9 ×
 * 9 arrays at [q + 4, r + 4].
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Play on the hex board, driven through the scene that the game's start builds.</summary>
public class HexTests : GameTest
{
    /// <summary>
    /// The third part is always -q - r, so H(1, -1) is (1, -1, 0) and every cell lies on the plane
    /// q + r + s = 0.
    /// </summary>
    static Hex H(int q, int r) => new Hex(q, r, -q - r);
    /// <summary>
    /// These are the 61 cells of a radius-4 board (81 pairs minus the 20 with |q + r| &gt; 4),
    /// ordered by q and then r; Filled keeps this order, so expected lists are written that way.
    /// </summary>
    static readonly Hex[] All = (from q in Enumerable.Range(-4, 9) from r in Enumerable.Range(-4, 9) where Math.Abs(q + r) <= 4 select H(q, r)).ToArray();
    static BlockDataHex Shape(int n, params Hex[] points) => new BlockDataHex { N = n, points = points };
    static BlockDataHex Dot => Shape(1, H(0, 0));
    static BlockDataHex C => Shape(1, H(0, 1), H(-1, 0), H(-1, 1), H(1, 0));
    /// <summary>An I block along s, so unturned it fits no row r.</summary>
    static BlockDataHex IAlongS => Shape(2, H(1, -2), H(0, -1), H(-1, 0), H(-2, 1));
    /// <summary>Empty cells that touch no other and leave a hole in every line: only a dot fits.</summary>
    static bool Sieve(Hex h) => ((h.q - h.r) % 3 + 3) % 3 != 0;

    /// <summary>A saved hex game with the cells that are filled and the given blocks offered.</summary>
    static GameProgressHex Saved(Func<Hex, bool> filled, params BlockDataHex[] blocks)
    {
        // Cells outside the hexagon stay null because All never names them; each filled cell gets
        // a TileData with default fields, which tests then change through matrix[q + 4, r + 4].
        var gp = new GameProgressHex { matrix = new TileData[9, 9], blockList = blocks };
        foreach (Hex h in All.Where(filled)) gp.matrix[h.q + 4, h.r + 4] = new TileData();
        return gp;
    }

    /// <summary>Starts a hex game resumed from the cells that are filled, with the given blocks offered.</summary>
    protected static void Resume(string mode, Func<Hex, bool> filled, params BlockDataHex[] blocks) => Resume(mode, Saved(filled, blocks));

    static void Resume(string mode, GameProgressHex gp)
    {
        // Any mode other than rotate or bomb, classic included, resumes from the classic slot.
        if (mode == "rotate") Progress.progressRotateHex = gp;
        else if (mode == "bomb") Progress.progressBombHex = gp;
        else Progress.progressClassicHex = gp;
        Host.Start(true, mode);
    }

    static BoardHex TheBoard => Field<GameObject>("board").GetComponent<BoardHex>();
    /// <summary>
    /// A cell counts as filled when the fill matrix holds an object there, read through the same
    /// offset-4 lookup as the board.
    /// </summary>
    static Hex[] Filled => All.Where(h => (bool)Utilities.GetHexMatrixValue(TheBoard.hexMatrixFill, 4, h)).ToArray();
    static System.Collections.ArrayList Blocks => Field<GameObject>("blockList").GetComponent<BlockListHex>().listBlocks;
    static BlockInfo Info(int slot) => Host.Slots()[slot].GetComponent<BlockHex>().blockInfo;

    [Fact]
    public void StartShowsTheRadiusFourBoardThreeBlocksAndTheCounters()
    {
        Data.bestScoredHex = 77;
        Host.Start(true, "hard");
        Assert.Equal(61, TheBoard.hexMatrix.Cast<GameObject>().Count(t => t));
        Assert.Empty(Filled);
        Assert.Equal(3, Host.Slots().Count(b => b && b.GetComponent<BlockHex>().blockInfo != null));
        Assert.Equal(("0", "77", "3"), (Text("textPointsScored"), Text("textBestScore"), Text("textNumMagicHat")));
    }

    [Fact]
    public void PlacedBlockFillsItsCellsScoresATileEachAndIsReplaced()
    {
        Resume("classic", h => false, C, Dot, Dot);
        GameObject block = Host.Slots()[0];
        // C's points (0,1), (-1,0), (-1,1), (1,0), moved by (1, -1), land on (1,0), (0,-1), (0,0)
        // and (2,-1), which are all empty, so four tiles score 4.
        Run("drag 0 1 -1");
        Assert.Equal("4", Text("textPointsScored"));
        Assert.Equal(new[] { H(0, -1), H(0, 0), H(1, 0), H(2, -1) }, Filled);
        Assert.False(block);
        Assert.Equal(3, Blocks.Count);
    }

    [Theory]
    [InlineData(4, 0)] // two tiles off the board
    [InlineData(0, 0)] // a tile on the filled cell 1,0
    public void BlockOffTheBoardOrOnAFilledCellGoesBack(int q, int r)
    {
        Resume("classic", h => h.Equals(H(1, 0)), C, Dot, Dot);
        GameObject block = Host.Slots()[0];
        Run($"drag 0 {q} {r}");
        Assert.Equal("0", Text("textPointsScored"));
        Assert.Same(block, Host.Slots()[0]);
        Assert.Equal(block.GetComponent<BlockHex>().posInBlockList, block.transform.position);
    }

    [Theory]
    [InlineData("q", 10)]
    [InlineData("r", 10)]
    [InlineData("s", 10)]
    [InlineData("qs", 30)]
    public void FullLinesAlongEachAxisClearAndScoreByTheTable(string axes, int points)
    {
        // The lines through the centre along the given axes are full but for the centre
        Resume("classic", h => !h.Equals(H(0, 0)) && axes.Any(a => (a == 'q' ? h.q : a == 'r' ? h.r : h.s) == 0), Dot, Dot, Dot);
        // For q, the filled cells are q = 0 with r from -4 to 4 except 0, so the dot completes the
        // line: 1 for its tile plus 10. With qs, the two lines cross only at the centre, so one
        // dot completes both, and the table gives 30 for two lines, not 20.
        Run("drag 0 0 0");
        Assert.Equal((1 + points).ToString(), Text("textPointsScored"));
        Assert.Empty(Filled);
    }

    [Fact]
    public void GameOverKeepsTheBestClearsTheSaveAndPlayAgainStartsAnew()
    {
        // Sieve leaves empty only the cells whose q - r is a multiple of 3. (0,0) is empty, but
        // its six neighbours, with q - r of ±1 or ±2, are all filled, so no four-tile block fits
        // anywhere.
        Resume("classic", Sieve, C, C, IAlongS);
        GameControllerHex.sharedGameController.pointsScored = 25;
        // The C's cells around the centre are filled, so this drag places nothing and the score
        // stays at the 25 set above; after it the state is GameOver.
        Run("drag 0 0 0");
        Assert.Equal(GameController.GameState.GameOver, State);
        Assert.Equal(25, Data.bestScoredHex);
        Assert.Null(SaveLoadProgress.LoadGame().progressClassicHex);
        Assert.Contains("[CanvasGameOver]\n  Game Over\n  25\n  25\n  (PlayAgain)", Run("show"));
        Run("press PlayAgain");
        Assert.Equal(GameController.GameState.Playing, State);
        Assert.Empty(Filled);
        Assert.Equal(("0", "25"), (Text("textPointsScored"), Text("textBestScore")));
        Assert.Null(Screen<CanvasGameOver>());
    }

    [Fact]
    public void InRotateModeABlockThatFitsOnlyTurnedKeepsTheGameGoing()
    {
        // Only row r = 0 is empty; the I block along s fits it once turned
        Resume("rotate", h => h.r != 0, C, C, IAlongS);
        Run("drag 0 0 0");
        Assert.Equal(GameController.GameState.Playing, State);
    }

    [Fact]
    public void RotateButtonTurnsTheBlockSixtyDegreesAndItIsPlacedAsTurned()
    {
        Resume("rotate", h => false, C, Dot, Dot);
        Run("rotate 0");
        // One turn maps each point (q, r, s) to (-s, -q, -r), so (0, 1, -1) becomes (1, 0) and (1,
        // 0, -1) becomes (1, -1).
        Hex[] turned = { H(1, 0), H(-1, 1), H(0, 1), H(1, -1) };
        Assert.Equal(turned, Info(0).points);
        Run("drag 0 0 0");
        Assert.Equal(turned.OrderBy(h => h.q).ThenBy(h => h.r), Filled);
    }

    [Fact]
    public void HatSpendsAHatForASmallBlock()
    {
        Resume("classic", h => false, C, Dot, Dot);
        Run("hat 0");
        // Spending a hat takes the count from 3 to 2 and turns slot 0 into a single dot, which is
        // saved to the classic hex progress at once.
        Assert.Equal("2", Text("textNumMagicHat"));
        Assert.Equal(new[] { H(0, 0) }, Info(0).points);
        Assert.Equal(new[] { H(0, 0) }, Progress.progressClassicHex.blockList[0].points);
    }

    [Fact]
    public void WithoutHatsTheBlockGoesBackAndTheShopOpens()
    {
        Data.numMagicHat = 0;
        Resume("classic", h => false, C, Dot, Dot);
        GameObject block = Host.Slots()[0];
        Run("hat 0");
        Assert.Same(block, Host.Slots()[0]);
        Assert.Equal(block.GetComponent<BlockHex>().posInBlockList, block.transform.position);
        Assert.NotNull(Screen<CanvasBuyMagicHat>());
    }

    [Fact]
    public void HintPulsesAFittingBlockAfterTenSecondsUntilTheNextTouch()
    {
        // Under Sieve only a dot fits, so the dot in slot 1 is the block the hint should pick.
        Resume("classic", Sieve, C, Dot, C);
        Run("wait 8");
        Assert.DoesNotContain("(hint)", Run("show"));
        Run("wait 3");
        Assert.Contains("block 1: (hint)", Run("show"));
        // The drag counts as a touch, so it clears the hint even though the C places nothing.
        Run("drag 0 0 0");
        Assert.DoesNotContain("(hint)", Run("show"));
    }

    [Fact]
    public void PauseStopsTheGameAndResumeGoesOnWithIt()
    {
        Resume("classic", h => h.Equals(H(0, 0)), Dot, Dot, Dot);
        Run("press Pause");
        Assert.Equal(GameController.GameState.Pause, State);
        Run("drag 0 2 2");
        Assert.Single(Filled);
        Run("press Resume");
        Assert.Equal(GameController.GameState.Playing, State);
        Assert.Null(Screen<CanvasPause>());
        Run("drag 0 2 2");
        Assert.Equal(new[] { H(0, 0), H(2, 2) }, Filled);
    }

    [Fact]
    public void SkinButtonGivesTheBoardTheNextSkinKeepingEachShapesSprite()
    {
        GameProgressHex gp = Saved(h => h.Equals(H(0, 0)), Dot, Dot, Dot);
        gp.matrix[4, 4].shapeIndex = 5;
        Resume("classic", gp);
        Skin before = ThemeModeController.currentSkin;
        Run("press Skin");
        Assert.NotSame(before, ThemeModeController.currentSkin);
        // The empty tile takes the new skin's background colour, and the fill keeps shape 5 but
        // takes the new skin's sprite for it.
        Assert.Equal(ThemeModeController.currentSkin.GetBgrColor(), TheBoard.hexMatrix[4, 4].GetComponent<SpriteRenderer>().color);
        Assert.Same(ThemeModeController.currentSkin.GetBlockSprite(5), TheBoard.hexMatrixFill[4, 4].GetComponent<SpriteRenderer>().sprite);
    }

    [Fact]
    public void AnIBlockThatFitsOnlyWithItsCentreBeyondTheEdgeRowKeepsTheGameGoing()
    {
        // The I's tiles lie one row below its centre (r = -1); only row r = 4 is empty, so its
        // centre must go in row 5, beyond the board. The C blocks fit nowhere.
        Resume("classic", h => h.r != 4, Shape(2, H(2, -1), H(1, -1), H(0, -1), H(-1, -1)), C, C);
        Run("drag 1 0 0");
        Assert.Equal(GameController.GameState.Playing, State);
        // The centre (-3, 5) is off the board, yet the tiles land on (-1,4), (-2,4), (-3,4) and
        // (-4,4): four of row 4's five cells, with q from -4 to 0.
        Run("drag 0 -3 5"); // and it is placed there
        Assert.NotEqual("0", Text("textPointsScored"));
    }

    [Fact]
    public void BombCountsDownTurnsRedAndExplodesIntoGameOver()
    {
        GameProgressHex gp = Saved(h => h.Equals(H(-4, 0)), Dot, Dot, Dot);
        gp.matrix[0, 4].bombCount = 4;
        Resume("bomb", gp);
        TileHex bomb = Utilities.GetHexMatrixValue(TheBoard.hexMatrixFill, 4, H(-4, 0)).GetComponent<TileHex>();
        // Each drop lowers the count by one, so 4 becomes 3 here; the fourth drop below reaches 0
        // and ends the game.
        Run("drag 0 4 -4");
        Assert.Equal(3, bomb.bombCount);
        Assert.True(bomb.transform.Find("Bomb(Clone)/BombWarning").gameObject.activeSelf);
        Assert.Equal(Color.red, bomb.GetComponentsInChildren<UnityEngine.UI.Text>()[0].color);
        Run("drag 0 4 -3");
        Run("drag 0 3 -4");
        Run("drag 0 1 -1");
        Assert.Equal(GameController.GameState.GameOver, State);
        Assert.Contains("A bomb exploded!", Run("show"));
    }

    [Fact]
    public void ClearedBombScoresTenForEachCountLeft()
    {
        GameProgressHex gp = Saved(h => h.r == 0 && h.q != 0, Dot, Dot, Dot);
        gp.matrix[0, 4].bombCount = 5;
        Resume("bomb", gp);
        Run("drag 0 0 0");
        // The dot completes row 0, which holds the bomb: 1 for the tile, 10 for the line and 10 ×
        // 5 for the bomb's count make 61.
        Assert.Equal("61", Text("textPointsScored"));
        Assert.Empty(Filled);
    }

    [Fact]
    public void FifthBlockPutsABombOfNineOnAFilledTile()
    {
        Resume("bomb", h => h.r == 4, Dot, Dot, Dot);
        // With the counter at 4 this drop is the fifth; row 4 is already full, and exactly one
        // filled tile gets a bomb, set to 9.
        TheBoard.bombGenerateCount = 4;
        Run("drag 0 0 0");
        Assert.Equal(new[] { 9 }, Filled.Select(h => Utilities.GetHexMatrixValue(TheBoard.hexMatrixFill, 4, h).GetComponent<TileHex>().bombCount).Where(c => c > 0));
    }

    [Fact]
    public void FifthBlockThatLeavesNoTileWithoutABombAddsNoBombAndTheGameGoesOn()
    {
        GameProgressHex gp = Saved(h => h.r == 0 && h.q != 0 || h.Equals(H(0, 4)), Dot, Dot, Dot);
        gp.matrix[4, 8].bombCount = 5;
        Resume("bomb", gp);
        TheBoard.bombGenerateCount = 4;
        // The dot completes row 0, which clears and leaves only (0, 4), already a bomb cell at
        // matrix[4, 8]. With no bomb-free tile left, no bomb is added.
        Run("drag 0 0 0");
        Assert.Equal(GameController.GameState.Playing, State);
        Assert.Equal(new[] { H(0, 4) }, Filled);
    }

    [Fact]
    public void NextRunResumesTheBoardTheBlocksTheScoreAndTheBombs()
    {
        GameProgressHex gp = Saved(h => h.r == 4, C, Dot, IAlongS);
        gp.matrix[0, 8].bombCount = 7;
        Resume("bomb", gp);
        // Slot 1 is the dot: dropping it at 0,0 scores 1 and lowers the bomb at (-4, 4) from 7 to
        // 6, as seen in the screen's second line.
        Run("drag 1 0 0");
        string before = Screen();
        Assert.Contains("score 1 ", before);
        Assert.Contains("6", before.Split('\n')[1]);

        // This fresh run has no Resume, so the host starts from what the save holds, and the
        // screen must match apart from the order of the offered blocks.
        NextRun();
        Host.Start(true, "bomb");
        Assert.Equal(before, Screen());
        Assert.Equal(1, TheBoard.bombGenerateCount);
    }
}
