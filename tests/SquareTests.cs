/*
 * Plays the 10 by 10 square board through the scene Host.Start builds. A test seeds slot 1 of the
 * mode's progress array with a chosen board and chosen blocks, so the game resumes there instead
 * of from random blocks. Saved builds that progress from rows of characters and Shape builds block
 * matrices the same way. Commands then drive the play: "drag i x y" drops offered block i with its
 * top left on cell (x, y), "hat i" spends a hat on block i, "rotate i" turns it and "wait s" lets
 * time pass. The results are read back from the "show" text, the labels, Data and the save.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Play on the square board, driven through the scene that the game's start builds.</summary>
public class SquareTests : GameTest
{
    /// <summary>A render matrix [x, y] from rows drawn top to bottom ('#' a tile).</summary>
    public static int[,] Shape(params string[] rows)
    {
        // Width comes from the first row and height from the row count, with y = 0 the top row:
        // Shape("#.", "##") sets [0,0], [0,1] and [1,1]. A row shorter than the first makes the
        // indexing throw, and extra characters in a longer row are ignored.
        var m = new int[rows[0].Length, rows.Length];
        for (int y = 0; y < rows.Length; y++)
            for (int x = 0; x < rows[0].Length; x++) m[x, y] = rows[y][x] == '#' ? 1 : 0;
        return m;
    }

    /// <summary>
    /// A saved square game with a board drawn in rows ('.' empty, '#' filled, a digit a bomb with that
    /// count; rows not given are empty) and the given blocks offered.
    /// </summary>
    static GameProgress1010 Saved(string[] board, params int[][,] blocks)
    {
        // Cells that no row sets stay null, which is how an empty cell is saved.
        var gp = new GameProgress1010 { matrix = new TileData[10, 10], pointsScored = 0 };
        for (int y = 0; y < board.Length; y++)
            for (int x = 0; x < 10; x++)
                if (board[y].PadRight(10, '.')[x] is char c && c != '.') gp.matrix[x, y] = new TileData { bombCount = char.IsDigit(c) ? c - '0' : 0 };
        // The blocks keep their argument order, which is the order of the slots that drag, hat and
        // rotate number from 0.
        gp.blockList = blocks.Select(b => new BlockData { matrix = b }).ToArray();
        return gp;
    }

    /// <summary>Starts a square game resumed from a board drawn in rows, with the given blocks offered.</summary>
    protected static void Resume(string mode, string[] board, params int[][,] blocks) => Resume(mode, Saved(board, blocks));

    static void Resume(string mode, GameProgress1010 gp)
    {
        // Any mode name other than bomb, hard or rotate uses the classic slots.
        GameProgress1010[] slot = mode == "bomb" ? Progress.progressBomb : mode == "hard" ? Progress.progressHard
            : mode == "rotate" ? Progress.progressRotate : Progress.progressClassic;
        // Slot 1 is the one the game resumes from and saves to, as the later asserts on
        // Progress.progressClassic[1] show.
        slot[1] = gp;
        Host.Start(false, mode);
    }

    /// <summary>
    /// The first line of "show" is a header, so the ten lines after it are the board rows. Each
    /// cell is a character plus a space, so cell x sits at index 2x.
    /// </summary>
    protected static string Board => string.Join("\n", Run("show").Split('\n').Skip(1).Take(10));
    protected static Board TheBoard => Field<GameObject>("board").GetComponent<Board>();
    protected static ArrayList Blocks => Field<GameObject>("blockList").GetComponent<BlockList>().listBlocks;
    static readonly string[] Full = Enumerable.Repeat("##########", 10).ToArray();
    static readonly int[,] Dot = Shape("#"), Square3 = Shape("###", "###", "###");

    /// <summary>
    /// Sets a best score of 77 in slot 1 of bestScoredHard, which the hard game shows as its best.
    /// </summary>
    [Fact]
    public void StartShowsAnEmptyBoardThreeBlocksAndTheCounters()
    {
        Data.bestScoredHard[1] = 77;
        Host.Start(false, "hard");
        Assert.Equal(10, TheBoard.matrix.GetLength(0));
        Assert.Equal(10, TheBoard.matrix.GetLength(1));
        Assert.DoesNotContain('#', Board);
        Assert.Equal(3, Host.Slots().Count(b => b));
        Assert.Equal(("0", "77", "3"), (Text("textPointsScored"), Text("textBestScore"), Text("textNumMagicHat")));
    }

    [Fact]
    public void PlacedBlockFillsItsCellsAndScoresATileEach()
    {
        Resume("classic", new string[0], Shape("#.", "##"), Dot, Dot);
        // The L of three tiles lands on cells (3,4), (3,5) and (4,5) and scores 3, one per tile.
        // Substring(6, 4) is cells 3 and 4, and the used slot is left empty.
        Run("drag 0 3 4");
        Assert.Equal("3", Text("textPointsScored"));
        Assert.Equal("# . ", Board.Split('\n')[4].Substring(6, 4));
        Assert.Equal("# # ", Board.Split('\n')[5].Substring(6, 4));
        Assert.False(Host.Slots()[0]);
    }

    [Fact]
    public void BlockOffTheBoardGoesBack()
    {
        Resume("classic", new string[0], Shape("###"), Dot, Dot);
        GameObject block = Host.Slots()[0];
        // A row of three starting at x = 8 would need x = 10, so the block returns to its slot at
        // posInBlockList as the same object.
        Run("drag 0 8 0");
        Assert.Equal("0", Text("textPointsScored"));
        Assert.Same(block, Host.Slots()[0]);
        Assert.Equal(block.GetComponent<Block>().posInBlockList, block.transform.position);
    }

    [Fact]
    public void BlockOnFilledCellsGoesBack()
    {
        Resume("classic", new[] { "..........", ".#........" }, Shape("##", "##"), Dot, Dot);
        // The 2 by 2 square at (0, 0) would cover the filled cell (1, 1).
        Run("drag 0 0 0");
        Assert.Equal("0", Text("textPointsScored"));
        Assert.True(Host.Slots()[0]);
    }

    [Fact]
    public void ClassicOffersThreeNewBlocksOnlyWhenAllAreUsed()
    {
        Resume("classic", new string[0], Dot, Dot, Dot);
        Run("drag 0 0 0");
        Run("drag 1 1 0");
        // Two of the three dots are used and one is left, with no new blocks yet.
        Assert.Single(Blocks);
        Run("drag 2 2 0");
        Assert.Equal(3, Host.Slots().Count(b => b));
    }

    [Fact]
    public void HardRefillsEachBlockAsItIsUsed()
    {
        Resume("hard", new string[0], Dot, Dot, Dot);
        Run("drag 0 0 0");
        // In hard mode the used block is refilled at once.
        Assert.Equal(3, Blocks.Count);
    }

    [Theory]
    [InlineData(1, 0, 10)]
    [InlineData(1, 1, 30)]
    [InlineData(2, 1, 60)]
    [InlineData(2, 2, 100)]
    [InlineData(3, 2, 150)]
    [InlineData(3, 3, 210)]
    public void LinesClearedByOneBlockScoreByTheTable(int rows, int columns, int points)
    {
        // A full board but the 3x3 corner, with a hole at the far end of each line that must stay
        char[][] board = Full.Select(r => r.ToCharArray()).ToArray();
        // The 3x3 corner is opened in every case. A line that is meant to stay is given a hole at
        // cell 9 of row i, or at the bottom of column i. For rows 2 and columns 1, row 2 and
        // columns 1 and 2 keep their holes, so two rows and one column clear.
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++) board[j][i] = '.';
            if (i >= rows) board[i][9] = '.';
            if (i >= columns) board[9][i] = '.';
        }
        Resume("classic", board.Select(r => new string(r)).ToArray(), Square3, Dot, Dot);
        Run("drag 0 0 0");
        // Score is the 9 placed tiles plus the line points; the table fits 10 × n(n+1)/2 for n
        // lines in total, for example 3 lines give 60.
        Assert.Equal((9 + points).ToString(), Text("textPointsScored"));
        string[] shown = Board.Split('\n');
        // A cleared row shows ten dots.
        Assert.Equal(rows, Enumerable.Range(0, 3).Count(j => shown[j].StartsWith(". . . . . . . . . .")));
        // A cleared column has '.' at index 2i on every shown row.
        Assert.Equal(columns, Enumerable.Range(0, 3).Count(i => shown.All(line => line[2 * i] == '.')));
    }

    [Fact]
    public void GameOverKeepsTheBestAndClearsTheSaveSoTheNextRunStartsAnew()
    {
        // Only the dot fits; it clears the first row and column, and then no 3x3 square fits
        char[][] board = Full.Select(r => r.ToCharArray()).ToArray();
        // Holes at (0,0), (2,2), (4,4), (6,6) and (8,8). The dot fills row 0 and column 0, which
        // clear: 1 tile plus 30 for two lines makes 31, shown as both score and best.
        for (int i = 0; i < 10; i += 2) board[i][i] = '.';
        Resume("classic", board.Select(r => new string(r)).ToArray(), Dot, Square3, Square3);
        Run("drag 0 0 0");
        Assert.Equal(GameController.GameState.GameOver, State);
        Assert.Contains("[CanvasGameOver]\n  Game Over\n  31\n  31\n  (PlayAgain)", Run("show"));

        // The save is cleared at game over, so the next run starts empty and keeps only the best.
        NextRun();
        Host.Start(false, "classic");
        Assert.DoesNotContain('#', Board);
        Assert.Equal(("0", "31"), (Text("textPointsScored"), Text("textBestScore")));
    }

    [Fact]
    public void NextRunResumesTheBoardTheBlocksTheScoreAndTheBombs()
    {
        Resume("bomb", new[] { "7#" }, Shape("##"), Dot, Shape("###"));
        // The two tiles score 2 and this one drop counts the bomb down from 7 to 6; "hat 2" spends
        // one of the three hats on the row of three.
        Run("drag 0 0 5");
        Run("hat 2");
        string before = Screen();
        Assert.Contains("score 2  best 0  hats 2", before);
        Assert.Equal('6', before.Split('\n')[1][0]);

        // The broadcast quit saves the game, and the next run must show the same screen.
        Engine.SendToAll("OnApplicationQuit");
        NextRun();
        Host.Start(false, "bomb");
        Assert.Equal(before, Screen());
        // One block has been placed, and that count is restored too.
        Assert.Equal(1, TheBoard.bombGenerateCount);
    }

    [Fact]
    public void RotateButtonTurnsTheBlockClockwiseAndItIsPlacedAsTurned()
    {
        Resume("rotate", new string[0], Shape("###", "#.."), Dot, Dot);
        Run("rotate 0");
        // Clockwise, the top row of three becomes the right-hand column and the lower-left tile
        // moves to the top left.
        Assert.Equal(Shape("##", ".#", ".#"), Host.Slots()[0].GetComponent<Block>().renderMatrix);
        Run("drag 0 0 0");
        Assert.Equal(new[] { "# # . ", ". # . ", ". # . " }, Board.Split('\n').Take(3).Select(l => l.Substring(0, 6)));
    }

    [Fact]
    public void HatSpendsAHatForASmallBlock()
    {
        Resume("classic", new string[0], Square3, Dot, Dot);
        // The 3x3 in slot 0 is swapped for a dot for one hat, and the swap is written to the save
        // as well.
        Run("hat 0");
        Assert.Equal("2", Text("textNumMagicHat"));
        Assert.Equal(Dot, Host.Slots()[0].GetComponent<Block>().renderMatrix);
        Assert.Equal(Dot, Progress.progressClassic[1].blockList[0].matrix);
    }

    [Fact]
    public void WithoutHatsTheBlockGoesBackAndTheShopOpens()
    {
        Data.numMagicHat = 0;
        Resume("classic", new string[0], Square3, Dot, Dot);
        GameObject block = Host.Slots()[0];
        // With no hats the block stays in its slot and the hat shop opens instead.
        Run("hat 0");
        Assert.Same(block, Host.Slots()[0]);
        Assert.Equal(block.GetComponent<Block>().posInBlockList, block.transform.position);
        Assert.NotNull(Screen<CanvasBuyMagicHat>());
    }

    [Fact]
    public void ThousandPointsEarnAHatWhenItsAnimationEnds()
    {
        Resume("classic", new string[0], Dot, Dot, Dot);
        GameController.sharedGameController.pointsScored = 999;
        // The dot takes the score from 999 to 1000, which earns one hat.
        Run("drag 0 0 0");
        Assert.Equal("4", Text("textNumMagicHat"));
        Assert.Equal(4, Data.numMagicHat);
    }

    [Fact]
    public void AResumedGameEarnsNoHatForTheThousandsItHadAlready()
    {
        GameProgress1010 gp = Saved(new string[0], Dot, Dot, Dot);
        gp.pointsScored = 1998;
        Resume("classic", gp);
        // 1999 crosses no thousand, since the game already had 1000; 2000 then earns the hat.
        Run("drag 0 0 0");
        Assert.Equal(3, Data.numMagicHat);
        Run("drag 1 1 0");
        Assert.Equal(4, Data.numMagicHat);
    }

    [Fact]
    public void HintPulsesAFittingBlockAfterTenSecondsUntilTheNextTouch()
    {
        Resume("classic", new string[0], Dot, Dot, Dot);
        // No hint after 8 seconds; by 11 seconds block 0 pulses, and placing another block clears
        // the hint.
        Run("wait 8");
        Assert.DoesNotContain("(hint)", Run("show"));
        Run("wait 3");
        Assert.Contains("block 0: (hint)", Run("show"));
        Run("drag 1 0 0");
        Assert.DoesNotContain("(hint)", Run("show"));
    }

    [Fact]
    public void PauseStopsTheGameAndResumeGoesOnWithIt()
    {
        Resume("classic", new[] { "#" }, Dot, Dot, Dot);
        Run("press Pause");
        Assert.Equal(GameController.GameState.Pause, State);
        // While paused the drag does nothing and the block stays in its slot.
        Run("drag 0 5 5");
        Assert.True(Host.Slots()[0]);
        Run("press Resume");
        Assert.Equal(GameController.GameState.Playing, State);
        Assert.Null(Screen<CanvasPause>());
        Run("drag 0 5 5");
        // After Resume the same drag lands, giving two tiles.
        Assert.Equal(2, Board.Count(c => c == '#'));
    }

    [Fact]
    public void RestartFromPauseStartsANewGame()
    {
        Resume("classic", new[] { "#" }, Dot, Dot, Dot);
        Run("press Pause");
        // Restart empties the board and the save slot.
        Run("press Restart");
        Assert.Equal(GameController.GameState.Playing, State);
        Assert.DoesNotContain('#', Board);
        Assert.Null(Progress.progressClassic[1]);
    }

    [Fact]
    public void SkinButtonGivesTheBoardAndTheBlocksTheNextSkinKeepingEachShapesSprite()
    {
        GameProgress1010 gp = Saved(new[] { "#" }, Dot, Dot, Dot);
        // Shape indices 5 and 6 are set on the saved tile and block, so each keeps its own sprite
        // under the new skin.
        gp.matrix[0, 0].shapeIndex = 5;
        gp.blockList[0].shapeIndex = 6;
        Resume("classic", gp);
        Skin before = ThemeModeController.currentSkin;
        Run("press Skin");
        Skin skin = ThemeModeController.currentSkin;
        Assert.NotSame(before, skin);
        // Cell (3, 3) is empty and shows the skin's background colour.
        Assert.Equal(skin.GetBgrColor(), TheBoard.matrix[3, 3].GetComponent<SpriteRenderer>().color);
        Assert.Same(skin.GetBlockSprite(5), TheBoard.matrixFill[0, 0].GetComponent<SpriteRenderer>().sprite);
        Assert.Same(skin.GetBlockSprite(6), Host.Slots()[0].GetComponentsInChildren<Tile>()[0].GetComponent<SpriteRenderer>().sprite);
    }

    [Fact]
    public void BombCountsDownTurnsRedAndExplodesIntoGameOver()
    {
        Resume("bomb", new[] { "4" }, Dot, Dot, Dot);
        Tile bomb = TheBoard.matrixFill[0, 0].GetComponent<Tile>();
        // One drop counts the bomb from 4 to 3, which shows the warning and turns its text red.
        Run("drag 0 5 5");
        Assert.Equal('3', Board[0]);
        GameObject warning = bomb.transform.Find("Bomb 1(Clone)/BombWarning").gameObject;
        Assert.True(warning.activeSelf);
        Assert.Equal(Color.red, bomb.GetComponentsInChildren<UnityEngine.UI.Text>()[0].color);
        // Three more drops take the bomb to 0; the third set of blocks supplies the last drop.
        Run("drag 1 6 5");
        Run("drag 2 7 5");
        Run("drag 0 1 1");
        Assert.Equal(GameController.GameState.GameOver, State);
        Assert.Contains("A bomb exploded!", Run("show"));
        // The bomb canvas is hidden at game over and shown again once PlayAgain starts a new,
        // empty game.
        Assert.False(Field<Canvas>("bombCanvas").gameObject.activeSelf);
        Run("press PlayAgain");
        Assert.True(Field<Canvas>("bombCanvas").gameObject.activeSelf);
        Assert.Equal(GameController.GameState.Playing, State);
        Assert.DoesNotContain('#', Board);
    }

    [Fact]
    public void ClearedBombScoresTenForEachCountLeft()
    {
        Resume("bomb", new[] { "5########." }, Dot, Dot, Dot);
        // The dot completes row 0 with the bomb in it: 1 tile, 10 for the line and 10 for each of
        // the bomb's 5 counts make 61.
        Run("drag 0 9 0");
        Assert.Equal("61", Text("textPointsScored"));
        Assert.Equal(GameController.GameState.Playing, State);
    }

    [Fact]
    public void FifthBlockPutsABombOfNineOnAFilledTile()
    {
        Resume("bomb", new[] { "###" }, Dot, Dot, Dot);
        // With 4 blocks counted, the next drop is the fifth: of the 4 tiles then on the board, one
        // becomes a bomb of 9.
        TheBoard.bombGenerateCount = 4;
        Run("drag 0 5 5");
        Assert.Equal(1, Board.Count(c => c == '9'));
        Assert.Equal(4, Board.Count(c => c == '#' || c == '9'));
    }

    [Fact]
    public void FifthBlockThatLeavesNoTileWithoutABombAddsNoBombAndTheGameGoesOn()
    {
        Resume("bomb", new[] { "5", "#########." }, Dot, Dot, Dot);
        TheBoard.bombGenerateCount = 4;
        // The dot completes row 1, which clears and leaves only the bomb, counted down to 4. No
        // tile is left without a bomb, so no new bomb is added.
        Run("drag 0 9 1");
        Assert.Equal(GameController.GameState.Playing, State);
        Assert.Equal("4", string.Concat(Board.Where(c => c != '.' && !char.IsWhiteSpace(c))));
    }
}
