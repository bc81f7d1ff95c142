namespace WELRINOR
{
    /// <summary>A row of the achievement table: name and description text ids, and its rule, a value that must be at least (ConType 1) or at most (ConType 2) ConVal.</summary>
    public class Cfg_Achieve
    {
        public int Id;
        public int Name;
        public int Des;
        public int ConType;
        public int ConVal;
    }
}
