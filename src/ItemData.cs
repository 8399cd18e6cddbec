using UnityEngine;
/// <summary>
/// For item data switch
/// </summary>
public class ItemData : MonoBehaviour {

    /// <summary> seed or pet </summary>
    public bool isSeed;

    /// <summary>
    /// "none" is the value for an item that has no id assigned.
    /// </summary>
    public string id = "none";
}
