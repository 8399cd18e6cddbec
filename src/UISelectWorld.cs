/*
 * Caches the player and lobby stage singletons when the component wakes, and passes a chosen world
 * ID on to the map selection panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UISelectWorld : MonoBehaviour
{
    private Player m_Player;
    private LobbyStage m_LobbyStage;

    public UISelectMap m_UISelectMapPanel;

    public string m_CurrentSelectWorldID;

    private void Awake()
    {
        // The singletons are read in Awake, so they must already exist when this object wakes.
        m_Player = MonoSingleton<Player>.Instance;
        m_LobbyStage = MonoSingleton<StageManager>.Instance.m_LobbyStage;
    }


    public void Initial()
    {
    }

    public void SelectWorld(string _WorldID) 
    {
        m_UISelectMapPanel.m_WorldID = _WorldID;
    }

    public void GoToMainMenu() 
    {
    }
    
    private void OnEnable()
    {
    }
}
