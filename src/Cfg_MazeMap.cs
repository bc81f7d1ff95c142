namespace WELRINOR
{
    /// <summary>A row of the maze map table: the last row of rooms.</summary>
    public class Cfg_MazeMap
    {
        public int Id;
        public int MapMaxYLayer;
    }
}
