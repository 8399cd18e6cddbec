/*
 * Shows one friend's name and asks the Facebook agent for that friend's picture by SNS id when it
 * starts; WateringFriendReaction only logs the status of a message-send reply.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFacebookFriendWateringButton : MonoBehaviour
{
    [Header("Editor Ref")]
    public Image m_FriendImageComponent;
    public Text m_FriendNameTextComponent;
    public Text m_FriendStarCountTextComponent;

    [Header("Runtime Ref")]
    public SocketNetManager m_SocketNetManager;
    /// <summary>
    /// Must be set between instantiation and Start, since Start reads its name and SNS id.
    /// </summary>
    public DataCenter.FriendData m_FriendData;

	private void Awake()
	{
        m_SocketNetManager = MonoSingleton<SocketNetManager>.Instance;    
	}

    private void Start()
    {
        // Text
        m_FriendNameTextComponent.text = m_FriendData.m_Name;

        // Request Image
        RequestUserImage();
    }

    private void RequestUserImage()
    {
        m_SocketNetManager.m_FacebookAgent.RequestFBUserImage(m_FriendData.m_SNSID, GetUserImgAction);
    }

    private void GetUserImgAction(Sprite _Sprite)
    {
        // The sprite is used as delivered by the Facebook agent's image request.
        m_FriendImageComponent.sprite = _Sprite;
    }

    /// <summary>
    /// Only writes to the log; the UI does not change on either outcome.
    /// </summary>
    private void WateringFriendReaction(Packet.MessageSendRes _RespPak)
    {
        Debug.Log(_RespPak.status_code);
        if (_RespPak.status_code == (int)Constants.StatusCode.Success)
        {
            Debug.Log("澆花程供");
        }
        else
        {
            Debug.Log("澆花不成功");
        }
    }
}
