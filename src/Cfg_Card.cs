namespace WELRINOR
{
    /// <summary>A row of the card table. Name is a text id; Icon names the IconSprite Card_ placeholder.</summary>
    public class Cfg_Card
    {
        public int Id;
        public int Name;
        public int Icon;
        public int Type;
        public int Class;
        public int Cost;
        public int[] Entity;
        public int[] DiscardEntity;
        public int Nothingness;
        public int CostAddType;
        public int UpCard;
    }
}
