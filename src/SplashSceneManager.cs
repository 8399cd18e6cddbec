/*
 * Shows the splash objects one at a time, each for its own number of seconds, then loads
 * nextSceneName. Start moves to the first entry not flagged in splashDisabledList and activates
 * only that one. Update counts its time down in place in splashTimeList and then moves on. Any key
 * press sets index to -1, which ends the sequence on that same frame. The three arrays are read by
 * the same index, so the time and disabled lists must be at least as long as splashList.
 */
using UnityEngine;

public class SplashSceneManager : MonoBehaviour
{
    [SerializeField]
    public GameObject[] splashList;
    public float[] splashTimeList;
    public bool[] splashDisabledList;

    [Tooltip("最後一個Splash是否要關閉")]
    public bool isInactiveLastSplash = false;

    public string nextSceneName;
    /// <summary>
    /// -1 means no splash is current; Next adds one before testing, so the first call lands on
    /// entry 0 or the first enabled entry after it.
    /// </summary>
    int index = -1;


    void Start()
    {
        Next();
        for(int i = 0; i < splashList.Length; i++)
            splashList[i].SetActive(i == index);    // active the first one & disable the rest
    }

    void Update()
    {
        if (Input.anyKeyDown)
            Skip();

        if (index < 0)
        {
            // Disabling first stops later frames from calling LoadLevel again while the scene
            // change is pending.
            enabled = false;
            Application.LoadLevel(nextSceneName);
        }
        else
        {
            // update the timer
            splashTimeList[index] = Mathf.Max(splashTimeList[index] - Time.deltaTime, 0f);

            // next splash
            if (splashTimeList[index] <= 0f)
            {
                // Kept because Next overwrites index, and the finished splash still has to be
                // hidden.
                int lastIndex = index;
                Next();

                if (index > -1)
                {
                    splashList[lastIndex].SetActive(false);
                    splashList[index].SetActive(true);
                }
                else if (isInactiveLastSplash)
                    splashList[lastIndex].SetActive(false);
            }
        }
    }

    void Next()
    {
        // With disabled flags [false, true, false] and index 0, this passes 1 and stops at 2; if
        // every later entry is disabled, index reaches Length and becomes -1.
        do{
            index += 1;
        } while (index < splashList.Length && splashDisabledList[index]);

        if (index >= splashList.Length)
            index = -1;
    }

    void Skip()
    {
        index = -1;
    }


}
