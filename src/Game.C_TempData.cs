using WELRINOR;

public partial class Game
{
    /// <summary>Data that lives only while the game runs.</summary>
    public static class C_TempData
    {
        /// <summary>The battle now fought, made anew by BattleIniData for each battle.</summary>
        public static BattleTempData Battle;
    }
}
