/*
 * Shows the result of drawing a character that is already owned: the character icon and rarity
 * frame, an optional transform item, and a progress bar of the character's buff level. Initial
 * loads the images, computes the bar from the cumulative count, and picks the upgrade or the
 * transform animation on animator layer 1. In the upgrade path, coroutines wait for the Icon_Check
 * state and animate the bar by one count. When the bar fills, it is updated for the next level and
 * that level's setting goes to the buff window. The optional callback runs once the layer is back
 * in Idle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIGetDupeCharWindow : MonoBehaviour
{
    [Header("Runtime Ref.")]
    public Packet.GashaponRes gachaResData;
    public CharacterParameter characterParameter;
    /// <summary>
    /// Runs once after the window has closed, then is cleared.
    /// </summary>
    public System.Action checkedAction;

    [Header("Runtime Param.")]
    public float startValue;
    /// <summary>
    /// startValue and maxValue are the bar's current count and its target; InitialExpInfo sets
    /// them, and they are read when animating or skipping.
    /// </summary>
    public float maxValue;
    public float currentSpeed;

    [Header("Editor Ref.")]
    public RectTransform rectTransform;
    public Animator windowAnimator;

    [Space(10.0f)]
    public Image characterBeforeImageComponent;
    public Image characterBeforeFrameImageComponent;

    public Image characterAfterImageComponent;
    public Image characterAfterFrameImageComponent;

    public Image transformItemImageComponent;

    public Slider characterExpSliderComponent;
    public Text characterExpTextComponent;

    public GameObject closeButtonObject;

    public UIBuffLVUPWindow uIBuffLVUPWindow;

    [Header("Editor Param.")]
    public Color[] frameColorRarityArray;

    /// <summary>
    /// Added to the bar count each frame while it animates; it must be positive for that animation
    /// to end.
    /// </summary>
    public float expSliderIncreaseFactor;

    public void Initial(Packet.GashaponRes _gachaResData, System.Action _checkedAction = null)
    {
        // Assign current gacha result data
        gachaResData = _gachaResData;
        checkedAction = _checkedAction;

        // Must run first, because it sets characterParameter, whose rarity InitialExpInfo and
        // ShowWindow use as an index.
        InitialCharacterImage();

        InitialItemImage();

        InitialExpInfo();

        ShowWindow();
    }

    // Initial reuslt character data
    private void InitialCharacterImage()
    {
        string assetPath = string.Empty;

        assetPath = "UI/Character/Icon/Monster/Icon_";

        try
        {
            // If loading fails or no Image is found, both sprites stay unchanged because the
            // exception is swallowed.
            var characterSprite = (MonoSingleton<ResourceManager>.Instance.LoadAsset(assetPath + IDConverter.GetStringID(gachaResData.gashapon_pet.pet_code)) as GameObject).GetComponent<Image>().sprite;

            characterBeforeImageComponent.sprite = characterSprite;
            characterAfterImageComponent.sprite = characterSprite;
        }
        catch (System.Exception)
        {
        }

        // Initial character rarity frame image color
        try
        {
            // A rarity outside frameColorRarityArray throws here and is swallowed, leaving the
            // frame colors as they were.
            characterParameter = MonoSingleton<DataCenter>.Instance.GetCharacterParam(gachaResData.gashapon_pet.pet_code);
            int rarity = characterParameter.m_Rarity;

            characterBeforeFrameImageComponent.color = frameColorRarityArray[rarity];
            characterAfterFrameImageComponent.color = frameColorRarityArray[rarity];
        }
        catch (System.Exception)
        {
        }
    }

    // Initial level bar after buying dupe character
    private void InitialExpInfo()
    {
        var buffLevelSetting = MonoSingleton<DataTable>.Instance.GetOZGameSetting().rarityBuffLevelSetting[characterParameter.m_Rarity];
        int buffLevel = buffLevelSetting.GetCurrentBuffLevelAlt(gachaResData.gashapon_pet.cumulative_number);
        int startValue = 0;
        int endValue = 0;
        // Below the last level the bar shows progress within the current level; at the last level
        // it is pinned to the final step, e.g. with four LevelStart entries it uses
        // GetTotalRequiredCount(2) and LevelStart[3].
        if (buffLevel < buffLevelSetting.LevelStart.Length - 1)
        {
            startValue = gachaResData.gashapon_pet.cumulative_number - buffLevelSetting.GetTotalRequiredCount(buffLevel);
            endValue = buffLevelSetting.LevelStart[buffLevel + 1];
        }
        else
        {
            startValue = gachaResData.gashapon_pet.cumulative_number - buffLevelSetting.GetTotalRequiredCount(buffLevelSetting.LevelStart.Length - 2);
            endValue = buffLevelSetting.LevelStart[buffLevelSetting.LevelStart.Length - 1];
        }

        characterExpTextComponent.text = startValue + " / " + endValue;
        characterExpSliderComponent.value = (float)startValue / (float)endValue;

        // The locals shadow the fields, so their values are copied over explicitly.
        this.startValue = startValue;
        this.maxValue = endValue;
    }

    // Initial reuslt item data
    private void InitialItemImage()
    {
        // There is no item to show when the article code is 0 or transform items are disabled.
        if (gachaResData.gashapon_transform.article_code == 0 || !MonoSingleton<DataTable>.Instance.GetOZGameSetting().isBuffTransformItemEnabled)
            return;

        string assetPath = string.Empty;

        try
        {
            transformItemImageComponent.sprite = (MonoSingleton<ResourceManager>.Instance.LoadAsset(assetPath + IDConverter.GetStringID(gachaResData.gashapon_transform.article_code)) as GameObject).GetComponent<Image>().sprite;
        }
        catch (System.Exception)
        {
        }
    }

    /// <summary>
    /// Upgrade plays when there is no transform item and the count is below the maximum; otherwise
    /// transform plays if transform items are enabled, and upgrade plays if they are not.
    /// </summary>
    private void ShowWindow()
    {
        closeButtonObject.SetActive(true);

        var buffLevelSetting = MonoSingleton<DataTable>.Instance.GetOZGameSetting().rarityBuffLevelSetting[characterParameter.m_Rarity];

        // The condition for showing character level up is :
        // 1. No transform item can be got but the current count of character is below the maximum buff count
        if (gachaResData.gashapon_transform.article_code == 0 && gachaResData.gashapon_pet.cumulative_number < buffLevelSetting.GetMaxCount())
            ShowCharacterUpgrade();
        else
        {
            if (MonoSingleton<DataTable>.Instance.GetOZGameSetting().isBuffTransformItemEnabled)
                ShowCharacterTransform();
            else
                ShowCharacterUpgrade();
        }
    }

    // Manually transform character when buff level can upgrade
    private void CharacterUpgrade()
    {
        var buffLevelSetting = MonoSingleton<DataTable>.Instance.GetOZGameSetting().rarityBuffLevelSetting[characterParameter.m_Rarity];

        int currentBuffLevel = 0;

        // Works with the count after this draw. Below the maximum, the bar restarts empty for the
        // next level. At or past the maximum, the bar stays full and shows the count beyond the
        // level before.
        int nextUpgradeCount = gachaResData.gashapon_pet.cumulative_number + 1;
        if (nextUpgradeCount < buffLevelSetting.GetMaxCount())
        {
            currentBuffLevel = buffLevelSetting.GetCurrentBuffLevelAlt(nextUpgradeCount);

            characterExpTextComponent.text = "0 / " + buffLevelSetting.LevelStart[currentBuffLevel + 1];
            characterExpSliderComponent.value = 0;
        }
        else
        {
            currentBuffLevel = buffLevelSetting.GetCurrentBuffLevelAlt(nextUpgradeCount);

            characterExpTextComponent.text = (nextUpgradeCount - buffLevelSetting.GetTotalRequiredCountAlt(currentBuffLevel - 1)) + " / " + buffLevelSetting.LevelStart[buffLevelSetting.LevelStart.Length - 1];
            characterExpSliderComponent.value = 1;
        }

        // Initial buff window description
        try
        {
            string characterStringID = IDConverter.GetStringID(gachaResData.gashapon_pet.pet_code);
            string characterObjectPath = "Character/" + characterStringID + ".asset";
            // Loads the character's asset and passes the setting for the reached buff level to the
            // buff window; any failure is swallowed and the buff window is left as it was.
            GameObject characterObject = MonoSingleton<ResourceManager>.Instance.LoadAsset(characterObjectPath) as GameObject;
            Character characterSetting = characterObject.GetComponent<Character>();

            if (currentBuffLevel == 0)
            {
                uIBuffLVUPWindow.Initial(characterSetting.advancedSetting[currentBuffLevel]);
            }
            else
            {
                uIBuffLVUPWindow.Initial(characterSetting.advancedSetting[currentBuffLevel]);
            }
        }
        catch (System.Exception)
        {
        }
    }

    public void CloseWindow()
    {
        uIBuffLVUPWindow.CloseWindow();

        // Skip animation
        if (windowAnimator.GetCurrentAnimatorStateInfo(1).IsName("Icon_Loop") ||
            windowAnimator.GetCurrentAnimatorStateInfo(1).IsName("Item_Loop"))
        {
            // In a loop state, the matching out trigger fires and the running bar coroutines are
            // stopped, so they cannot update the bar or upgrade after closing; a new wait then
            // finishes the close.
            if (windowAnimator.GetCurrentAnimatorStateInfo(1).IsName("Icon_Loop"))
                HideCharacterUpgrade();
            else
                HideCharacterTransform();

            StopAllCoroutines();
            StartCoroutine(WaitCloseWindowCoroutine());
        }
        else if (windowAnimator.GetCurrentAnimatorStateInfo(1).IsName("Icon_In") ||
                 windowAnimator.GetCurrentAnimatorStateInfo(1).IsName("Item_In"))
        {
            // During Icon_In the bar jumps to its end, e.g. startValue 2 and maxValue 5 give 0.6
            // and "3 / 5"; a maxValue of 0 is treated as 1.
            if (windowAnimator.GetCurrentAnimatorStateInfo(1).IsName("Icon_In"))
            {
                windowAnimator.SetTrigger("Icon_Out");

                float intervalStart = startValue + 1;
                float intervalEnd = (maxValue != 0 ? maxValue : 1);

                characterExpSliderComponent.value = intervalStart / intervalEnd;
                characterExpTextComponent.text = string.Format("{0} / {1}", (int)intervalStart, (int)intervalEnd);
            }

            if (windowAnimator.GetCurrentAnimatorStateInfo(1).IsName("Item_In"))
                windowAnimator.SetTrigger("Item_Out");
        }
    }

    private IEnumerator WaitCloseWindowCoroutine()
    {
        // Waits until layer 1 is back in "Idle", that is, until the out animation has played.
        while (!windowAnimator.GetCurrentAnimatorStateInfo(1).IsName("Idle"))
            yield return null;

        closeButtonObject.SetActive(false);

        if (checkedAction != null)
        {
            checkedAction();
            // Cleared so that a later close does not call it again.
            checkedAction = null;
        }
    }

    private void ShowCharacterUpgrade()
    {
        windowAnimator.SetTrigger("Icon_In");
        StartCoroutine(WaitCheckPointCoroutine());
    }

    private IEnumerator WaitCheckPointCoroutine()
    {
        // Polls each frame; the bar starts only once the animator reaches Icon_Check.
        while (!windowAnimator.GetCurrentAnimatorStateInfo(1).IsName("Icon_Check"))
            yield return null;

        StartCoroutine(CharacterExpIncreaseCoroutine());
    }

    private IEnumerator CharacterExpIncreaseCoroutine()
    {
        float intervalStart = startValue;
        // Animates exactly one count. With startValue 2, maxValue 5 and a factor of 0.25, the bar
        // takes four frames to reach 3 and shows "2 / 5" until the last frame; a factor of 0.3
        // stops at 3.2.
        float intervalEnd = intervalStart + 1;
        while (intervalStart < intervalEnd)
        {
            if(intervalStart < intervalEnd)
                intervalStart += expSliderIncreaseFactor;

            characterExpSliderComponent.value = intervalStart / maxValue;
            characterExpTextComponent.text = string.Format("{0} / {1}", (int)intervalStart, (int)maxValue);

            yield return null;
        }

        // Upgrades only when the count has filled the bar, e.g. startValue 4 with maxValue 5; when
        // transform items are disabled, it also requires the count to be below the maximum.
        if (intervalStart >= maxValue)
        {
            if(MonoSingleton<DataTable>.Instance.GetOZGameSetting().isBuffTransformItemEnabled)
            {
                CharacterUpgrade();
            }
            else
            {
                var buffLevelSetting = MonoSingleton<DataTable>.Instance.GetOZGameSetting().rarityBuffLevelSetting[characterParameter.m_Rarity];
                if(gachaResData.gashapon_pet.cumulative_number < buffLevelSetting.GetMaxCount())
                    CharacterUpgrade();
            }
        }
    }

    private void HideCharacterUpgrade()
    {
        windowAnimator.SetTrigger("Icon_Out");
    }

    private void ShowCharacterTransform()
    {
        windowAnimator.SetTrigger("Item_In");
    }

    private void HideCharacterTransform()
    {
        windowAnimator.SetTrigger("Item_Out");
    }
}
