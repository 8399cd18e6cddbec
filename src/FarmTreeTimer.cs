/*
 * Shows the time left until targetTime once a second and hides its own object once that time has
 * passed; setting targetTime checks at once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// For FarmTreeTimer
/// </summary>
public class FarmTreeTimer : MonoBehaviour {

    /// <summary> text </summary>
    [SerializeField] Text _timeText;

    private DateTime targetTimeCache = DateTime.MinValue;
    /// <summary>time for count down</summary>
    public DateTime targetTime {
        get {
            return targetTimeCache;
        }
        set {
            targetTimeCache = value;
            Refresh();
        }
    }
    void OnEnable() {
        InvokeRepeating("UpdateCoroutine", 0, 1);
    }
    void OnDisable() {
        CancelInvoke("UpdateCoroutine");
    }
    /// <summary>
    /// invoke again
    /// </summary>
    bool Refresh() {
        // SetActive(true) can already start a repeat through OnEnable, so the repeat is cancelled
        // before it is started again to keep a single schedule.
        if (DateTime.UtcNow < targetTimeCache) {
            gameObject.SetActive(true);
            CancelInvoke("UpdateCoroutine");
            InvokeRepeating("UpdateCoroutine", 0, 1);
        }
        else {
            CancelInvoke("UpdateCoroutine");
            gameObject.SetActive(false);
            return false;
        }
        return true;
    }

    /// <summary>
    /// update time between second
    /// </summary>
    void UpdateCoroutine() {
        if (!Refresh()) {
            return;
        }
        TimeSpan timer = targetTime - DateTime.UtcNow;
        // The parts are printed unpadded: 1 h 5 min 3 s shows as 1:5:3.
        _timeText.text = string.Format("{0}:{1}:{2}", timer.Hours, timer.Minutes, timer.Seconds);
    }
}
