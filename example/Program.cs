// The host's part, which Unity plays on a phone: it sets the mode, builds the scene through the
// game's start, runs the frames, turns commands read on stdin into touches, clicks and application
// messages, and prints the screen as text. No game logic is here.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    static bool isHex;
    static GameController.GameMode mode;

    static int Main(string[] args)
    {
        string[] modes = { "classic", "rotate", "bomb", "hard" };
        if (args.Length < 2 || (args[0] != "square" && args[0] != "hex") || !modes.Contains(args[1]))
        {
            Console.WriteLine("usage: <square|hex> <classic|rotate|bomb|hard> [seed]");
            return 2;
        }
        isHex = args[0] == "hex";
        mode = new[] { GameController.GameMode.Classic, GameController.GameMode.CanRotate, GameController.GameMode.Bomb, GameController.GameMode.Hard }[Array.IndexOf(modes, args[1])];
        if (args.Length > 2) UnityEngine.Random.InitState(int.Parse(args[2]));
        GameController.gameMode = mode;
        GameControllerHex.gameMode = mode;
        GameScene.Build(isHex);
        Settle();

        string line;
        while (!Application.isQuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) continue;
            Console.WriteLine("> " + line);
            switch (w[0])
            {
                case "drag": Drag(int.Parse(w[1]), Cell(int.Parse(w[2]), int.Parse(w[3]))); break;
                case "hat": Drag(int.Parse(w[1]), Field<GameObject>("hatBounds").transform.position); break;
                case "rotate": Press("Rotate" + w[1]); break;
                case "press": Press(w[1]); break;
                case "wait": Frames(float.Parse(w[1])); break;
                case "back":
                    if (!CanvasExitGame.shareInstance) UnityEngine.Object.Instantiate(Resources.Load("Prefab/CanvasExitGame"));
                    break;
                case "pause": Engine.SendToAll("OnApplicationPause", true); break;
                case "resume": Engine.SendToAll("OnApplicationPause", false); break;
                case "show": Show(); break;
                case "quit": Application.Quit(); break;
                default: Console.WriteLine("commands: drag B X Y, hat B, rotate B, press NAME, wait S, back, pause, resume, show, quit"); break;
            }
            Settle();
        }
        Engine.SendToAll("OnApplicationQuit");
        return 0;
    }

    static MonoBehaviour Controller => isHex ? GameControllerHex.sharedGameController : GameController.sharedGameController;
    static T Field<T>(string name) => (T)Controller.GetType().GetField(name).GetValue(Controller);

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
    static GameObject[] Slots()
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
    static void Drag(int slot, Vector3 target)
    {
        GameObject block = Slots()[slot];
        if (!block) { Console.WriteLine("no block there"); return; }
        Camera cam = Camera.main;
        Vector3 start = cam.WorldToScreenPoint(block.transform.position);
        Touch(TouchPhase.Began, start);
        Touch(TouchPhase.Moved, start);
        bool onHat = target == Field<GameObject>("hatBounds").transform.position;
        Vector3 anchor = onHat ? block.transform.position
            : isHex ? block.GetComponent<BlockHex>().getCenter() : (Vector3)block.GetComponent<Block>().getTopLeftTileRect().center;
        Vector3 end = cam.WorldToScreenPoint(cam.ScreenToWorldPoint(start) + target - anchor);
        Touch(TouchPhase.Moved, end);
        Touch(TouchPhase.Ended, end);
    }

    static void Press(string name)
    {
        Button button = UnityEngine.Object.FindObjectsOfType<Button>().LastOrDefault(b => b.name == name && b.enabled);
        if (button) button.onClick.Invoke();
        else Console.WriteLine("no button " + name);
    }

    static void Show()
    {
        object state = isHex ? GameControllerHex.gameState : GameController.gameState;
        Console.WriteLine($"{(isHex ? "hex" : "square")} {mode} {state}  score {Field<Text>("textPointsScored").text}  best {Field<Text>("textBestScore").text}  hats {Field<Text>("textNumMagicHat").text}");
        if (isHex)
        {
            GameObject[,] fill = Field<GameObject>("board").GetComponent<BoardHex>().hexMatrixFill;
            Console.Write(HexGrid(4, h => Mark(Utilities.GetHexMatrixValue(fill, 4, h))));
        }
        else
        {
            GameObject[,] fill = Field<GameObject>("board").GetComponent<Board>().matrixFill;
            for (int j = 0; j < Board.matrixHeight; j++)
                Console.WriteLine(string.Concat(Enumerable.Range(0, Board.matrixWidth).Select(i => Mark(fill[i, j]) + " ")));
        }
        GameObject[] slots = Slots();
        for (int s = 0; s < 3; s++)
        {
            Console.WriteLine($"block {s}:" + (slots[s] ? "" : " (used)"));
            if (!slots[s]) continue;
            if (isHex)
            {
                BlockInfo info = slots[s].GetComponent<BlockHex>().blockInfo;
                Console.Write(HexGrid(info.N, h => info.points.Contains(h) ? '#' : '.'));
            }
            else
            {
                int[,] m = slots[s].GetComponent<Block>().renderMatrix;
                for (int y = 0; y < m.GetLength(1); y++)
                    Console.WriteLine("  " + string.Concat(Enumerable.Range(0, m.GetLength(0)).Select(x => m[x, y] > 0 ? "# " : ". ")));
            }
        }
        foreach (CanvasGame canvas in UnityEngine.Object.FindObjectsOfType<CanvasGame>())
        {
            Console.WriteLine($"[{canvas.name.Replace("(Clone)", "")}]");
            foreach (Text t in canvas.GetComponentsInChildren<Text>()) Console.WriteLine("  " + t.text);
            foreach (Button b in canvas.GetComponentsInChildren<Button>()) Console.WriteLine("  (" + b.name + ")");
        }
    }

    /// <summary>'.' empty, '#' filled, or the count of a bomb.</summary>
    static char Mark(GameObject tile)
    {
        if (!tile) return '.';
        int count = isHex ? (tile.GetComponent<TileHex>().isHaveBomb ? tile.GetComponent<TileHex>().bombCount : -1)
            : (tile.GetComponent<Tile>().isHaveBomb ? tile.GetComponent<Tile>().bombCount : -1);
        return count < 0 ? '#' : (char)('0' + count);
    }

    /// <summary>A hexagon of radius N, row r by row, each row shifted by half a cell.</summary>
    static string HexGrid(int N, Func<Hex, char> mark)
    {
        var text = new System.Text.StringBuilder();
        for (int r = -N; r <= N; r++)
        {
            text.Append(new string(' ', Math.Abs(r) + 2));
            for (int q = Math.Max(-N, -r - N); q <= Math.Min(N, -r + N); q++) text.Append(mark(new Hex(q, r, -q - r))).Append(' ');
            text.AppendLine();
        }
        return text.ToString();
    }
}
