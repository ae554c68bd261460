// The host's part, which Unity plays on a phone: it sets the mode, builds the scene through the
// game's start, runs the frames, turns commands read on stdin into touches, clicks and application
// messages, and prints the screen as text. No game logic is here.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    public static bool isHex;
    public static GameController.GameMode mode;
    static readonly string[] modes = { "classic", "rotate", "bomb", "hard" };
    const string commands = "commands: drag B X Y, hat B, rotate B, press NAME, wait S, back, pause, resume, show, quit\n";

    static int Main(string[] args)
    {
        if (args.Length < 2 || (args[0] != "square" && args[0] != "hex") || !modes.Contains(args[1]))
        {
            Console.WriteLine("usage: <square|hex> <classic|rotate|bomb|hard> [seed]");
            return 2;
        }
        if (args.Length > 2) UnityEngine.Random.InitState(int.Parse(args[2]));
        Start(args[0] == "hex", args[1]);
        string line;
        while (!Application.isQuitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            Console.WriteLine("> " + line);
            Console.Write(Run(line));
        }
        Engine.SendToAll("OnApplicationQuit");
        return 0;
    }

    /// <summary>Sets the board and the mode, builds the scene through the game's start and runs it.</summary>
    public static void Start(bool hex, string modeName)
    {
        isHex = hex;
        mode = new[] { GameController.GameMode.Classic, GameController.GameMode.CanRotate, GameController.GameMode.Bomb, GameController.GameMode.Hard }[Array.IndexOf(modes, modeName)];
        GameController.gameMode = mode;
        GameControllerHex.gameMode = mode;
        GameScene.Build(isHex);
        Settle();
    }

    /// <summary>Carries out one command, runs frames until its animations have ended, and returns what it prints.</summary>
    public static string Run(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string output = "";
        try
        {
            switch (w[0])
            {
                case "drag": output = Drag(int.Parse(w[1]), Cell(int.Parse(w[2]), int.Parse(w[3])), false); break;
                case "hat": output = Drag(int.Parse(w[1]), Field<GameObject>("hatBounds").transform.position, true); break;
                case "rotate": output = Press("Rotate" + w[1]); break;
                case "press": output = Press(w[1]); break;
                case "wait": Frames(float.Parse(w[1])); break;
                case "back":
                    if (!CanvasExitGame.shareInstance) UnityEngine.Object.Instantiate(Resources.Load("Prefab/CanvasExitGame"));
                    break;
                case "pause": Engine.SendToAll("OnApplicationPause", true); break;
                case "resume": Engine.SendToAll("OnApplicationPause", false); break;
                case "show": output = Show(); break;
                case "quit": Application.Quit(); break;
                default: output = commands; break;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is OverflowException)
        {
            output = commands;
        }
        Settle();
        return output;
    }

    public static MonoBehaviour Controller => isHex ? GameControllerHex.sharedGameController : GameController.sharedGameController;
    public static T Field<T>(string name) => (T)Controller.GetType().GetField(name).GetValue(Controller);

    static void Frames(float seconds)
    {
        for (float t = 0; t < seconds; t += Engine.step) Engine.RunFrame();
    }

    /// <summary>Runs frames until every animation that ends has ended (30 s at most).</summary>
    static void Settle()
    {
        for (int i = 0; i < 900 && (i < 2 || Engine.Busy || UnityEngine.Object.FindObjectsOfType<iTween>().Any(t => !t.loops)); i++)
            Engine.RunFrame();
    }

    static void Touch(TouchPhase phase, Vector3 screen)
    {
        Input.touches = new[] { new Touch { phase = phase, position = screen } };
        Engine.RunFrame();
        Input.touches = new Touch[0];
    }

    /// <summary>The offered blocks by their place under the board, left to right (null where used).</summary>
    public static GameObject[] Slots()
    {
        var slots = new GameObject[3];
        GameObject list = Field<GameObject>("blockList");
        float width = Utilities.OrthographicBounds().size.x;
        foreach (GameObject block in (ArrayList)list.GetComponent<MonoBehaviour>().GetType().GetField("listBlocks").GetValue(list.GetComponent<MonoBehaviour>()))
        {
            Vector3 pos = isHex ? block.GetComponent<BlockHex>().posInBlockList : block.GetComponent<Block>().posInBlockList;
            slots[Math.Clamp(Mathf.FloorToInt((pos.x - list.transform.position.x + width / 2) / (width / 3)), 0, 2)] = block;
        }
        return slots;
    }

    /// <summary>World centre of cell X,Y (square: column and row; hex: q and r), on the board or beyond it.</summary>
    static Vector3 Cell(int x, int y)
    {
        GameObject board = Field<GameObject>("board");
        if (isHex)
        {
            BoardHex b = board.GetComponent<BoardHex>();
            return board.transform.TransformPoint(Layout.HexToPixel(b.hexLayout, new Hex(x, y, -x - y)));
        }
        Vector3 first = board.GetComponent<Board>().matrix[0, 0].transform.position;
        return first + new Vector3(x * Board.tileWidth, -y * Board.tileHeight);
    }

    /// <summary>
    /// A finger takes block B, moves it once, then corrects its move so that the block's anchor
    /// (square: its top-left tile; hex: its centre; on the hat: its position) is on the target, and lifts.
    /// </summary>
    static string Drag(int slot, Vector3 target, bool onHat)
    {
        GameObject block = Slots()[slot];
        if (!block) return "no block there\n";
        Camera cam = Camera.main;
        Vector3 start = cam.WorldToScreenPoint(block.transform.position);
        Touch(TouchPhase.Began, start);
        Touch(TouchPhase.Moved, start);
        Vector3 anchor = onHat ? block.transform.position
            : isHex ? block.GetComponent<BlockHex>().getCenter() : (Vector3)block.GetComponent<Block>().getTopLeftTileRect().center;
        Vector3 end = cam.WorldToScreenPoint(cam.ScreenToWorldPoint(start) + target - anchor);
        Touch(TouchPhase.Moved, end);
        Touch(TouchPhase.Ended, end);
        return "";
    }

    static string Press(string name)
    {
        // An open screen covers the game: only the buttons of the one on top (the last opened) can be touched
        CanvasGame top = UnityEngine.Object.FindObjectsOfType<CanvasGame>().LastOrDefault();
        Button button = (top ? top.GetComponentsInChildren<Button>() : UnityEngine.Object.FindObjectsOfType<Button>()).LastOrDefault(b => b.name == name && b.enabled);
        if (!button) return "no button " + name + "\n";
        button.onClick.Invoke();
        return "";
    }

    static string Show()
    {
        var o = new System.Text.StringBuilder();
        object state = isHex ? GameControllerHex.gameState : GameController.gameState;
        o.AppendLine($"{(isHex ? "hex" : "square")} {mode} {state}  score {Field<Text>("textPointsScored").text}  best {Field<Text>("textBestScore").text}  hats {Field<Text>("textNumMagicHat").text}  skin {ThemeModeController.currentSkin.name}");
        if (isHex)
        {
            GameObject[,] fill = Field<GameObject>("board").GetComponent<BoardHex>().hexMatrixFill;
            o.Append(HexGrid(4, h => Mark(Utilities.GetHexMatrixValue(fill, 4, h))));
        }
        else
        {
            GameObject[,] fill = Field<GameObject>("board").GetComponent<Board>().matrixFill;
            for (int j = 0; j < Board.matrixHeight; j++)
                o.AppendLine(string.Concat(Enumerable.Range(0, Board.matrixWidth).Select(i => Mark(fill[i, j]) + " ")));
        }
        GameObject[] slots = Slots();
        for (int s = 0; s < 3; s++)
        {
            bool hint = slots[s] && slots[s].GetComponents<iTween>().Any(t => t.loops);
            o.AppendLine($"block {s}:" + (slots[s] ? "" : " (used)") + (hint ? " (hint)" : ""));
            if (!slots[s]) continue;
            if (isHex)
            {
                BlockInfo info = slots[s].GetComponent<BlockHex>().blockInfo;
                o.Append(HexGrid(info.N, h => info.points.Contains(h) ? '#' : '.'));
            }
            else
            {
                int[,] m = slots[s].GetComponent<Block>().renderMatrix;
                for (int y = 0; y < m.GetLength(1); y++)
                    o.AppendLine("  " + string.Concat(Enumerable.Range(0, m.GetLength(0)).Select(x => m[x, y] > 0 ? "# " : ". ")));
            }
        }
        foreach (CanvasGame canvas in UnityEngine.Object.FindObjectsOfType<CanvasGame>())
        {
            o.AppendLine($"[{canvas.name}]");
            foreach (Text t in canvas.GetComponentsInChildren<Text>()) o.AppendLine("  " + t.text);
            foreach (Button b in canvas.GetComponentsInChildren<Button>()) o.AppendLine("  (" + b.name + ")");
        }
        return o.ToString();
    }

    /// <summary>'.' empty, '#' filled, or the count of a bomb.</summary>
    static char Mark(GameObject tile)
    {
        if (!tile) return '.';
        int count = isHex ? (tile.GetComponent<TileHex>().isHaveBomb ? tile.GetComponent<TileHex>().bombCount : -1)
            : (tile.GetComponent<Tile>().isHaveBomb ? tile.GetComponent<Tile>().bombCount : -1);
        return count < 0 ? '#' : (char)('0' + count);
    }

    /// <summary>A hexagon of radius N, row r by row from the top (r grows upward), each row shifted by half a cell.</summary>
    static string HexGrid(int N, Func<Hex, char> mark)
    {
        var text = new System.Text.StringBuilder();
        for (int r = N; r >= -N; r--)
        {
            text.Append(new string(' ', Math.Abs(r) + 2));
            for (int q = Math.Max(-N, -r - N); q <= Math.Min(N, -r + N); q++) text.Append(mark(new Hex(q, r, -q - r))).Append(' ');
            text.AppendLine();
        }
        return text.ToString();
    }
}
