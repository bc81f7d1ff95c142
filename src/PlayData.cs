using System.Collections.Generic;

namespace WELRINOR
{
    /// <summary>What the player keeps across runs: experience and levels per hero, totals and unlocks.</summary>
    public class PlayData
    {
        public PlaySaveData playSaveData = new PlaySaveData();

        public void SavePlayData()
        {
            Game.C_PlayerData.Save("Play", this);
        }

        /// <summary>Unlocks the achievement, once, when value meets its rule; saves and announces it.</summary>
        public void TryAchieve(int id, int value)
        {
            Cfg_Achieve cfg = Game.C_CfgData.DataCfg_Achieve[id];
            bool met = cfg.ConType == 1 ? value >= cfg.ConVal : value <= cfg.ConVal;
            if (!met || playSaveData.UnLockAchieve.Contains(id))
            {
                return;
            }
            playSaveData.UnLockAchieve.Add(id);
            SavePlayData();
            Game.C_MsgEvent.SendMessage(Enum_EvenKey.Achieve, new KeyValuesUpdate("Achieve", id));
        }

        /// <summary>The first battle against a team puts it in the monster book.</summary>
        public void FristTeam(int teamId)
        {
            if (!playSaveData.UnLockTeam.Contains(teamId))
            {
                playSaveData.UnLockTeam.Add(teamId);
            }
        }

        /// <summary>Adds experience, up to the last threshold of setting 10000.</summary>
        public void AddHeroExp(int heroId, int exp)
        {
            int[] levels = Game.C_CfgData.DataCfg_Setting[10000].ValArray;
            playSaveData.HeroExp[heroId] = System.Math.Min(playSaveData.HeroExp[heroId] + exp, levels[levels.Length - 1]);
        }

        /// <summary>Unlocks the reward of the hero's level, then raises the level by one.</summary>
        public void AddHeroGameLevel(int heroId)
        {
            int treaId = Game.C_CfgData.DataCfg_Setting[10100 + heroId].ValArray[playSaveData.HeroGameLevel[heroId]];
            if (!playSaveData.UnLockTrea.Contains(treaId))
            {
                playSaveData.UnLockTrea.Add(treaId);
            }
            playSaveData.HeroGameLevel[heroId]++;
        }
    }

    public class PlaySaveData
    {
        /// <summary>Indexed by hero id, 1-4.</summary>
        public int[] HeroExp = new int[5];
        /// <summary>Indexed by hero id, 1-4: the highest difficulty level reached.</summary>
        public int[] HeroGameLevel = new int[5];
        public int GameSumWin;
        public int GameSumLose;
        public int GameSumBattle;
        public List<int> UnLockAchieve = new List<int>();
        public List<int> UnLockTeam = new List<int>();
        public List<int> UnLockDeck = new List<int>();
        public List<int> UnLockTrea = new List<int>();
    }
}
