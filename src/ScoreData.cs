namespace WELRINOR
{
    /// <summary>A score line of a finished run: the setting id that scores it, and the count it scores.</summary>
    public class ScoreData
    {
        public int id;
        public int Count;

        public ScoreData(int id, int count)
        {
            this.id = id;
            Count = count;
        }
    }

    /// <summary>The experience a finished run gives a hero: what it had, and what is added.</summary>
    public class ExpData
    {
        public int HeroId;
        public int Exp;
        public int AddExp;

        public ExpData(int heroId, int exp, int addExp)
        {
            HeroId = heroId;
            Exp = exp;
            AddExp = addExp;
        }
    }
}
