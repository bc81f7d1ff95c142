namespace WELRINOR
{
    /// <summary>A row of the level table: the map's layer and its name text id.</summary>
    public class Cfg_Level
    {
        public int Id;
        public int Layer;
        public int Name;
    }
}
