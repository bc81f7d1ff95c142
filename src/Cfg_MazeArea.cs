namespace WELRINOR
{
    /// <summary>A row of the maze room table: the name text id of a room that is not a battle.</summary>
    public class Cfg_MazeArea
    {
        public int Id;
        public int Name;
    }
}
