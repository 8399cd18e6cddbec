/*
 * Shows harvest rewards in a fixed set of slot objects and drives the panel's in/out animation.
 * AddReward fills the first inactive slot with a new item prefab whose image gets an icon chosen
 * by the id's first letter. ResetReward empties and hides every slot so the next result starts
 * clean.
 */
using System.Collections.Generic;
using UnityEngine;

public class FarmResultPanel : MonoBehaviour {

    [SerializeField]
    GameObject _avatarPrefabA, _avatarPrefabB, _talkPrefab ,_itemPrefab ,_rewardGrid;


    [SerializeField]
    Animator _animator;

    [SerializeField]
    List<GameObject> itemSlotList = new List<GameObject>();

    public void AddReward(string id , int num)
    {
        // Each call fills at most one slot: the break at the end stops after the first inactive
        // slot that gets an icon, and nothing happens when every slot is active.
        foreach (var item in itemSlotList)
        {
            if (item.activeSelf == false)
            {
                string target = "";
                // The prefix picks the folder, e.g. "I001" loads "UI/Item/Icon_I001". An unknown
                // prefix or a missing sprite continues to the next inactive slot, so the same id
                // is retried and logged once per such slot.
                switch (id[0])
                {
                    case 'O':
                        target = "UI/Orb/Icon_" + id;
                        break;
                    case 'P':
                        target = "UI/Orb/Icon_" + id;
                        break;
                    case 'I':
                        target = "UI/Item/Icon_" + id;
                        break;
                    // Gold and emerald, which a harvest gives, have the icons the missions show.
                    case 'G':
                        target = "UI/Other/Icon_Other_Coin";
                        break;
                    case 'E':
                        target = "UI/Other/Icon_Other_Emerald";
                        break;
                    default:
                        Debug.LogWarning("Reward type error , id : " + id);
                        continue;
                }
                Sprite newIcon = MonoSingleton<ResourceManager>.Instance.LoadAsset<Sprite>(target);
                if (newIcon == null)
                {
                    Debug.LogWarning("Can not load sprite , path = " + target+id);
                    continue;
                }
                // The icon gets a copy of the loaded sprite rather than the shared asset.
                newIcon = Instantiate(newIcon);

                var newItem = Instantiate(_itemPrefab);
                var newUI = newItem.GetComponent<FarmRewardIcon>();


                newUI.rewardImage.sprite = newIcon;
                item.SetActive(true);
                newItem.transform.SetParent(item.transform);
                newItem.transform.localPosition = Vector3.zero;
                newItem.transform.localScale = Vector3.one;
                break;
            }
        }
    }

    public void ResetReward()
    {
        foreach (var item in itemSlotList)
        {
            item.SetActive(false);
            // Destroy takes effect at the end of the frame, so childCount stays fixed while this
            // loop runs.
            for (int idx = 0; idx < item.transform.childCount; idx++)
            {
                Destroy(item.transform.GetChild(idx).gameObject);
            }
        }
    }

    public void EnablePanel(bool enable)
    {
        _animator.SetBool("InOut", enable);
        _animator.SetBool("Btn", enable);
    }

    void PlayShowIconSE()
    {
    }

    void StartOpenIcon()
    {

    }
}
