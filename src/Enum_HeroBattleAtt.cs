namespace WELRINOR
{
    /// <summary>Hero attributes in battle; 10-13 change the cost of cards of type 1-4.</summary>
    public enum Enum_HeroBattleAtt
    {
        Attack = 0,
        Defend = 1,
        Power = 2,
        Defence_Magic = 3,
        CoolHeart = 4,
        AddCost_1 = 10,
        AddCost_2 = 11,
        AddCost_3 = 12,
        AddCost_4 = 13,
    }

    /// <summary>Hero attributes in the maze.</summary>
    public enum Enum_HeroMazeAtt
    {
        PetCoolDown,
    }

    /// <summary>A card's and its units' type: 1 valor, 2 wisdom, 3 defence, 4 agility.</summary>
    public enum Enum_UnitType
    {
        None,
        Valor,
        Wisdom,
        Defence,
        Agility,
    }

    public enum Enum_UnitBattle
    {
        Attack,
        Defend,
    }

    /// <summary>How a unit comes: by a card, a pet or a treasure (Skill), or placed when the battle starts.</summary>
    public enum Enum_UnitSpawnType
    {
        Skill,
        Battle,
    }
}
