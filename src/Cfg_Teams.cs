namespace WELRINOR
{
    /// <summary>A row of the team table: a monster team with its units, its wall and wall HP, its pet, mana and class, and the treasure units of either side.</summary>
    public class Cfg_Teams
    {
        public int Id;
        public int Name;
        public int[] Treasure_0;
        public int[] Treasure_1;
        public int[] Units;
        public int Wall;
        public int WallHp;
        public int Pet;
        public int Mana;
        public int Class;
    }
}
