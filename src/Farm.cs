/*
 * Manages a serialized list of FarmTree components and a scrollable view. The harvest queries keep
 * only trees whose state is GrowingFinish and return either pet and seed ID pairs or the trees
 * themselves. The bulk methods reset, pause or start the goose-eat animation across the trees.
 * Scroll maps a 0–1 position onto a transform's local position, scaled by a reference box's size.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;

public class Farm : MonoBehaviour
{
	[Serializable]
	public class ScrollSetting
	{
		public bool isInverse;
		public Transform transform;
		public BoxCollider refBox;

		public float lengthInVertical	= 100;		//螢幕垂直捲動長度
		public float lengthInHorizion	= 100;		//螢幕水平捲動長度
	}

    [SerializeField] private Camera _camera;
	[SerializeField] private ScrollSetting	_scrollSetting	= new ScrollSetting();
	[SerializeField] private List<FarmTree> _farmTreeList	= new List<FarmTree>();

	// Event
	private void OnEnable ()
	{
	}

	// Method
	///////////////收成/////////////
	/// <summary>
	/// 要收成的資料
	/// </summary>
	public List<System.Collections.Generic.KeyValuePair<string, string>> harvestDataList
	{
		get{
			// A new list is built on each read, so callers may change it; it is empty when no tree
			// has finished growing.
			List<System.Collections.Generic.KeyValuePair<string, string>> list = new List<System.Collections.Generic.KeyValuePair<string, string>>();
			foreach (var tree in _farmTreeList)
			{
				if(tree.state != FarmTree.State.GrowingFinish) continue;
				list.Add(new System.Collections.Generic.KeyValuePair<string, string>(tree.petID, tree.seedID));
			}
			return list;
		}
	}

    /// <summary>
    /// 要收成的Tree
    /// </summary>
    public List<FarmTree> harvestTreeList
    {
        get
        {
            List<FarmTree> list = new List<FarmTree>();
            foreach (var tree in _farmTreeList)
            {
                if (tree.state != FarmTree.State.GrowingFinish) continue;
                list.Add(tree);
            }
            return list;
        }
    }

    /// <summary>
    /// 重新設定樹木
    /// </summary>
    public void ResetAllTree()
	{
		foreach (var tree in _farmTreeList) {
			// Each tree first gets the fall-down call, then has its pet and seed removed, in that
			// order.
			tree.HarvestFalldown(1f,0f, null);
			tree.RemovePet();
			tree.RemoveSeed();
		}
	}

	public void ResetAllSaveData(){
		foreach (var tree in _farmTreeList){
		}
	}

	public void SetTreeGrowingPause(bool pause)
	{
		foreach (var tree in _farmTreeList) {
			tree.pause = pause;
		}
	}

	public void PlayGooseEat(Action finishEvent)
	{
		foreach (var tree in _farmTreeList) {
			// finishEvent is handed to each harvestable tree, so with several such trees it is
			// passed on several times, and with none it is never passed on.
			if(!tree.CanHarvest)continue;
			tree.PlayGooseEat(finishEvent);
		}
	}

	/// <summary>
	/// 捲軸轉動
	/// </summary>
	/// <param name="pos">position[0~1, 0~1]</param>
	public void Scroll(Vector2 pos)
	{
		if(_scrollSetting.transform == null)return;

		// Input is clamped first, so (1.4, -0.2) becomes (1, 0).
		pos.x = Mathf.Clamp(pos.x, 0, 1);
		pos.y = Mathf.Clamp(pos.y, 0, 1);

		// With isInverse the offset runs the other way: x 0.5 on a box 20 wide gives local x -10.
		float x = _scrollSetting.isInverse ? -pos.x : pos.x;
		float y = _scrollSetting.isInverse ? -pos.y : pos.y;
		
		// Only x and y change; the current z is kept.
		_scrollSetting.transform.localPosition = new Vector3(
			x * _scrollSetting.refBox.bounds.size.x,
			y * _scrollSetting.refBox.bounds.size.y,
			_scrollSetting.transform.localPosition.z
		);
	}
}
