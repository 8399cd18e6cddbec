/*
 * Recycles a fixed pool of rows inside a ScrollRect, so a long ranking list needs only enough rows
 * to cover the view. Init asks DataProvider for the row prefab and creates rows from index 0
 * upward until the view height plus extraNumberOfItemWhenInit rows is covered, then sets two
 * bounds that mirror each other. On each Update, a drag delta or a subclass button flag picks a
 * direction. Rows past a bound move to the other end, content shifts by one row so the rest stay
 * put, and setItem refills the moved rows. headIndex and tailIndex track the next index to load at
 * each end.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public abstract class infiniteScrollview : ScrollRect
{
    public UIRankPanel DataProvider;
    //dataSource 作用是為了將自己的Data丟給Scrollview

    public Scrollbar CustomScrollbar;
    /// <summary>
    /// Subclasses set these while a button scroll runs; isScrollUp and isScrollDown treat them the
    /// same as a drag in that direction.
    /// </summary>
    protected bool pressScrollUpBTN = false, pressScrollDownBTN = false;

    private RectTransform _t;

    protected GameObject prefabItem;
    private float uppperBound;
    private float lowerBound;
    public float extraNumberOfItemWhenInit;
    /// <summary>
    /// tailIndex is the next index to load below the last row and headIndex the next to load above
    /// the first; resetAll restores 0 and -1.
    /// </summary>
    protected int tailIndex = 0;
    private Vector2 currentDragOffset = Vector2.zero, lastDragOffset = Vector2.zero;
    protected int headIndex = -1;


    /// <summary>
    /// newItemAtTail only creates rows while tailIndex is at most headLimit, so indexes 0 to 100
    /// give at most 101 rows. Rows whose index has reached headLimit are not sent to the tail.
    /// </summary>
    protected long headLimit = 100;
    protected long tailLimit = -1;
    protected long count = 100;

    /// <summary>
    /// Index of the player's own row, passed in through resetAll; -1 matches no row.
    /// </summary>
    protected int userIndex = -1;

    /// <summary>
    /// ScrollRect的RectTransform
    /// </summary>
    protected RectTransform target
    {
        get
        {
            if (_t == null)
            {
                // The RectTransform is looked up once and then cached.
                _t = GetComponent<RectTransform>();
            }
            return _t;
        }
    }

    /// <summary>
    /// Scratch lists that are filled and cleared within one Update and hold the rows about to be
    /// recycled.
    /// </summary>
    private List<GameObject> overUpperBoundItemList = new List<GameObject>();
    private List<GameObject> BelowLowerBoundItemList = new List<GameObject>();

    /// <summary>
    /// moveOffset參數，其值可以考量為每次要捲動的幅度。
    /// 在VerticalInfiniteScroll中它的正負號決定了我們是要捲動Scrollview的上方還下方。
    /// 因此，必須在移動物件的部分決定正負號，以便設定固定的捲動方向與內容。
    /// </summary>
    public abstract void setMoveOffset(float moveOffset);

    /// <summary>
    /// 讓Scroll真正開始進行被動性捲動。
    /// </summary>
    public abstract void moveContent();

    /// <summary>
    /// 設置singleItem的prefab。
    /// </summary>
    public abstract void setPrefabItem(GameObject prefab);

    /// <summary>
    /// 取得使用Scrollview的物件的size。
    /// 9/24 這部分是為了抓Scrollview的Size，以便算出一個邊界值。
    /// </summary>
    protected abstract float getSize(RectTransform item);

    /// <summary>
    /// 9/24 這部分是為了抓Scrollview的寬跟長，以便算出一個邊界值。
    /// </summary>
    protected abstract float getDimension(Vector2 vector);

    /// <summary>
    /// 這邊開始要做動態移動Scrollview上下物件的動作。
    /// </summary>
    protected abstract Vector2 getVector(float value);

    /// <summary>
    /// 設置singleItem位置。
    /// </summary>
    protected abstract float getPos(RectTransform item);

    protected abstract int oneOrMinusOne();

    /// <summary>
    /// 實際在singleItem中setting資料的地方。
    /// </summary>
    /// <param name="index">Index.要下載資料數量的數值。</param>
    /// <param name="prefab">單一項目物件。</param>
    protected abstract void setItem(int index, GameObject prefab, DataCenter.RankingData rankData);

    /// <summary>
    /// 初始化我們的Scoll，我們塞到content內的內容。
    /// </summary>
    private void Start()
    {
        Init();
    }

    /// <summary>
    /// Indexes and the content's y are reset to the top before rebuilding, so the list restarts
    /// from index 0 with the given player row.
    /// </summary>
    public void resetAll(int userIndex)
    {
        this.headIndex = -1;
        this.tailIndex = 0;
        this.userIndex = userIndex;
        this.clearAll();
        this.content.localPosition = new Vector3(this.content.localPosition.x, 0f, this.content.localPosition.z);
        Init();
    }

    private void clearAll()
    {
        // Flips each child's active state. Init then destroys the children that end up inactive
        // and deactivates the rest, so rows shown before the reset are removed and hidden ones
        // stay hidden.
        foreach (RectTransform contentChild in this.content)
        {
            if (!contentChild.gameObject.activeSelf)
            {
                contentChild.gameObject.SetActive(true);
            }
            else
            {
                contentChild.gameObject.SetActive(false);
            }
        }
    }

    public void Init()
    {
        // The prefab is read first because fillUpTheContent and calculateBound both measure it.
        prefabItem = DataProvider.getPrefabForItem();
        foreach (RectTransform contentChild in this.content)
        {
            if (!contentChild.gameObject.activeSelf)
            {
                Destroy(contentChild.gameObject);
            } else
            {
                contentChild.gameObject.SetActive(false);
            }
        }
        fillUpTheContent();
        calculateBound();
    }

    /// <summary>
    /// 生成content內容。
    /// </summary>
    private void fillUpTheContent()
    {
        float sumHeight = 0f;
        // The loop target is the view height plus the extra rows. With a 600-high view, 2 extra
        // rows and 90 per row, the target is 780, and 9 rows (810) reach it.
        while (sumHeight < getDimension(target.sizeDelta) + extraNumberOfItemWhenInit * getSize(prefabItem.GetComponent<RectTransform>()))
        {
            RectTransform newChild = newItemAtTail();
            if (newChild != null)
            {
                sumHeight += getSize(newChild);
            }
            else
            {
                // Stops as soon as no row can be made: the data has run out, a Rank is not
                // positive, or headLimit is passed. A short list therefore ends the loop early.
                break;
            }
        }
    }

    /// <summary>
    /// 計算，事實上就是計算Scrollview的邊界值。
    /// </summary>
    private void calculateBound()
    {
        // Each bound lies half the view height plus the extra rows away from the centre; with the
        // numbers above that gives 480 and -480.
        uppperBound = getDimension(target.sizeDelta) * 0.5f + extraNumberOfItemWhenInit * getSize(prefabItem.GetComponent<RectTransform>());
        lowerBound = -(getDimension(target.sizeDelta) * 0.5f + extraNumberOfItemWhenInit * getSize(prefabItem.GetComponent<RectTransform>()));
    }

    /// <summary>
    /// 這部分就是真正決定被動產生Scrollview的邏輯。
    /// </summary>
    private void OnGUI()
    {
        moveContent();
    }

    private void Update()
    {
        movingItemStrategy();
    }

    /// <summary>
    /// 移動物件的策略。
    /// </summary>
    private void movingItemStrategy()
    {
        // Dragging down pulls rows off the bottom and moves them to the head; dragging up sends
        // rows off the top to the tail.
        if (isScrollDown())
        {
            //顯示於scrollbnar發生變化時決定向上。
            getTheListOfItemBelowLowerBound();
            moveItemsToHead();

        }
        else if (isScrollUp())
        {
            //顯示於scrollbnar發生變化時決定向下。
            getTheListOfItemOverUpperBound();
            moveItemsToTail();
        }
    }

    private void getTheListOfItemBelowLowerBound()
    {
        foreach (RectTransform child in content)
        {
            if (!child.gameObject.activeSelf) continue;
            if (isBelowLowerBound(child))
            {
                UIIconRank icon = child.GetComponent<UIIconRank>();
                // Rows with index 0 are never collected for moving to the head.
                if (icon.index > 0)
                {
                    BelowLowerBoundItemList.Add(child.gameObject);
                }
            }
            
        }
    }
    /// <summary>
    /// 向下移動時會呼叫到的方法，也是實際移動的方法。
    /// 會實際移動物件。
    /// </summary>
    private void moveItemsToHead()
    {
        foreach (GameObject child in this.BelowLowerBoundItemList)
        {
            // Each moved row takes headIndex, then headIndex decreases, so the last row moved in a
            // frame sits on top with the lowest index.
            DataCenter.RankingData serverData = DataProvider.getRankingData(headIndex);
            if (serverData != null)
            {
                // If the entry is missing or its Rank is not positive, the row stays where it is;
                // the list is cleared either way.
                if (serverData.Rank > 0)
                {
                    UIIconRank icon = child.GetComponent<UIIconRank>();
                    // Moving bottom rows to the head makes the smallest of their old indexes the
                    // next index to load at the tail.
                    this.tailIndex = Mathf.Min(this.tailIndex, icon.index);
                    child.GetComponent<RectTransform>().SetAsFirstSibling();
                    // Inserting at the top pushes the layout down by one row, so content moves up
                    // by the same step to keep the visible rows still.
                    content.localPosition += (Vector3)getVector(getSize(child.GetComponent<RectTransform>()));
                    setItem(headIndex, child.gameObject, serverData);
                    headIndex--;
                }
            }
        }
        BelowLowerBoundItemList.Clear();
    }

    private void getTheListOfItemOverUpperBound()
    {
        foreach (RectTransform child in content)
        {
            if (!child.gameObject.activeSelf) continue;
            if (isOverUpperBound(child))
            {
                UIIconRank icon = child.GetComponent<UIIconRank>();
                // Rows whose index has reached headLimit are left in place.
                if (icon.index < headLimit)
                {
                    overUpperBoundItemList.Add(child.gameObject);
                }
                // Only the first active row past the bound is taken, so at most one row goes to
                // the tail per frame.
                break;
            }
        }
    }

    /// <summary>
    /// 向上滚时會呼叫到的方法，也是實際移動的方法。
    /// 會實際移動物件。
    /// </summary>
    private void moveItemsToTail()
    {
        foreach (GameObject child in this.overUpperBoundItemList)
        {
            DataCenter.RankingData serverData = DataProvider.getRankingData(tailIndex);
            if (serverData != null)
            {
                if (serverData.Rank > 0)
                {
                    UIIconRank icon = child.GetComponent<UIIconRank>();
                    // The row leaving the top holds the lowest index on screen, so that index
                    // becomes the next one to load above.
                    this.headIndex = icon.index;
                    child.GetComponent<RectTransform>().SetAsLastSibling();
                    // Removing a row from the top lifts the layout by one step, so content moves
                    // down by the same amount.
                    content.localPosition -= (Vector3)getVector(getSize(child.GetComponent<RectTransform>()));
                    setItem(tailIndex, child.gameObject, serverData);
                    tailIndex++;
                }
            }
        }
        overUpperBoundItemList.Clear();
    }

    /// <summary>
    /// 如果物件超過Scrollview上界，就會返回true。
    /// </summary>
    private bool isOverUpperBound(RectTransform child)
    {
        return getPos(child) > uppperBound;
    }

    /// <summary>
    /// 如果物件超過Scrollview下界，就會返回true。
    /// </summary>
    private bool isBelowLowerBound(RectTransform child)
    {
        return getPos(child) < lowerBound;
    }

    private bool isPlaceReachTheLowestPlace()
    {
        return headIndex <= tailLimit;
    }

    /// <summary>
    /// 透過要求DataProvider來下載資料，以進行目前位置的物件轉化。
    /// </summary>
    private RectTransform newItemAtTail()
    {
        RectTransform t = null;
        if (tailIndex <= headLimit)
        {
            DataCenter.RankingData serverData = DataProvider.getRankingData(tailIndex);
            if (serverData != null)
            {
                if (serverData.Rank > 0)
                {
                    // The prefab is read from DataProvider again for each new row.
                    prefabItem = DataProvider.getPrefabForItem();
                    t = InstantiateNextItem();
                    t.SetAsLastSibling();
                    t.gameObject.SetActive(true);
                    setItem(tailIndex, t.gameObject, serverData);
                    tailIndex++;
                }
            }
        }
        return t;
    }

    RectTransform InstantiateNextItem()
    {
        var nextItem = Instantiate(prefabItem).GetComponent<RectTransform>();
        // Passing false keeps the prefab's local layout values instead of its world position.
        nextItem.transform.SetParent(content.transform, false);
        return nextItem;
    }

    #region EventDetectors
    public override void OnBeginDrag(PointerEventData eventData)
    {
        // Only records the start position; the base handler is not called here.
        this.currentDragOffset = eventData.position;
    }

    public override void OnDrag(PointerEventData eventData)
    {
        this.lastDragOffset = this.currentDragOffset;
        this.currentDragOffset = eventData.position;
        if (this.isScrollUp() || this.isScrollDown())
        {
            // Content follows only the pointer's vertical movement, and the base handler is not
            // called. Moving from 200 to 215 shifts content by 15 and counts as scrolling up.
            content.localPosition += new Vector3(0, this.currentDragOffset.y - this.lastDragOffset.y, 0f);
        }
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        // Zeroing the offsets leaves later direction checks depending only on the button flags.
        this.currentDragOffset = Vector2.zero;
        this.lastDragOffset = Vector2.zero;
        base.OnEndDrag(eventData);
    }

    public bool isScrollUp()
    {
        // The direction comes from the latest pointer delta; a zero delta with no button flag
        // means neither direction, so no rows move.
        float offset = this.currentDragOffset.y - this.lastDragOffset.y;
        return offset > 0f || pressScrollUpBTN;
    }

    public bool isScrollDown()
    {
        float offset = this.currentDragOffset.y - this.lastDragOffset.y;
        return offset < 0f || pressScrollDownBTN;
    }

    #endregion

}
