/*
 * Drives one icon in a chain of bonus reveals. Each frame it polls the window animator. The first
 * time layer 0 is in state CheckPoint after OpenIcon, it shows the new-character window, opens the
 * next icon, or marks the multiple-bonus window finished. It then swaps its sprite for the bonus's
 * icon asset. Chained icons open one after another through m_NextBonusIcon, and the last one sets
 * m_isShowBonusFinish.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGetBonusIcon : MonoBehaviour
{
    [Header("Editor Ref")]
    public Image m_BonusImageComponent;
    public Sprite m_DefaultSprite;
    public Animator m_WindowAnimatorComponent;
    public UIGetBonusIcon m_NextBonusIcon;
    public UIGetCharacterWindow m_UIGetCharacterWindow;
    public UIGetMultipleBonusWindow m_UIGetMultipleBonusWindow;
    public Image m_FrameImageComponent;
    [Header("Runtime Param")]
    public string m_BonusID;
    public bool m_HasOpened;
    public int m_CharacterRarity;

    // Use this for initialization
    void Awake()
    {
        // Keeps the sprite assigned in the editor before ChangeImage replaces it.
        m_DefaultSprite = m_BonusImageComponent.sprite;
    }

    // Update is called once per frame
    void Update()
    {
        CheckCheckPoint();
    }

    void OnEnable()
    {
        // Rarity values 0 to 4 pick a frame tint, and any other value leaves the current color as
        // it is. The value is read on enable, so m_CharacterRarity must be set before the object
        // is activated.
        switch (m_CharacterRarity)
        {
            case 0:
                m_FrameImageComponent.color = new Color32(131, 131, 131, 255);
                break;
            case 1:
                m_FrameImageComponent.color = new Color32(201, 143, 184, 255);
                break;
            case 2:
                m_FrameImageComponent.color = new Color32(255, 161, 113, 255);
                break;
            case 3:
                m_FrameImageComponent.color = new Color32(186, 235, 255, 255);
                break;
            case 4:
                m_FrameImageComponent.color = new Color32(255, 255, 0, 255);
                break;
            default:
                break;
        }
    }

    void CheckCheckPoint()
    {
        if (m_WindowAnimatorComponent.GetCurrentAnimatorStateInfo(0).IsName("CheckPoint") && !m_HasOpened)
        {
            // Set before branching so the rest runs only once per opening, even while the animator
            // stays in CheckPoint over many frames; OpenIcon clears it.
            m_HasOpened = true;

            if (m_BonusID.Contains("M") && m_UIGetMultipleBonusWindow.m_LastNewCharacterIDList.Contains(m_BonusID))
            {
                // Removing the ID makes the character window show only once for this character.
                // AfterCheckAction is passed to the window as its callback and carries the chain
                // on from there.
                m_UIGetMultipleBonusWindow.m_LastNewCharacterIDList.Remove(m_BonusID);
                m_UIGetCharacterWindow.ShowWithCharacter(m_BonusID, m_CharacterRarity, AfterCheckAction);
            }
            else if (m_NextBonusIcon != null && m_NextBonusIcon.gameObject.activeSelf)
            {
                OpenNextIcon();
            }
            else
            {
                m_UIGetMultipleBonusWindow.m_isShowBonusFinish = true;
            }

            ChangeImage();
        }
    }

    private void ChangeImage()
    {
        if (m_BonusID.Contains("D"))
        {
            var tmpObj = MonoSingleton<ResourceManager>.Instance.LoadAsset("UI/Dice/Icon_" + m_BonusID);
            InitImageFinAction(tmpObj);
        }
        if (m_BonusID.Contains("I"))
        {
            var tmpObj = MonoSingleton<ResourceManager>.Instance.LoadAsset("UI/Item/Icon_" + m_BonusID);
            InitImageFinAction(tmpObj);
        }
        if (m_BonusID.Contains("M"))
        {
            var tmpObj = MonoSingleton<ResourceManager>.Instance.LoadAsset("UI/Character/Icon/Monster/Icon_" + m_BonusID);
            InitImageFinAction(tmpObj);
        }
    }

    void InitImageFinAction(Object _Obj)
    {
        // The loaded asset must be a GameObject with an Image component; only that Image's sprite
        // is copied.
        m_BonusImageComponent.sprite = ((GameObject)_Obj).GetComponent<Image>().sprite;
    }

    void AfterCheckAction()
    {
        if (m_NextBonusIcon != null && m_NextBonusIcon.gameObject.activeSelf)
        {
            OpenNextIcon();
        }
        else
        {
            m_UIGetMultipleBonusWindow.m_isShowBonusFinish = true;
        }
    }

    public void OpenIcon()
    {
        m_HasOpened = false;
        // Clearing m_HasOpened before the trigger lets CheckCheckPoint fire again when the
        // animator next reaches CheckPoint.
        m_WindowAnimatorComponent.SetTrigger("InOut");
    }

    void OpenNextIcon()
    {
        m_NextBonusIcon.OpenIcon();
    }

    public void ResetIcon()
    {
    }
}
