/*
 * Enumerations shared across the game for abilities, modes, billing stores, quests, bonuses,
 * notifications, shop items, screens and tiles. Members without explicit values are numbered from
 * 0 in declaration order. Inserting or reordering a member therefore changes the number of every
 * later member wherever a value is stored or compared as an int.
 */
using UnityEngine;

public enum AbilityType
{
	DYNAMIT,
	GRAVITY,
	LIGHT,
	REPAIR,
	TRANSFORM,
    TIMEFREEZE
}



public enum GameMode
{
	Freeplay,
	Adventure
}

public enum BillingOperator
{
	Google,
	Apple,
	Amazon
}

public enum ProcessMatchesType
{
    TURN,
    FROM_PREVIEW,
    ABILITY
}


public enum ChestType
{
	Default,	
	Creep,
    Rising
}

public enum NotificationType
{
	BasicNotification,
	FadingNotification,
	MovingFadingNotification,
    ImageNotification,
    None
}

public enum NotificationColorType
{
	Basic,
	Chain,
	Combo,
	Gold,
    Super
}

public enum CreepDirection
{
	NORTH,
	EAST,
	SOUTH,
	WEST
}


/// <summary>
/// ProfileManager stores bonus progress keyed by these member names, so renaming a member drops its
/// saved value.
/// </summary>
public enum BonusType
{
    SCORE_MULTIPLY,
    COMBO_SCORE_MULTIPLY,
    GOLD_DROP,
    QUEST_TIME,
    ADD_TIME,
    META_SCOPE,
    META_GENERATOR,
    META_SPHERE,
    DOUBLE_DETAIL,
    FREE_LAST_CHANCE,
    QUEST_ABILITY_SALE,
    DOUBLE_GOLD_BONUS
}


public enum MessageTypeEnum
{
	Simple,
	Warning
}

public enum NegativesType{
	Frozen,
	Chained,
	Web
}

public enum MoveableState{
	NOT_CHEKED,
	PROGRESS,
	MOVEABLE,
	NOT_MOVEABLE
}

public enum LoadingState
{
    IN_PROCESS,
    ENDED,
    PRE_LOAD
}

/// <summary>
/// ProfileManager chooses its start screen from DailyBonus and General. NULL is an ordinary member
/// with value 11.
/// </summary>
public enum BRASALIAScreenIDEnum
{
	General,
	Lobby,
	Credits,
	ResultGame,
	Objectives,
	Leaderboards,
	Shop,
    Collections,
    Options,
    LastChance,
    DailyBonus,
    NULL
}

public enum QuestType
{
    Gain,
    Make
}

public enum SpriteAnimationLoopType
{
    Single,
    Loop,
    PingPong
}

/// <summary>
/// ProfileManager.SaveCoins logs MoneyEarned and MoneySpend with the coin difference as the amount.
/// </summary>
public enum QuestActionType
{
    Tick,
    Match,
    Combo,
    Chain,
    NewGame,
    ChestOpen,
    Turn,
    CellFlip,

    MoneyEarned,
    MoneySpend,
    StuffBought,

    AbilityUpgrade,
    AbilityUsed,

    CreepBorn,
    CreepDie,

    FBPost,
    FBConnect,
    Collection,
    Metacollection,
    PersonalBestScore,
    Score,

    RepairField,

    LobyOpened,
    GameOpened,

    QuestBought,
    ClearField,
    SetComplete
}

public enum QuestBaseType
{
    None,
    Match,
    Chest,
    Money,
    Ability,
    ReachGrade,
    Turns,
    Creeps,
    Combo,
    Facebook,
    Score,
    Shop,

    Collection,
    Time,

    Other

}


public enum ItemShopElementType
{
    Turns,
    MaxTurns,
    RepairField,
    Dynamite,
    Lightning,
    TimeFreeze,
    Transformation,
    Gravity,
    MobKill,
    Refresh
}


#region Tiles
public enum TileType
{
	Default,
	Broken	
}
#endregion
