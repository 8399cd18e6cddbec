/*
 * Shows a friend's picture. On Start, unless m_IsPlayer is set, it asks the Facebook agent for the
 * image of m_PlayerID, and the callback puts the returned sprite into m_PlayerImage.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFBIcon : MonoBehaviour
{

    public Image m_PlayerImage;
    public string m_PlayerName;
    public string m_PlayerID;
    public int m_PlayerProgress;
    public bool m_IsPlayer = false;
    public DataCenter.FriendData m_FriendData = null;
    // Use this for initialization
    void Start()
    {
        if (!m_IsPlayer)
        {
            FetchUserImg();
        }
    }

    private void FetchUserImg() 
    {
        SocketNetManager.Instance.m_FacebookAgent.RequestFBUserImage(m_PlayerID, FetchUserImgHandler);
    }

    private void FetchUserImgHandler(Sprite _RcvTexture) 
    {
        m_PlayerImage.sprite = _RcvTexture;
    }

}
