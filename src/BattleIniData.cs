/*
 * Builds the start of a battle from the current save and a team row. IniBattleData and
 * IniArenaData pick the team id and call IniData, which fills the public spawn fields through
 * IniUnits, IniWall and IniPet, then replaces Game.C_TempData.Battle with one built by IniPlayer
 * for each side. The monster's parts carry side -1 and the hero's parts side 1. The config tables
 * and the hero save must be loaded first, since every row is looked up by key and a missing id
 * throws.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace WELRINOR
{
    /// <summary>
    /// Builds a battle from the saves and the monster team: both sides' units, walls and pets for the spawn
    /// list, and a new C_TempData.Battle with both sides' data.
    /// </summary>
    public class BattleIniData
    {
        public int BattleId;
        public List<UnitIniData> Teams_Monster;
        public List<UnitIniData> Teams_Player;
        public UnitIniData WallHp_Monster;
        public UnitIniData WallHp_Player;
        /// <summary>UnitId_Cfg 0 when that side has no pet.</summary>
        public UnitIniData Pet_Monster;
        public UnitIniData Pet_Player;

        public void IniBattleData()
        {
            // The monster team comes from the maze save, not from an argument.
            IniData(Game.C_PlayerData.Maze.mazeMapData.NowIntoTeam);
        }

        /// <summary>The arena's team is 999; its opponent's treasures come from NowArenaData.</summary>
        public void IniArenaData()
        {
            IniData(999);
        }

        void IniData(int teamId)
        {
            HeroSaveData hero = Game.C_PlayerData.Hero.heroSaveData;
            Cfg_Hero heroCfg = Game.C_CfgData.DataCfg_Hero[hero.m_HeroId];
            Cfg_Teams team = Game.C_CfgData.DataCfg_Teams[teamId];
            // BattleId keeps the team id, so an arena battle reads 999.
            BattleId = teamId;
            Teams_Monster = IniUnits(team.Units, -1);
            Teams_Player = IniUnits(heroCfg.Units, 1);
            WallHp_Monster = IniWall(team.Wall, -1, team.WallHp, team.WallHp);
            WallHp_Player = IniWall(heroCfg.Wall, 1, hero.m_HeroHp, hero.m_HeroHpMax);
            Pet_Monster = IniPet(team.Pet, -1);
            Pet_Player = IniPet(hero.m_PetId, 1);

            // A new BattleTempData is made on each call, so flags and hands from an earlier battle
            // do not carry over.
            Game.C_TempData.Battle = new BattleTempData();
            // The order of these two adds sets the side index: the team goes in at 0, the AI side,
            // and the hero at 1. The team gets an empty attribute dictionary, so every attribute
            // of its side is 0. Its wall HP serves as both HP and max, so it starts full.
            Game.C_TempData.Battle.List_Player.Add(IniPlayer(team.Mana, team.Class, team.Pet, team.WallHp, team.WallHp, new Dictionary<Enum_HeroBattleAtt, int>()));
            Game.C_TempData.Battle.List_Player.Add(IniPlayer(heroCfg.Mana, heroCfg.Class, hero.m_PetId, hero.m_HeroHp, hero.m_HeroHpMax, hero.m_HeroBatleAtt));
        }

        List<UnitIniData> IniUnits(int[] units, int carp)
        {
            List<UnitIniData> list = new List<UnitIniData>();
            for (int i = 0; i < units.Length; i++)
            {
                // Units line up at x 10 along z, 1.5 apart: the third unit (i 2) stands at z 3.
                list.Add(IniUnit(units[i], carp, new Vector3(10, 0, 1.5f * i)));
            }
            return list;
        }

        UnitIniData IniUnit(int unitId, int carp, Vector3 pos)
        {
            UnitIniData unit = new UnitIniData();
            unit.UnitId_Cfg = unitId;
            unit.Carp = carp;
            unit.pos = pos;
            unit.UnitBattle = Enum_UnitBattle.Attack;
            unit.UnitSpawnType = Enum_UnitSpawnType.Battle;
            return unit;
        }

        /// <summary>A side's wall, whose HP comes as its AddHp and AddHpMax.</summary>
        UnitIniData IniWall(int unitId, int carp, int hp, int hpMax)
        {
            // Walls stand at x 15 on the z 0 line, behind the unit row at x 10.
            UnitIniData wall = IniUnit(unitId, carp, new Vector3(15, 0, 0));
            wall.AddHp = hp;
            wall.AddHpMax = hpMax;
            wall.UnitBattle = Enum_UnitBattle.Defend;
            return wall;
        }

        UnitIniData IniPet(int petId, int carp)
        {
            // A pet id of 0 means no pet, and it returns before the pet table is read.
            if (petId == 0)
            {
                return new UnitIniData();
            }
            return IniUnit(Game.C_CfgData.DataCfg_Pets[petId].Unit, carp, new Vector3(0, 0, 2.5f));
        }

        BattlePlayerData IniPlayer(int mana, int cls, int pet, int hp, int hpMax, Dictionary<Enum_HeroBattleAtt, int> att)
        {
            BattlePlayerData player = new BattlePlayerData();
            player.M_Mana = mana;
            player.M_ManaMax = mana;
            player.M_Class = cls;
            player.M_Pet = pet;
            // Both sides take the hero's level as their pet level, the monster side included.
            player.M_PetLevel = Game.C_PlayerData.Hero.heroSaveData.m_GameHeroLevel;
            player.M_HeroUnderFireData.Hp = hp;
            player.M_HeroUnderFireData.HpMax = hpMax;
            foreach (Enum_HeroBattleAtt key in Enum.GetValues(typeof(Enum_HeroBattleAtt)))
            {
                // A key missing from att leaves value at 0, so M_Dic_AttBatle always ends up
                // holding every enum key.
                att.TryGetValue(key, out int value);
                player.M_Dic_AttBatle[key] = value;
            }
            return player;
        }
    }
}
