/*
 * Calls every handler subscribed to eventFinish when Finish is invoked, and does nothing if there
 * are none.
 */
using System;
using UnityEngine;

public class AnimationEventListerner : BuffBase
{
    public event Action eventFinish;　 //　C#で使われるイベント処理。
    
    public void Finish()
    {
        if (eventFinish == null)
        {
            return;
        }
        eventFinish(); //　アニメーションが終わったときにコールバックしてくれるメソッド。
    }
}
