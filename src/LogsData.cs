using System.Collections.Generic;

namespace WELRINOR
{
    /// <summary>The log of finished runs, oldest first.</summary>
    public class LogsData
    {
        public List<LogRecordData> List_LogRecordData = new List<LogRecordData>();

        /// <summary>Appends a record of the live run and saves the log.</summary>
        public void SaveLogsData(bool win, int exp, int heroLevel)
        {
            HeroSaveData hero = Game.C_PlayerData.Hero.heroSaveData;
            MazeMapData maze = Game.C_PlayerData.Maze.mazeMapData;
            List_LogRecordData.Add(new LogRecordData
            {
                HeroId = hero.m_HeroId,
                MapId = maze.MapId,
                Layer = maze.NowLayer,
                Win = win,
                Exp = exp,
                HeroLevel = heroLevel,
                Score = hero.m_SumFightScore,
                Date = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm"),
            });
            Game.C_PlayerData.Save("Logs", this);
        }
    }

    public class LogRecordData
    {
        public int HeroId;
        public int MapId;
        public int Layer;
        public bool Win;
        public int Exp;
        public int HeroLevel;
        public int Score;
        public string Date;
        /// <summary>The record's index in the log while it is shown.</summary>
        public int idTemp;

        public RankData ChangeToRankData()
        {
            return new RankData { name = Game.C_SetData.PLayerName, hero = HeroId, score = Score };
        }
    }

    /// <summary>A score as the rank server keeps it.</summary>
    public class RankData
    {
        public string name;
        public int hero;
        public int score;
    }

    public class UpRankData
    {
        public RankData data;
    }
}
