/*
 * A ScriptableObject that maps integer ids to sprites. Awake and Initial both copy the serialized
 * list into a dictionary, and each keeps the first sprite for any repeated id. Initial does
 * nothing once the dictionary has entries. The indexer returns null for an id with no entry, and
 * also for every id while the dictionary is still empty.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// 屬性圖標表
[System.Serializable]
public class IconMapping : ScriptableObject {
    [SerializeField]
    private List<Data> iconList = new List<Data>();

    private Dictionary<int, Sprite> _iconMap = new Dictionary<int, Sprite>();

    private void Awake() {
        _iconMap.Clear();
        foreach (var item in iconList) {
            // 若字典中已有指定 ID 則忽略
            if (_iconMap.ContainsKey(item.id))
                continue;

            _iconMap.Add(item.id, item.img);
        }
    }

    /// <summary>
    /// 初始化 Awake() 會執行因此此方法無意義
    /// </summary>
    public void Initial() {
        // 已初始化則跳出
        if(_iconMap.Count > 0)
            return;

        // This point is reached only with an empty dictionary. If iconList is also empty, every
        // call gets here and builds nothing.
        _iconMap.Clear();
        foreach (var item in iconList) {
            if (_iconMap.ContainsKey(item.id))
                continue;

            _iconMap.Add(item.id, item.img);
        }
    }

    /// <summary>
    /// 依指定ID取得圖片
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public Sprite this[int id] {
        get {
            // ContainsKey followed by the indexer means two lookups; a missing id never throws.
            if (!_iconMap.ContainsKey(id))
                return null;

            return _iconMap[id];
        }
    }

    [System.Serializable]
    public class Data {
        public int id;
        public Sprite img;
    }
}
