/*
 * Event argument holding one integer for attack events.
 */
using System;


public class OnPlayerGetAtkArgs : EventArgs   // 敵味方に攻撃を与えるイベントハンドラー用引数
{
    public int AtkType; // 攻撃タイプの番号を指定する
}
