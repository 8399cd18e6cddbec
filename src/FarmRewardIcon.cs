/*
 * Holds the reward Image; assigning a new one destroys the previously held Image component before
 * storing the replacement.
 */
using UnityEngine;
using UnityEngine.UI;

public class FarmRewardIcon : MonoBehaviour
{
    [SerializeField]
    Image _rewardImage;

    public Image rewardImage
    {
        get { return _rewardImage; }
        set
        {
            if (_rewardImage != null)
            {
                Destroy(_rewardImage);
            }
            _rewardImage = value;
        }
    }
}
