/*
 * Snaps a horizontal grid so the child item nearest its scroll offset is centred after a drag, and
 * steps one item forward or back on request. Awake collects the active children of _grid.
 * OnEndDrag schedules LateInvoke one second later; LateInvoke picks the nearest item and starts
 * InvokeUpdate, which repeats every 0.01 s and eases the grid toward that item. OnBeginDrag
 * cancels both scheduled calls so the easing does not fight the user's drag. After each snap, a
 * positive _switchTimeSpan arms a countdown in FixedUpdate that calls OnNextItem. This
 * auto-advance stops once the last item sets _switchTimeSpan to -1.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class GridItemOnCenter : MonoBehaviour, IEventSystemHandler, IBeginDragHandler, IEndDragHandler
{
    [SerializeField] private Scrollbar _scrollbar;
    [SerializeField] private ScrollRect _scrollRect;
    public int currentIdx;
    private float _targetPos;

    [SerializeField] private float _switchTimeSpan;

    [SerializeField] private float _switchTimeSpanCounter;

    private RectTransform _rectTransform;
    [SerializeField] private GameObject _grid;
    private float _distance;

    /// <summary>
    /// Target item x for the current snap; InvokeUpdate captures it on its first tick, while reced
    /// is false.
    /// </summary>
    private float posX;
    private bool reced;

    /// <summary>
    /// Lazily cached RectTransform of _grid; this transform is the one that moves, not this
    /// component's own.
    /// </summary>
    private RectTransform rectTransform
    {
        get
        {
            if (_rectTransform == null)
                _rectTransform = _grid.transform as RectTransform;
            return _rectTransform;
        }
    }


    private List<RectTransform> _gridItems = new List<RectTransform>();

    bool _inUpdate;


    void Awake()
    {
        // 取得reward物件
        if (_grid != null)
        {
            // Only children active at Awake are collected, so items shown later never become snap
            // targets.
            for (int i = 0; i < _grid.transform.childCount; i++)
            {
                if (!_grid.transform.GetChild(i).gameObject.activeSelf)
                    continue;

                _gridItems.Add( _grid.transform.GetChild(i).transform as RectTransform );
            }
        }
    }
    

    #region Event
    public void OnBeginDrag(PointerEventData eventData)
    {
        CancelInvoke("LateInvoke");
        CancelInvoke("InvokeUpdate");
    }

    void LateInvoke()
    {
        // Sorts items left to right by world x so that currentIdx follows visual order, which the
        // one-step moves in OnFormerItem and OnNextItem depend on.
        _gridItems.Sort((RectTransform a, RectTransform b) => { return (a.position.x <= b.position.x) ? -1 : 1; });
        float t = float.MaxValue;
        float _d = 0;
        for (int i = 0; i < _gridItems.Count; i++)
        {
            // Compares each item's x with the absolute grid offset. With the grid at -300 and
            // items at 0, 250 and 500, the distances are 300, 50 and 200, so index 1 is chosen; on
            // a tie the strict < keeps the earlier index.
            _d = Mathf.Abs(_gridItems[i].anchoredPosition.x - Mathf.Abs(rectTransform.anchoredPosition.x));
            if (_d < t)
            {
                currentIdx = i;
                t = _d;
            }
        }

        // Clears the ScrollRect's inertia so it does not keep moving the content while
        // InvokeUpdate eases it.
        _scrollRect.StopMovement();
        CancelInvoke("InvokeUpdate");
        reced = false;
        InvokeRepeating("InvokeUpdate", 0, 0.01f);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        CancelInvoke("LateInvoke");
        CancelInvoke("InvokeUpdate");
        // The one-second delay lets the drag's inertia slow down before the nearest item is
        // chosen.
        Invoke("LateInvoke", 1f);
    }
    #endregion

    void OnDestroy()
    {
        _gridItems.Clear();
    }

    void InvokeUpdate()
    {
        if (!reced)
        {
            reced = true;
            posX = _gridItems[currentIdx].anchoredPosition.x;
        }
        // Proportional ease: each tick moves the grid by fixedDeltaTime times the gap. With the
        // grid at -300 and posX 250, _d is 50, and a 0.02 step moves the grid to -299; later steps
        // shrink as the gap closes.
        float _d = -(posX - Mathf.Abs(rectTransform.anchoredPosition.x));
        // Within one unit, the grid is placed exactly at -posX, because centring an item at +x
        // needs the grid shifted by -x. The repeat then stops.
        if (Mathf.Abs(_d) < 1f)
        {
            rectTransform.anchoredPosition = new Vector2(-posX, rectTransform.anchoredPosition.y);
            CancelInvoke("InvokeUpdate");

            if (_switchTimeSpan > 0f)
                _switchTimeSpanCounter = _switchTimeSpan;

            reced = false;
            return;
        }

        rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x + Time.fixedDeltaTime * (_d), rectTransform.anchoredPosition.y);
    }

    public void OnFormerItem()
    {
        // Clearing reced makes the next InvokeUpdate tick read the new item's position.
        reced = false;
        currentIdx = Mathf.Clamp(currentIdx - 1, 0, _gridItems.Count - 1);

        CancelInvoke("LateInvoke");
        CancelInvoke("InvokeUpdate");
        InvokeRepeating("InvokeUpdate", 0, 0.01f);
    }
    public void OnNextItem()
    {
        reced = false;
        currentIdx = Mathf.Clamp(currentIdx + 1, 0, _gridItems.Count - 1);

        // Reaching the last item turns auto-advance off for good, because InvokeUpdate re-arms the
        // countdown only while _switchTimeSpan is positive.
        if (currentIdx == _gridItems.Count - 1)
        {
            _switchTimeSpan = -1;
        }

        CancelInvoke("LateInvoke");
        CancelInvoke("InvokeUpdate");
        InvokeRepeating("InvokeUpdate", 0, 0.01f);
    }

    void FixedUpdate()
    {
        // Counts down once armed and calls OnNextItem when the counter drops below zero; the snap
        // that follows re-arms it.
        if (_switchTimeSpanCounter > 0f)
        {
            _switchTimeSpanCounter -= Time.deltaTime;
            if (_switchTimeSpanCounter < 0f)
                OnNextItem();
        }
    }
}
