/*
 * Vertical form of infiniteScrollview: it reads the y axis for size, position and shift, measures
 * a row as its LayoutElement min height plus the layout spacing, and fills each UIIconRank row
 * from ranking data. Button scrolling works by setMoveOffset arming a direction flag and
 * restarting a one-second timer. After that, each moveContent call nudges the content by a share
 * of the offset that rises and then falls over that second.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class VerticalInfiniteScroll : infiniteScrollview
{

    private float moveOffset, sumTime, time = 1f;
    float deceleratePivot = 0.5f;
    public float decelerate = 0.1f;

    protected override float getDimension(Vector2 vector)
    {
        return vector.y;
    }

    /// <summary>
    /// Moves the offset.
    /// 此class主要用來處理自己按"往上"或是"往下"以被動方式移動畫面的方法。
    /// setMoveOffset()是讓上層呼叫設定移動向上或是向下的數值，Scrollview會據此移動。
    /// </summary>
    /// <param name="moveOffset">Move offset.</param>
    public override void setMoveOffset(float moveOffset)
    {
        this.moveOffset = moveOffset;
        // A positive offset arms upward scrolling; zero or a negative offset arms downward. The
        // base class reads these flags to pick which end rows are recycled to.
        if (moveOffset > 0f)
        {
            pressScrollUpBTN = true;
            pressScrollDownBTN = false;
        }
        else
        {
            pressScrollUpBTN = false;
            pressScrollDownBTN = true;
        }
        // Resetting sumTime restarts the one-second ramp, even if an earlier one is still running.
        sumTime = 0f;
    }

    /// <summary>
    /// 
    /// moveContent方法主要是處理當滚輪"往上"或是"往下"的邏輯。
    /// 這個部分一定要override，否則此用來進行捲動內容的方法不會有效。
    /// 1. setMoveOffset，取得這次設定移動上、下的數值。
    /// 2. moveContent去取得delta值，並以此基礎來控制被動移動秀出Scrollview的行為。
    /// </summary>
    public override void moveContent()
    {
        sumTime += Time.deltaTime;
        float deltaTimeRateFromStart = sumTime / time;
        if (deltaTimeRateFromStart < 1.0f)
        {
            translateWithDecerate(deltaTimeRateFromStart);
        }
        else
        {
            // Once a full second has passed both flags drop, which also ends the row recycling
            // that the buttons drive.
            pressScrollUpBTN = false;
            pressScrollDownBTN = false;
        }
    }

    /// <summary>
    /// 讓預設滾動距離縮為一半。
    /// </summary>
    private void translateWithDecerate(float deltaTimeRateFromStart)
    {
        // The factor 0.5 - |0.5 - t| rises from 0 to 0.5 at the half second and falls back to 0.
        // With moveOffset 10, t = 0.25 moves the content 2.5 units on that call, t = 0.5 moves it
        // 5 and t = 0.9 moves it 1.
        float reconstructMoveOffset = moveOffset * (deceleratePivot - Math.Abs(deceleratePivot - deltaTimeRateFromStart));
        content.localPosition += new Vector3(0, reconstructMoveOffset, 0);
    }

    protected override float getPos(RectTransform item)
    {
        // Adding the content offset gives the row's y in the content's parent space, which is the
        // value the base class compares with its bounds.
        return item.localPosition.y + content.localPosition.y;
    }

    protected override float getSize(RectTransform item)
    {
        // Needs a LayoutElement on the row and a VerticalLayoutGroup on content; a minHeight of 80
        // with spacing 10 gives a row step of 90.
        return item.GetComponent<LayoutElement>().minHeight + content.GetComponent<VerticalLayoutGroup>().spacing;
    }

    protected override Vector2 getVector(float value)
    {
        return new Vector2(0, value);
    }

    protected override int oneOrMinusOne()
    {
        return 1;
    }

    public override void setPrefabItem(GameObject prefab)
    {
        prefabItem = prefab;
    }

    protected void setUserItem(int index, GameObject newItem, DataCenter.RankingData rankData)
    {
        UIIconRank icon = newItem.GetComponent<UIIconRank>();
        icon.turnOnMineMode();
        // Rank and name come from the player's own data rather than the ranking entry, while Score
        // keeps the value setItem just wrote.
        icon.Rank = Player.Instance.m_RemoteAttData.battle_rank;
        icon.Name = Player.Instance.m_RemoteAttData.account_nickname;
        icon.SetupFlag(Player.Instance.m_RemoteData.account_country);
    }

    protected override void setItem(int index, GameObject newItem, DataCenter.RankingData rankData)
    {
        // Every row is reset first, so a recycled row never keeps the previous entry's values and
        // shows the defaults when rankData is null.
        this.initItem(newItem);
        if (rankData != null)
        {
            UIIconRank icon = newItem.GetComponent<UIIconRank>();
            icon.Name = rankData.Name;
            icon.Rank = rankData.Rank;
            icon.Score = rankData.Score;
            icon.index = index;
            // Places outside 1 to 999 are shown as dashes, so both 1000 and 0 print "---".
            if (rankData.place >= 1000 || rankData.place <= 0)
            {
                icon.setPlaceWithString("---");
            }
            else
            {
                icon.Place = rankData.place;
            }
            if (!rankData.SNSID.Equals(string.Empty) && !rankData.SNSID.Equals("-"))
            {
                icon.SetupImage(rankData.SNSID);
            }
            // A country of "--" falls back to the TW flag, the same default initItem sets.
            if (!rankData.Country.Equals("--"))
            {
                icon.SetupFlag(rankData.Country);
            }
            else
            {
                icon.SetupFlag("TW");
            }

            // userIndex comes from resetAll; when it matches this row's index, the row switches to
            // the player's mine mode.
            if (this.userIndex == index)
            {
                setUserItem(index, newItem, rankData);
            }
        }
    }

    protected void initItem(GameObject newItem)
    {
        UIIconRank icon = newItem.GetComponent<UIIconRank>();
        icon.Name = "--";
        icon.Rank = 0;
        icon.Score = 0;
        icon.index = 0;
        icon.SetupFlag("TW");
        icon.turnOffMineMode();
        icon.initPortrait();
    }
}
