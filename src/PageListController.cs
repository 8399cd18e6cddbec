/*
 * Slides its own object between its start position and one _dist higher, driven by the positions
 * passed to Scroll. Moving down near the bottom brings it back to ratio 0, and moving up elsewhere
 * sends it to ratio 1. Assign starts a time-based tween from the current ratio, and InvokeUpdate
 * moves the object each frame.
 */
using UnityEngine;
/// <summary>
/// scroll rect control for planting ispage
/// </summary>
public class PageListController : MonoBehaviour {

    /// <summary>
    /// Set in Start; Assign must not be called before then, because InvokeUpdate moves this
    /// transform.
    /// </summary>
    private new Transform transform;
    private float _growingRatio = 0;
    private float _growingRatioOffset = 0;
    private float _totalGrowSecond;
    private float _startRatio;
    private Coroutine _currentCoroutine;

    [SerializeField] private float _dist = 1;

    private Vector3 _defaultPos = Vector3.one;
    private System.DateTime _targetDateTime = System.DateTime.MaxValue;
    private bool isShowingUp = true;
    private Vector2 formerPos = Vector2.one;

    /// <summary>
    /// init
    /// </summary>
	void Start () {
        transform = base.transform;
        _defaultPos = transform.localPosition;
	}
	
    /// <summary>
    /// update and judge if show the image
    /// </summary>
    public void Scroll(Vector2 pos) {
        // Vector2.one marks that no position has been seen yet, so the first call only stores it.
        if (formerPos == Vector2.one) {
            formerPos = pos;
            return;
        }
        float deltaY = formerPos.y - pos.y;
        formerPos = pos;
        // Example: y goes from 0.15 to 0.05, so deltaY is 0.1 and y is below 0.1, and the object
        // slides back to ratio 0 in half a second. isShowingUp starts true, so nothing moves here
        // until the object has first gone up.
        if (pos.y < 0.1f) {
            if (deltaY > 0) {
                if (isShowingUp)
                    return;
                isShowingUp = true;
                Assign(0.5f, 0);
            }
        }
        else {
            if (deltaY < 0) {
                if (!isShowingUp)
                    return;
                isShowingUp = false;
                Assign(0.5f, 1);
            }
        }
    }

    /// <summary>
    /// set how the sprites will be shown
    /// </summary>
	public void Assign(float time, float ratio) {
        _totalGrowSecond = time;
        // Starting mid-tween at ratio 0.4 toward 1 gives an offset of 0.6 over the given time.
        _growingRatioOffset = ratio - _growingRatio;
        _startRatio = _growingRatio;
        _targetDateTime = System.DateTime.UtcNow.AddSeconds(time);
        if (_currentCoroutine != null) {
            StopCoroutine(_currentCoroutine);
        }
        _currentCoroutine = StartCoroutine(InvokeUpdate());
    }

    /// <summary>
    /// move the page to its position over time
    /// </summary>
    System.Collections.IEnumerator InvokeUpdate(System.Action finishEvent = null) {
        if (_defaultPos == Vector3.one) {
            _defaultPos = transform.localPosition;
        }
        while (_targetDateTime > System.DateTime.UtcNow) {
            _growingRatio = _startRatio + (1 - Mathf.Clamp(((float)(_targetDateTime - System.DateTime.UtcNow).TotalSeconds / _totalGrowSecond), 0, 1)) * _growingRatioOffset;
            transform.localPosition = new Vector3(_defaultPos.x, _defaultPos.y + _growingRatio * _dist, _defaultPos.z);
            yield return null;
        }
        _growingRatio = _startRatio + _growingRatioOffset;
        transform.localPosition = new Vector3(_defaultPos.x, _defaultPos.y + _growingRatio * _dist, _defaultPos.z);
        if (finishEvent != null) {
            finishEvent();
        }
        _currentCoroutine = null;
    }
}
