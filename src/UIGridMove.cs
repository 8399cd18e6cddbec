/*
 * Scrolls whichever grid in gridList is active by one cell at a time, through its anchored
 * position. The grid and the step are cached, and they are looked up again only when the cached
 * grid is missing or inactive.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Supporting grid in grid layout move feature
/// </summary>
public class UIGridMove : MonoBehaviour
{
    [Header("Editor Ref.")]
    public List<GridLayoutGroup> gridList = new List<GridLayoutGroup>();

    [Header("Runtime Ref.")]
    public GridLayoutGroup currentTargetGrid;
    public RectTransform currentTargetGridRectTrans;

    [Header("Runtime Param.")]
    public Vector2 currentMoveVec2;

    private void RefreshTargetGrid()
    {
        if (gridList.Count == 0)
            return;

        // Takes the first active grid in list order; the step is one cell width plus the
        // horizontal spacing, e.g. 100 and 10 give 110.
        currentTargetGrid = gridList.Find(x => x.gameObject.activeInHierarchy == true);
        if (currentTargetGrid == null)
            return;

        currentTargetGridRectTrans = currentTargetGrid.GetComponent<RectTransform>();
        currentMoveVec2 = new Vector2(currentTargetGrid.cellSize.x + currentTargetGrid.spacing.x, 0);
    }

    public void MoveLeft()
    {
        if (currentTargetGrid && currentTargetGrid.gameObject.activeInHierarchy)
        {
            MoveTgtGridLeft();
        }
        else
        {
            RefreshTargetGrid();
            // Calls itself once more, which now takes the first branch; with no active grid
            // nothing moves.
            if (currentTargetGrid && currentTargetGrid.gameObject.activeInHierarchy)
                MoveLeft();
        }
    }

    private void MoveTgtGridLeft()
    {
        // MoveLeft raises the x position by one step and MoveRight lowers it by the same amount.
        currentTargetGridRectTrans.anchoredPosition += currentMoveVec2;
    }

    public void MoveRight()
    {
        if (currentTargetGrid && currentTargetGrid.gameObject.activeInHierarchy)
        {
            MoveTgtGridRight();
        }
        else
        {
            RefreshTargetGrid();
            if (currentTargetGrid && currentTargetGrid.gameObject.activeInHierarchy)
                MoveRight();
        }
    }

    private void MoveTgtGridRight()
    {
        currentTargetGridRectTrans.anchoredPosition -= currentMoveVec2;
    }
}
