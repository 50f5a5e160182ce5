/*
 * Builds random reward lists for card draws. A three-card draw gives shuffled jewel cards, or
 * jewel-and-key cards, depending on the level. A nine-card draw gives nine jewel cards, one of
 * whose slots pays the level number. GetDrawCardData dispatches on the draw type and returns the
 * high-value slot index through an out parameter, which stays 0 for three-card draws. The lazy
 * singleton is created on first access and keeps no per-draw state.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Mgr_抽卡的随机生成器
/// </summary>
public class DrawCardMgr 
{
    private static DrawCardMgr _instance;
    //九抽
    private int[] randomNumber = new int[3] { 10, 50, 40 };

    //奖励信息
    public enum DrawCardType
    {
        ThreeCard,
        NineCard
    }
    public static DrawCardMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new DrawCardMgr();
            }
            return _instance;
        }
    }
    /// <summary>
    /// 返回随机抽奖数据
    /// </summary>
    /// <param name="_cardType">抽奖种类</param>
    /// <param name="_curLevel">当前游戏关卡ID</param>
    /// <param name="hightId">高价值物品下标（仅九抽有效）</param>
    /// <returns>选择3个的话0-2有效</returns>
    public List<CardInfo> GetDrawCardData(DrawCardType _cardType, int _curLevel, out int hightId)
    {
        List<CardInfo> awardList = new List<CardInfo>();
        hightId = 0;

        switch (_cardType)
        {
            case DrawCardType.ThreeCard:
                awardList = ThreeCardData(_curLevel);
                break;
            case DrawCardType.NineCard:
                awardList = NineCardData(_curLevel, out hightId);
                break;
            default:
                break;
        }
        return awardList;
    }

    /// <summary>
    /// 3抽卡生成器
    /// </summary>
    /// <param name="curLevel"></param>
    /// <returns></returns>
    private List<CardInfo> ThreeCardData(int curLevel)
    {
        List<CardInfo> awardList = new List<CardInfo>();
        //普通关卡，全钻石
        List<CardInfo> jewelCards = new List<CardInfo>()
        {
             new CardInfo(CurrencyType.Jewel,4),
              new CardInfo(CurrencyType.Jewel,3),
               new CardInfo(CurrencyType.Jewel,2)
        };
        //关卡除5余3时，含1个钥匙，顺序随机；5的倍数关卡无奖励
        List<CardInfo> keyCards = new List<CardInfo>()
        {
            new CardInfo(CurrencyType.Jewel,3),
            new CardInfo(CurrencyType.Jewel,2),
            new CardInfo(CurrencyType.BoxKey,1)
        };
        // Levels divisible by 5 return an empty list; a remainder of 3, e.g. level 8 or 13, picks
        // the set containing a key.
        if (curLevel % 5 == 0) return awardList;
        if (curLevel % 5 == 3)
            awardList = SelectAweardList(keyCards);
        else
            awardList = SelectAweardList(jewelCards);

        return awardList;
    }
    /// <summary>
    /// Builds a random permutation by repeatedly taking a random remaining element; it removes
    /// every element from the list passed in, and each caller here passes a freshly built list.
    /// </summary>
    private List<CardInfo> SelectAweardList(List<CardInfo> list)
    {
        List<CardInfo> shuffled = new List<CardInfo>();
        // Runs once per original element; i is only a counter, and the random pick uses the
        // shrinking list's current count.
        for (int i = list.Count - 1; i >= 0; i--)
        {
            int randomIndex = Random.Range(0, list.Count);
            shuffled.Add(list[randomIndex]);
            list.RemoveAt(randomIndex);
        }
        return shuffled;
    }

    /// <summary>
    /// 9抽卡随机生成器
    /// </summary>
    private List<CardInfo> NineCardData(int curLevel, out int highestID)
    {
        List<CardInfo> awardList = new List<CardInfo>();
        int index = 0;
        // random is 0 to 99: below 10 picks row 0, 10 to 59 picks row 1, and 60 to 99 picks row 2.
        int random = Random.Range(0, 100);
        //一次性生成9个
        if (random < randomNumber[0])
        {
            index = 0;
        }
        else if (random < randomNumber[0] + randomNumber[1])
        {
            index = 1;
        }
        else
        {
            index = 2;
        }
        // Adds a column of 0 to 2 inside the chosen row, so highest is 0 to 8; e.g. row 1, column
        // 2 gives slot 5.
        int highest = index * 3 + Random.Range(0, 3);

        for (int i = 0; i < 9; i++)
        {
            if (i == highest)
            {
                awardList.Add(new CardInfo(CurrencyType.Jewel, curLevel));
            }
            else
            {
                // Integer Random.Range excludes its upper bound, so the other slots get curLevel/5
                // up to curLevel/5 + 3; at level 12 that is 2 to 5, while the high slot gets 12.
                awardList.Add(new CardInfo(CurrencyType.Jewel, Random.Range(curLevel / 5, curLevel / 5 + 4)));
            }
        }
        highestID = highest;

        return awardList;
    }
}
/// <summary>
/// 卡包类
/// </summary>
public class CardInfo
{
    public CurrencyType currencyType;
    /// <summary>
    /// 奖励数量
    /// </summary>
    public long number;

    public CardInfo(CurrencyType currencyType,long number)
    {
        this.currencyType = currencyType;
        this.number = number;
    }
}
