namespace WELRINOR
{
    /// <summary>A row of the treasure table: the units it spawns in battle, its name and description text ids and its icon.</summary>
    public class Cfg_Treasure
    {
        public int Id;
        public int[] Entity;
        public int Name;
        public int Des;
        public int Icon;
    }
}
