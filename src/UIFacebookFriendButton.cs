/*
 * One friend row in the community panel. m_Friend must be set before Start, which shows the name,
 * asks the Facebook agent for the profile picture and shows either the send toggle or the
 * unavailable text. SetFriend adds the friend to the panel's gold send list or removes them from
 * it.
 */
using UnityEngine;
using System.Xml.Linq;
using System.Collections.Generic;
using UnityEngine.UI;
public class UIFacebookFriendButton : MonoBehaviour {

	[Header("Runtime Ref.")]
	public FacebookAgent m_FacebookAgent;
	public DataCenter.FriendData m_Friend;
	public UICommunityPanel m_UICommunityPanel;

	[Header("Editor Ref.")]
	public Image m_FriendImageComponent;
	public Text m_FriendNameTextComponent;
	public Button m_ButtonComponent;
	public Text m_FriendRankTextComponent;
	[Space(10)]

	public GameObject sendUnavableTextGameObject;
	public GameObject sendAvableToggleGameObject;

	void Awake()
	{
		m_FriendRankTextComponent.transform.parent.gameObject.SetActive(false);
		m_FacebookAgent = MonoSingleton<SocketNetManager>.Instance.m_FacebookAgent;
	}

	void OnEnable()
	{
	}

	void Start()
	{
		m_FriendNameTextComponent.text = m_Friend.m_Name;

        m_FriendRankTextComponent.text =  "1";

		RefreshSendButtonUI();
		RequestUserImage();
        RefreshBtnStates();
	}
	void RequestUserImage()
	{
		m_FacebookAgent.RequestFBUserImage(m_Friend.m_SNSID, GetUserImgAction);
	}
	void GetUserImgAction(Sprite _Sprite)
	{
		// The picture arrives later, so the row may already be destroyed by then. A null sprite
		// keeps the current picture.
		if(m_FriendImageComponent && _Sprite != null)
		{
			m_FriendImageComponent.sprite = _Sprite;
		}

	}

	void SendStaminaTimeoutAction()
	{
		MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
	}


	void RefreshSendButtonUI()
	{
	}

	public void SetFriend(bool _Input)
    {
		if (_Input)
			m_UICommunityPanel.m_SendGoldFriendList.Add(m_Friend);
		else
			m_UICommunityPanel.m_SendGoldFriendList.Remove(m_Friend);
	}

    public void RefreshBtnStates()
    {
        // Exactly one of the two objects is active, following IsSendAvable.
        sendUnavableTextGameObject.SetActive(!m_Friend.IsSendAvable());
        sendAvableToggleGameObject.SetActive(m_Friend.IsSendAvable());
    }
}
