/*
 * A ScriptableObject that maps SkillID values to sprites. Awake and Initial both copy the
 * serialized list into a dictionary, and each keeps the first sprite for any repeated id. Initial
 * returns at once when the dictionary already has entries, so calling it after Awake costs
 * nothing. The indexer gives null for a skill with no icon, and for every skill while the
 * dictionary is empty.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
[System.Serializable]
public class SkillIconMapping : ScriptableObject {
    [SerializeField]
    private List<Data> skillIconList = new List<Data>();

    private Dictionary<SkillID, Sprite> _skillIconMap = new Dictionary<SkillID, Sprite>();

	private void Awake() {
        _skillIconMap.Clear();
        foreach (var item in skillIconList) {
            // 若字典中已有指定 ID 則忽略
            if(_skillIconMap.ContainsKey(item.id))
                continue;

            _skillIconMap.Add(item.id, item.img);
        }
    }

    /// <summary>
    /// 初始化怕Awake失效.
    /// </summary>
    public void Initial()
    {
    	// 已初始化則跳出
    	if (_skillIconMap.Count > 0) {
    		// The non-empty dictionary is treated as already built, even if the serialized list
    		// has changed since.
    		return;
    	}

	    // Reached only with an empty dictionary. If skillIconList is also empty, every call gets
	    // here and builds nothing.
	    _skillIconMap.Clear();
	    foreach (var item in skillIconList) {
	        // 若字典中已有指定 ID 則忽略
	        if(_skillIconMap.ContainsKey(item.id))
	            continue;
	
	        _skillIconMap.Add(item.id, item.img);
	    }
    }
    /// <summary>
    /// 依指定ID取得圖片
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public Sprite this[SkillID id] {
        get {
            // A missing id returns null rather than throwing, so callers must handle a missing
            // icon.
            if (!_skillIconMap.ContainsKey(id))
                return null;

            return _skillIconMap[id];
        }
    }

    [System.Serializable]
    public class Data {
        public SkillID id;
        public Sprite img;
    }
}
