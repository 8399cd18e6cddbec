/*
 * Lets the player pick a server, an account ID and a client version, storing each choice in
 * SocketNetManager or GameInitializer. Every server or ID change disconnects first and updates the
 * manager only when the value differs. It then recolors the button row so the selected entry is
 * red and the rest are white.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIServerSelect : MonoBehaviour {

    SocketNetManager m_SocketNetManager;

    public Image[] m_ServerBtnImgComponentAry;

    public Image[] m_IDBtnImgComponentAry;

    public GameObject m_ServerBtnCollection;

    public GameObject m_IDBtnCollection;

    public InputField versionObject;
    public Text versionPlaceHolderTextComponent;

    void Awake()
    {
        m_SocketNetManager = SocketNetManager.Instance;
    }

    void RefreshServerBtnColor()
    {
        foreach (Image _image in m_ServerBtnImgComponentAry)
        {
            _image.color = Color.white;
        }

        // The enum value is used as the array index, so the buttons must be ordered like
        // ServerEnum.
        m_ServerBtnImgComponentAry[(int)m_SocketNetManager.m_CurrentSelectServer].color = Color.red;
    }

    void RefreshIDBtnColor()
    {
        foreach (Image _image in m_IDBtnImgComponentAry)
        {
            _image.color = Color.white;
        }

        // IDs of 4 or more share the fifth button, so ID 7 highlights index 4.
        m_IDBtnImgComponentAry[(m_SocketNetManager.m_CurrentSelectID >= 4 ? 4 : m_SocketNetManager.m_CurrentSelectID)].color = Color.red;
    }

    public void SetServer(int _TgtServerIndex)
    {
        // Disconnects even when the same server is chosen again.
        m_SocketNetManager.DisconnectFromServer();

        if ((int)m_SocketNetManager.m_CurrentSelectServer != _TgtServerIndex)
        {
            m_SocketNetManager.ChangeServer((SocketNetManager.ServerEnum)_TgtServerIndex);
        }

        RefreshServerBtnColor();
    }

    public void SetID(int _ID)
    {
        m_SocketNetManager.DisconnectFromServer();

        if (m_SocketNetManager.m_CurrentSelectID != _ID)
        {
            m_SocketNetManager.ChangeID(_ID);
        }

        RefreshIDBtnColor();
    }

    public void SetID(string _ID)
    {
        int _TgtID = 0;

        if (int.TryParse(_ID, out _TgtID))
        {
            m_SocketNetManager.DisconnectFromServer();

            if (m_SocketNetManager.m_CurrentSelectID != _TgtID)
            {
                m_SocketNetManager.ChangeID(_TgtID);
            }

            RefreshIDBtnColor();
        }
        else
        {
            // Text that doesn't parse as an integer, such as letters, falls back to ID 0.
            this.SetID(0);
        }
    }

    public void SetVersion(string _version)
    {
        if (!string.IsNullOrEmpty(_version))
        {
            GameInitializer.Instance.Version = _version;
        }
		else
		{
			// An empty input uses the placeholder text as the version, and the result is written
			// back into the field.
			GameInitializer.Instance.Version = versionPlaceHolderTextComponent.text;
		}

        versionObject.textComponent.text = GameInitializer.Instance.Version;
    }
}
