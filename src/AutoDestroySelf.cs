/*
 * Destroys its own game object destoryTime seconds after Start, using a coroutine that waits once.
 */
using UnityEngine;
using System.Collections;

public class AutoDestroySelf : MonoBehaviour
{
    public float destoryTime;

    void Start()
    {
        StartCoroutine(DestroyDelay());
    }

    IEnumerator DestroyDelay()
    {
        yield return new WaitForSeconds(destoryTime);
        Destroy(gameObject);
    }

}
