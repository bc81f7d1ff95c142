namespace WELRINOR
{
    /// <summary>A row of the text table: one text in each language of Enum_Language.</summary>
    public class Cfg_Language
    {
        public int Id;
        public string zh;
        public string tw;
        public string en;
    }
}
