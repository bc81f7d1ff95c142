namespace WELRINOR
{
    public enum Enum_Language
    {
        zh,
        tw,
        en,
    }

    /// <summary>The scene numbers that the code loads.</summary>
    public enum Enum_SceneBuildIndex
    {
        City = 1,
        MazeMap = 3,
    }
}
