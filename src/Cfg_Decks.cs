namespace WELRINOR
{
    /// <summary>A row of the deck table: its name text id, and IniLock 0 when it starts unlocked.</summary>
    public class Cfg_Decks
    {
        public int Id;
        public int Name;
        public int IniLock;
    }
}
