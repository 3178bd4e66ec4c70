// The way through a carved maze (cells 10 units apart from (0, 0, 0)) that the farming and Mazetastic tests share.
using System.Collections.Generic;
using RalviNor;
using UnityEngine;

namespace Game.Tests
{
    internal static class Mazes
    {
        public static (int x, int z) Cell(Vector3 p) => (Mathf.RoundToInt(p.x / 10), Mathf.RoundToInt(p.z / 10));

        /// <summary>Every cell reached from the start through the carved walls (side 0 +z, 1 +x, 2 -z, 3 -x), with the cell it was reached from.</summary>
        public static Dictionary<(int x, int z), (int x, int z)> Reached(MazeGenerator maze, (int x, int z) start)
        {
            var from = new Dictionary<(int x, int z), (int x, int z)> { [start] = start };
            var queue = new Queue<(int x, int z)>(new[] { start });
            (int x, int z)[] steps = { (0, 1), (1, 0), (0, -1), (-1, 0) };
            while (queue.Count > 0)
            {
                var c = queue.Dequeue();
                for (int side = 0; side < 4; side++)
                {
                    var n = (c.x + steps[side].x, c.z + steps[side].z);
                    if (maze.GetMazeCellAt(c.x, c.z).walls[side] == null && !from.ContainsKey(n)) { from[n] = c; queue.Enqueue(n); }
                }
            }
            return from;
        }

        /// <summary>Walks the player from its cell to the cell along the carved path (a quarter turn is turn 45, a cell is hold W 1), until a scene loads; returns what was printed.</summary>
        public static string WalkTo(Play play, MazeGenerator maze, Transform player, (int x, int z) to)
        {
            var start = Cell(player.position);
            var from = Reached(maze, start);
            var path = new List<(int x, int z)>();
            for (var c = to; c != start; c = from[c]) path.Insert(0, c);

            string printed = "";
            int heading = Mathf.RoundToInt(player.eulerAngles.y);
            var at = start;
            foreach (var cell in path)
            {
                int want = cell.z > at.z ? 0 : cell.x > at.x ? 90 : cell.z < at.z ? 180 : 270;
                int turn = (want - heading + 540) % 360 - 180;
                if (turn != 0) printed += play.Run("turn " + turn / 2, "wait 0.05");
                heading = want;
                printed += play.Run("hold W 1", "wait 0.05");
                at = cell;
                if (printed.Contains("[scene]")) break;
            }
            return printed;
        }
    }
}
