using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// The player's hand on the stage board. The game reads the touch itself (Stage.PollMouse: the mouse
/// button and position; Stage.SelectBaseHold casts a ray from the touch through Camera.main onto a
/// cell's collider): a drag or a tap is given here as the touch on the cells' screen points, a frame
/// at a time, and the game's own input events (PickLhs, PickRhs, InputForUsingItem ...) take it.
/// </summary>
public static class StageInput
{
    static Stage stage { get { return StageControl.instance ? StageControl.instance._stage : null; } }

    /// <summary>A drag from cell (x1, y1) onto cell (x2, y2): press on the first, move onto the second, release.</summary>
    public static string Swap(int x1, int y1, int x2, int y2)
    {
        Vector3? from = ScreenPoint(x1, y1), to = ScreenPoint(x2, y2);
        if (from == null || to == null) return "no such cells on the board";
        Input.mousePosition = from.Value;
        Input.SetKey(KeyCode.Mouse0, true);
        PlayerLoop.Step();
        Input.mousePosition = to.Value;
        PlayerLoop.Step();
        Input.SetKey(KeyCode.Mouse0, false);
        PlayerLoop.Step();
        return "dragged " + x1 + " " + y1 + " -> " + x2 + " " + y2;
    }

    /// <summary>A tap on cell (x, y): press, release.</summary>
    public static string Tap(int x, int y)
    {
        Vector3? at = ScreenPoint(x, y);
        if (at == null) return "no such cell on the board";
        Input.mousePosition = at.Value;
        Input.SetKey(KeyCode.Mouse0, true);
        PlayerLoop.Step();
        Input.SetKey(KeyCode.Mouse0, false);
        PlayerLoop.Step();
        return "tapped " + x + " " + y;
    }

    /// <summary>Where the cell shows on the screen (through the camera that Stage.SelectBaseHold casts from).</summary>
    static Vector3? ScreenPoint(int x, int y)
    {
        Stage s = stage;
        BaseHold cell = s == null || s.baseholds == null ? null : s.GetBaseHold(x, y);
        if (cell == null || Camera.main == null) return null;
        return Camera.main.WorldToScreenPoint(cell.transform.position);
    }

    /// <summary>
    /// The board, top row first: each cell's jewel by colour initial (Yellow, Brown, Green, blUe,
    /// White, Pink, Red), lower case for a hyper jewel ('*' one without colour: the rainbow), '.' an
    /// empty cell, blank off the map. Odd columns sit half a cell lower: their line follows the even
    /// columns' line of the same row. Then the moves left, the score and the cells the hint lights.
    /// </summary>
    public static string Board()
    {
        Stage s = stage;
        if (s == null || s.baseholds == null) return "no board\n";
        var sb = new StringBuilder("x:  ");
        for (int x = 0; x < Stage.MAX_BASE_WIDTH; x++) sb.Append(x).Append(' ');
        sb.AppendLine();
        for (int y = Stage.MAX_BASE_HEIDHT - 1; y >= 0; y--)
        {
            for (int odd = 0; odd < 2; odd++)
            {
                sb.Append(odd == 0 ? "y" + y.ToString().PadRight(3) : "    ");
                for (int x = 0; x < Stage.MAX_BASE_WIDTH; x++)
                {
                    sb.Append(x % 2 == odd ? Cell(s.baseholds[x][y]) : ' ').Append(' ');
                }
                sb.AppendLine();
            }
        }
        sb.AppendLine("moves " + StageControl.instance.turn + "  score " + Scoreboard.instance.score);
        // the cells the game's idle hint lights (Stage.hints): a jewel to drag and the row it would complete
        if (s.hints.Count > 0) sb.AppendLine("hint " + string.Join(", ", s.hints.Select(b => b.posX + " " + b.posY)));
        return sb.ToString();
    }

    static char Cell(BaseHold b)
    {
        if (!b.isMap) return ' ';
        Jewel j = b.jewel;
        if (j == null) return '.';
        char c = j.category >= Category.Yellow && j.category < Category.Max ? "YBGUWPR"[(int)j.category] : j.IsHyper ? '*' : '?';
        return j.IsHyper ? char.ToLower(c) : c;
    }
}
