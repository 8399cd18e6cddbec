/*
 * Exposes three parameterless public methods that animation events or other callers can target,
 * each invoking its own inspector-assigned UnityEvent so listeners are set up in the scene.
 */
using UnityEngine;
using UnityEngine.Events;

public class AnimationEventTransfer : MonoBehaviour {

    [SerializeField]
    private UnityEvent _finishEvent = new UnityEvent();

    [SerializeField]
    private UnityEvent _changeEggEvent = new UnityEvent();

    [SerializeField]
    private UnityEvent _hideSeedeEvent = new UnityEvent();

    public void Finish()
    {
        _finishEvent.Invoke();
    }

    public void ChangeEgg()
    {
        _changeEggEvent.Invoke();
    }
    public void HideSeed()
    {
        _hideSeedeEvent.Invoke();
    }

}
