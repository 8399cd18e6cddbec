/*
 * Keeps a serialized list of face prefabs that Dice reads by index. count gives the list size, and
 * the indexer returns null for any index at or past the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class DicePrefabMapping : MonoBehaviour
{
    [SerializeField]
    private List<GameObject> _facePrefabList;

    public int count
    {
        get { return _facePrefabList.Count(); }
    }

    public GameObject this[int idx]
    {
        get
        {
            if (this._facePrefabList.Count <= idx) { return null; }
            return _facePrefabList[idx];
        }
    }
}
