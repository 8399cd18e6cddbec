/*
 * Passes pointer down and up on to onPress and onClick. Once a second, while the plane is unlocked
 * and its timer is on, it writes the span from onGetTimespan into countDownText. When the span
 * reaches zero the timer plane is turned off. PlayEffect fires a trigger on the money effect
 * animator and plays a sound.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// hand the event about the plane
/// </summary>
[RequireComponent(typeof(Plane))]
public class FingerTouchPlane : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

    /// <summary>count down text</summary>
    public UnityEngine.UI.Text countDownText;
    [SerializeField] UnityEngine.UI.Text textCoin;
    [SerializeField] GameObject timerPlane;
    [SerializeField] Animator _getMoneyEffect;
    private bool _enableTimerCache;
    public UnityEvent onClick = new UnityEvent();
    public UnityEvent onPress = new UnityEvent();

    public event Func<TimeSpan> onGetTimespan;
    public bool _locked = true;
    public Text TextCoin {
        get {
            return textCoin;
        }
    }
    
    /// <summary>
    /// Setting this also shows or hides the timer plane, so when InvokeUpdate turns it off the
    /// countdown disappears.
    /// </summary>
    public bool enableTimer {
        get {
            return _enableTimerCache;
        }
        set {
            _enableTimerCache = value;
            timerPlane.SetActive(_enableTimerCache);
        }
    }
    public bool locked {
        get {
            return _locked;
        }
        set {
            _locked = value;
        }
    }

    void OnEnable() {
        InvokeRepeating("InvokeUpdate", 0, 1);
    }
    void OnDisable() {
        CancelInvoke("InvokeUpdate");
    }
    void InvokeUpdate() {
        if (_locked || countDownText == null || onGetTimespan == null || !enableTimer) {
            return;
        }
        TimeSpan ts = onGetTimespan();
        // A span of zero or less ends the countdown instead of printing it.
        if (ts.TotalSeconds <= 0) {
            enableTimer = false;
            return;
        }
        // Each part is padded to two digits: 1 h 5 min 3 s shows as 01:05:03.
        countDownText.text = string.Format("{0}:{1}:{2}", ts.Hours.ToString("00"), ts.Minutes.ToString("00"), ts.Seconds.ToString("00"));
    }

    public void OnPointerDown(PointerEventData eventData) {
        onPress.Invoke();
    }

    public void OnPointerUp(PointerEventData eventData) {
        onClick.Invoke();
    }

    public void PlayEffect(string anim) {
        if (_getMoneyEffect == null) {
            return;
        }
        _getMoneyEffect.SetTrigger(anim);
        MonoSingleton<AudioManager>.Instance.PlayFlowSE(6);
    }
}
