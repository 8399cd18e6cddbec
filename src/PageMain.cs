/*
 * Drives the gold and diamond counters on the main page. Setting either property plays that
 * counter's animator trigger and starts a coroutine that steps the displayed number toward the new
 * value one frame at a time. Each counter keeps at most one running coroutine. A new value stops
 * the old coroutine, so counting restarts from whatever number is shown at that moment.
 */
using Packet;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PageMain : MonoBehaviour
{
    [SerializeField]
    private Animator _goldAnimator;
    [SerializeField]
    private Animator _diamondAnimator;

    [SerializeField]
    private Text _goldText;
    [SerializeField]
    private Text _diamondText;

    private Coroutine _goldCoroutine;
    private Coroutine _diamondCoroutine;

    public int gold
    {
        set
        {
            // Comparing against the shown text means an unchanged value neither replays the
            // animation nor restarts counting.
            if (_goldText.text == value.ToString())
                return;

            _goldAnimator.SetTrigger("Add_Coin");
            
            if (null != _goldCoroutine)
            {
                StopCoroutine(_goldCoroutine);
                _goldCoroutine = null;
            }

            _goldCoroutine = StartCoroutine(CheckCoinValue(value));

        }
    }

    private IEnumerator CheckCoinValue(int target)
    {
        if (target < 0)
            yield break;

        // The step size is fixed once, from the first frame's deltaTime, so the count takes about
        // one second at a steady frame rate. For example, text 100, target 160 and deltaTime 0.02
        // give a step of 1.2 for about 50 frames. The label must hold an integer for the parse to
        // succeed.
        float offset = Time.deltaTime * (target - int.Parse(_goldText.text));
        float current = int.Parse(_goldText.text);

        while (Math.Abs(target-current) > Math.Abs(offset))
        {
            current += offset;
            _goldText.text = ((int)current).ToString();
            yield return null;
        }

        // Ending on the exact target removes the remainder left by truncating the float steps.
        _goldText.text = target.ToString();
    }

    public int diamond
    {
        set
        {

            if (_diamondText.text == value.ToString())
                return;

            _diamondAnimator.SetTrigger("Add_Coin");

            if (null != _diamondCoroutine)
            {
                StopCoroutine(_diamondCoroutine);
                _diamondCoroutine = null;
            }

            _diamondCoroutine = StartCoroutine(CheckDiamondValue(value));
        }
    }

    private IEnumerator CheckDiamondValue(int target)
    {
        if (target < 0)
            yield break;

        float offset = Time.deltaTime * (target - int.Parse(_diamondText.text));
        float current = int.Parse(_diamondText.text);

        while (Math.Abs(target - current) > Math.Abs(offset))
        {
            current += offset;
            _diamondText.text = ((int)current).ToString();
            yield return null;
        }

        _diamondText.text = target.ToString();
    }
}
