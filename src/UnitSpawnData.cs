using System;
using System.Collections.Generic;
using UnityEngine;

namespace WELRINOR
{
    // The data units that the battle's entity systems read; those systems are not part of this code.

    /// <summary>Units waiting to be spawned, in order.</summary>
    [Serializable]
    public class UnitSpawnData
    {
        public List<UnitIniData> List_UnitSpawn = new List<UnitIniData>();
    }

    [Serializable]
    public class EffectSpawnData
    {
        public List<EffectIniData> List_EffectSpawn = new List<EffectIniData>();
    }

    /// <summary>Battle events waiting to trigger, grouped by event type in the order they were added.</summary>
    [Serializable]
    public class EvenTriggerData
    {
        public Dictionary<int, List<EvenData>> Dic_EvenTrigger = new Dictionary<int, List<EvenData>>();
    }

    /// <summary>Frames of camera shake left, and how strong.</summary>
    [Serializable]
    public class ShakeCameraData
    {
        public int Num;
        public int Level;
    }

    public class UnitIniData
    {
        public int UnitId_Cfg;
        /// <summary>-1 the AI side, 1 the player.</summary>
        public int Carp;
        public Vector3 pos;
        public bool World;
        public bool NoTargetAttack;
        public Enum_UnitBattle UnitBattle;
        public Enum_UnitSpawnType UnitSpawnType;
        public int AddAttack;
        public int AddHp;
        public int AddHpMax;
        public int AddSteal;
        public int AddAmmo;
        public int AddCrit;
        public int AddTime;
        public int AddUnitSub;
        /// <summary>Effect id to its chance.</summary>
        public Dictionary<int, int> Add_Effect_Rand = new Dictionary<int, int>();
    }

    /// <summary>An effect to show; the effect systems that read it are not part of this code.</summary>
    public class EffectIniData
    {
    }

    /// <summary>A battle event of a type (1 start, 2 draw, 6 card played, 11 hand empty, 14 discard, 17 pet).</summary>
    public class EvenData
    {
        public int _Type;
        public int _Carp;
        public Enum_UnitType _UnitType;
        public int _UnitClass;
        public int _CfgId;
        public BattleCardIniData _CardIniData;

        public EvenData(int type)
        {
            _Type = type;
        }
    }
}
