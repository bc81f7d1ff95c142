namespace WELRINOR
{
    /// <summary>A row of the maze event table: its icon, name and description, and the choice ids of each of its four buttons (first entry 0 for an unused button).</summary>
    public class Cfg_MazeEven
    {
        public int Id;
        public int Icon;
        public int Name;
        public int Des;
        public int[] EvenSelet_1;
        public int[] EvenSelet_2;
        public int[] EvenSelet_3;
        public int[] EvenSelet_4;
    }
}
