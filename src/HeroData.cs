using System.Collections.Generic;

namespace WELRINOR
{
    /// <summary>The run's hero.</summary>
    public class HeroData
    {
        public HeroSaveData heroSaveData = new HeroSaveData();

        public void SaveHeroSaveData()
        {
            Game.C_PlayerData.Save("Hero", this);
        }

        public void DeleteHeroData()
        {
            Game.C_PlayerData.Delete("Hero");
            heroSaveData = new HeroSaveData();
        }
    }

    public class HeroSaveData
    {
        public int m_HeroId;
        public int m_HeroHp;
        public int m_HeroHpMax;
        public int m_HeroGold;
        /// <summary>Rooms cleared, by index 0-7 (1 monster, 2 elite, 3 boss, 7 arena coins).</summary>
        public int[] m_FinishAreaCount = new int[8];
        /// <summary>The run's difficulty level.</summary>
        public int m_GameHeroLevel;
        public int m_SumGold;
        public int m_SumUesPet;
        public int m_SumFightScore;
        /// <summary>True when the run's seed was picked by the game, not entered by the player.</summary>
        public bool m_AutoIniSeed;
        public int m_PetId;
        public int m_PetCoolDown;
        public int m_MzSkill_Id;
        public int m_MzSkill_CoolDown;
        public Dictionary<Enum_HeroBattleAtt, int> m_HeroBatleAtt = new Dictionary<Enum_HeroBattleAtt, int>();
        public Dictionary<Enum_HeroMazeAtt, int> m_HeroMazeAtt = new Dictionary<Enum_HeroMazeAtt, int>();
    }
}
