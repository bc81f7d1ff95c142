namespace WELRINOR
{
    /// <summary>A row of the pet table: the card it summons, its growth per level, its cooldown and its battle unit.</summary>
    public class Cfg_Pets
    {
        public int Id;
        public int ShowCard;
        public int AddAttack;
        public int AddHp;
        public int CoolDown;
        public int Unit;
    }
}
