namespace WELRINOR
{
    /// <summary>A row of the hero table: its adventure skill cooldown, deck ids, name text id, HP, gold and treasures, and its battle side (units, wall, mana, class).</summary>
    public class Cfg_Hero
    {
        public int Id;
        public int MzSkillCoolDown;
        public int[] IniCard;
        public int Des;
        public int WallHp;
        public int IniGold;
        public int[] IniTreasure;
        public int[] Units;
        public int Wall;
        public int Mana;
        public int Class;
    }
}
