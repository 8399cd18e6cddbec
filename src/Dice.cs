/*
 * Builds a six-faced die from face prefabs and turns it to show a chosen face. Setup picks a
 * prefab for each face from the number list, or a skill mesh for one face. It instantiates that
 * prefab under this object and keys it by face index, so a later Setup replaces it and OnDestroy
 * removes it. ShowFace sets the die's rotation from the same table that Setup inverts to orient
 * each face mesh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class Dice : MonoBehaviour
{
    private Transform transform;

    [SerializeField]
    private DicePrefabMapping _setting;
    private Dictionary<int, GameObject> _faceMeshCacheMap = new Dictionary<int, GameObject>();

    // rotationの対応表
    //  [Top, Bottom, Front, Back, Right, Left]
    readonly Quaternion[] DICE_ROTATION =
        new[] {
            Quaternion.Euler(90, 0, 0),
            Quaternion.Euler(0, 0, 180),
            Quaternion.Euler(0, 0, 270),
            Quaternion.Euler(0, 0, 90),
            Quaternion.Euler(270, 0, 0),
            Quaternion.Euler(0, 270, 0),
        };

    private DicePrefabMapping _diceSetting
    {
        get { return (this._setting == null) ? null : this._setting; }
    }

    private void Awake()
    {
        // Fills the field that hides the inherited transform property, and ShowFace writes the die
        // rotation through this field.
        this.transform = base.transform;
    }

    private void Update()
    {
    }

    private void OnDestroy()
    {
        foreach (var faceMesh in _faceMeshCacheMap.Values)
        {
            Destroy(faceMesh);
        }
        _faceMeshCacheMap.Clear();
    }

    public void Setup(List<int> numList, int skillFaceID = 0)
    {
        if (numList == null)
        {
            Debug.LogWarning("There is no dice numList !");   // 入力がなければデフォ値を入れてあげる
            var defoList = new List<int>();
            defoList.Add(2);
            defoList.Add(2);
            defoList.Add(3);
            defoList.Add(4);
            defoList.Add(5);
            defoList.Add(6);
            numList = defoList;
        }

        if (_diceSetting == null)
        {
            Debug.LogWarning("There is no dice setting !");
            return;
        }

        for (int faceID = 0; faceID < 6; faceID++)
        {
            // A list shorter than six leaves the remaining faces untouched, including any mesh
            // left from an earlier Setup.
            if (numList == null || faceID >= numList.Count)
            {
                continue;
            }

            // サイコロを作る
            var faceNum = 0;
            // Index 6 is the skill mesh and is used only when the mapping has a seventh entry.
            // With the default skillFaceID of 0, the Top face gets it.
            if (faceID == skillFaceID && _diceSetting[6] != null)
            {
                faceNum = 6;   // スキルVer目メッシュ
            }
            else
            {
                // Die numbers start at 1, so a face showing 3 takes prefab index 2.
                faceNum = numList.ElementAt(faceID) - 1;
            }
            faceNum = Mathf.Clamp(faceNum, 0, this._diceSetting.count - 1);

            if (this._diceSetting[faceNum] == null)
            {
                continue;
            }

            if (_faceMeshCacheMap.ContainsKey(faceID))
            {
                Destroy(this._faceMeshCacheMap[faceID]);
                _faceMeshCacheMap.Remove(faceID);
            }

            var faceMesh = (GameObject)Instantiate(this._diceSetting[faceNum]);

            _faceMeshCacheMap.Add(faceID, faceMesh);

            faceMesh.transform.SetParent(gameObject.transform);
            faceMesh.transform.localPosition = Vector3.zero;
            // Cancels this face's table rotation, so after ShowFace applies DICE_ROTATION[faceID]
            // the mesh sits at Euler(-90, 0, 0) relative to the die's parent.
            faceMesh.transform.localRotation = Quaternion.Inverse(DICE_ROTATION[faceID]) * Quaternion.Euler(new Vector3(-90, 0, 0));
        }
    }

    public void ShowFace(int faceID)
    {
        // Out-of-range IDs snap to the ends of the table: 9 becomes 5 and -1 becomes 0.
        faceID = Mathf.Clamp(faceID, 0, DICE_ROTATION.Length - 1);
        this.transform.localRotation = DICE_ROTATION[faceID];
    }

}
