using System.Collections.Generic;

namespace WELRINOR
{
    /// <summary>The battle now fought: its state flags and each side's data (0 the AI side, 1 the player).</summary>
    public class BattleTempData
    {
        public bool GameEnd;
        public bool Pause;
        /// <summary>Raised each second for the AI to play a card.</summary>
        public bool AiPlayCard;
        public bool AiPlayPet;
        public List<BattlePlayerData> List_Player = new List<BattlePlayerData>();
    }

    public class BattlePlayerData
    {
        public int M_Mana;
        public int M_ManaMax;
        public int M_Class;
        public int M_Pet;
        public int M_PetLevel;
        public HeroUnderFireData M_HeroUnderFireData = new HeroUnderFireData();
        public Dictionary<Enum_HeroBattleAtt, int> M_Dic_AttBatle = new Dictionary<Enum_HeroBattleAtt, int>();
        /// <summary>Cards played: by card type 1-4, 5 all, 6 of a class other than the side's own.</summary>
        public int[] M_UesCard = new int[7];
        public List<BattleCardIniData> M_List_Cards_Hand = new List<BattleCardIniData>();

        public BattleCardIniData Cards_Hand_Uid(int uid)
        {
            return M_List_Cards_Hand.Find(card => card.UId == uid);
        }

        public void Cards_Hand_Uid_Remove(int uid)
        {
            M_List_Cards_Hand.RemoveAll(card => card.UId == uid);
        }
    }

    public class HeroUnderFireData
    {
        public int Hp;
        public int HpMax;
    }

    /// <summary>A card in battle: its table id and type, its bless card, its side and where it is played.</summary>
    public class BattleCardIniData
    {
        public int UId;
        public int CfgId;
        public int Type;
        public int Bless;
        /// <summary>-1 the AI side, 1 the player.</summary>
        public int Carp;
        /// <summary>The extra buff given to its units (2-8, 10-20), or 9 for two less cost.</summary>
        public int Frist;
        /// <summary>Played by an effect: it pays nothing and leaves the hand as it is.</summary>
        public bool Trigger;
        public int AddAttack;
        public int AddHp;
        /// <summary>This card's own change to its cost.</summary>
        public int AddCost;
        public UnityEngine.Vector3 pos;
    }
}
