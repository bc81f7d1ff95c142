namespace WELRINOR
{
    /// <summary>A row of the event choice table: its conditions, its text, the chance of its random outcome and the outcomes sent as (type, value) pairs.</summary>
    public class Cfg_EvenSelet
    {
        public int Id;
        public int[] Cont;
        public int SeletDes;
        public float Rand;
        public int[] SeletRandType;
        public int[] SeletRandVal;
        public int[] SeletType;
        public int[] SeletVal;
        public int Color;
    }
}
