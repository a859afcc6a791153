/*
 * Counts shop purchases of any item or of one item type, and can reset the count at each new game.
 * The parameters are the any-item flag, the item type and the in-one-game flag.
 */
using System;

public class ShopQuest : CounterQuestBase
{
    public ShopQuest(QuestSettings qs)
        : base(qs)
    {
    }

    public bool IsAny
    {
        get
        {
            return Boolean.Parse(settings.questParams[0]);
        }
    }

    public ItemShopElementType ItemType
    {
        get
        {
            return (ItemShopElementType)Enum.Parse(typeof(ItemShopElementType), settings.questParams[1]);
        }
    }

    public bool InOneGame
    {
        get
        {
            return System.Boolean.Parse(settings.questParams[2]);
        }
    }

    public override QuestBaseType BaseType
    {
        get { return QuestBaseType.Shop; }
    }

    public override string[] DefaultParams
    {
        get { return new[] { true.ToString(), ItemShopElementType.Dynamite.ToString(), false.ToString() }; }
    }

    public override void LogAction(QuestActionType action, params object[] args)
    {
        switch (action)
        {
            case QuestActionType.StuffBought:
                // With IsAny set, the item type is ignored. Otherwise args[0] must be a boxed int,
                // which is compared with the numeric value of the configured ItemShopElementType.
                if (IsAny)
                    count++;
                else if ((int)args[0] == (int)ItemType)
                    count++;
                break;
            case QuestActionType.NewGame:
                if (InOneGame)
                    count = 0;
                break;
        }
    }
}
