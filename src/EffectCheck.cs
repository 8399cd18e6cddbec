/*
 * Serializable runtime state for one effect: an index back to its effect data, delay and play
 * times, progress flags for activation, damage, hit and entry, and an EffKind.
 */
using UnityEngine;
using System;

[Serializable]
public class EffectCheck
{
    public int       index;                       //index標記，用來找回參照的特效資料
    public float     effDelay;                    //延遲後才會出現
    public float     play;                        //特效撥完時間      
    public bool      isPlay;                      //是否正在撥放特效
    public bool      isActive;                    //已啟動
    public bool      isAtkFlag;                   //是否產生傷害
    public bool      isHitFlag;                   //是否扣除血量
    public bool      isExitFlag;                  //是否已經播放過進入時間
    public EffKind   kind;                        //移動型,定點型
}
