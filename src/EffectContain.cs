/*
 * Serializable settings for one effect: its GameObject, scale, position, delay, play time,
 * EffTarget and activation timing.
 */
using UnityEngine;
using System;

[Serializable]
public class EffectContain
{
    public GameObject   effectObj;          //特效
    public Vector3      scale;              //大小    
    public Vector3      position;           //實際座標
    public float        delayTime;          //延遲後才會出現
    public float        playTime;           //特效撥完時間
    public EffTarget    target;             //目標
    public EffActiveTiming activeTiming;    //啟動時間
}
