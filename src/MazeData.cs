using System.Collections.Generic;

namespace WELRINOR
{
    /// <summary>The run's maze.</summary>
    public class MazeData
    {
        public MazeMapData mazeMapData = new MazeMapData();

        public void SaveMazeData()
        {
            Game.C_PlayerData.Save("Maze", this);
        }

        public void DeleteMazeData()
        {
            Game.C_PlayerData.Delete("Maze");
            mazeMapData = new MazeMapData();
        }
    }

    public class MazeMapData
    {
        /// <summary>The map's id in the level and maze map tables.</summary>
        public int MapId;
        public int MapMaxLayer;
        /// <summary>The row of rooms the player has reached.</summary>
        public int NowLayer;
        /// <summary>The team of the battle chosen, 999 for the arena, 0 for none.</summary>
        public int NowIntoTeam;
        public MazeArea NowIntoArea = new MazeArea();
        public ArenaData NowArenaData = new ArenaData();
        /// <summary>The rooms by row and column; null where there is none.</summary>
        public MazeArea[][] Array_MazeArea;
    }

    public class MazeArea
    {
        public MazeTile Tile;
        public MazeAreaType AreaType;
        public MazeAreaState AreaState;
        /// <summary>The room's id in the maze room table.</summary>
        public int AreaId;
        /// <summary>The team of a battle room.</summary>
        public int Team;
    }

    public class MazeTile
    {
        public int X;
        public int Y;

        public MazeTile(int x, int y)
        {
            X = x;
            Y = y;
        }
    }

    /// <summary>The arena opponent: its treasures.</summary>
    public class ArenaData
    {
        public List<int> treasure = new List<int>();
    }

    public enum MazeAreaType
    {
        Even,
        Monster,
        Elite,
        Boss,
    }

    public enum MazeAreaState
    {
        None,
        Activate,
        Finish,
    }
}
