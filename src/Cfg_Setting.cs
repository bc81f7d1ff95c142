namespace WELRINOR
{
    /// <summary>A row of the settings table: a list of values whose meaning is given by the row.</summary>
    public class Cfg_Setting
    {
        public int Id;
        public int[] ValArray;
    }
}
