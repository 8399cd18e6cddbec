/*
 * Event argument carrying a single integer that identifies the click.
 */
using System;


public class OnPlayerClickArgs : EventArgs
{
    public int ClickID;　　//　入力命令kind番号  
}
