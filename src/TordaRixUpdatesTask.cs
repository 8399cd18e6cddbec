/*
 * Base for the chained update steps: each task holds its successor, Start runs Work, and Work must
 * end by calling NextTask or Stop. At the end of the chain, NextTask calls Finish to notify
 * listeners. Chains are built back to front, because each constructor takes the next task.
 */
using UnityEngine;


/// <summary>
/// 軟更新基礎類別
/// <para>訂定方式：</para>
/// 1.繼承TordaRixUpdatesTask類別
/// 2.實做Work方法
///		此方法為運作主體內容
///		退出時必須呼叫Finish或是NextTask方法
/// </summary>
public abstract class TordaRixUpdatesTask
{
	public FinishHendle OnUpdateFinish;		// 更新完成時的事件
	protected TordaRixUpdatesTask m_NextTask;	// 繼續進行的後續任務

	public TordaRixUpdatesTask(TordaRixUpdatesTask iNextTask)
	{
		this.m_NextTask = iNextTask;
		// Copies the successor's handlers as they are at construction; handlers added to the
		// successor later are not picked up.
		if (this.m_NextTask != null)
			this.OnUpdateFinish += this.m_NextTask.OnUpdateFinish; 
	}

	protected abstract void Work();

	/// <summary>
	/// 開啟下個任務
	/// </summary>
	protected void NextTask()
	{
		if (this.m_NextTask != null)
			this.m_NextTask.Start();
		else
			this.Finish();
	}

	/// <summary>
	/// 結束時進行的寫法
	/// </summary>
	protected virtual void Finish()
	{
		if (this.OnUpdateFinish != null)
			this.OnUpdateFinish(null);
	}

	/// <summary>
	/// 中斷
	/// </summary>
	public void Stop()
	{
		this.Finish();
	}

	/// <summary>
	/// 只提供簡易連線狀態
	/// </summary>
	/// <param name="iStartTask">開始物件</param>
	/// <param name="iType">尋找是哪個Type物件</param>
	protected TordaRixUpdatesTask FindChind(TordaRixUpdatesTask iStartTask, System.Type iType)
	{
		if (iStartTask == null)
			return null;

		if (iStartTask.m_NextTask != null)
		{
            // Matches exact types only, and never tests the start task itself.
            if (iStartTask.m_NextTask.GetType() != iType)
                return this.FindChind(iStartTask.m_NextTask, iType);
            else
                return iStartTask.m_NextTask;
		}

		return null;
	}

	public delegate void FinishHendle(params object[] iParmas);



	/// <summary>
	/// 開始
	/// </summary>
	public void Start()
	{
		this.Work();
	}
}
