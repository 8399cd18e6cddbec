/*
 * Drives the pause overlay. Start resets time scale and volume, copies AudioManager's music and
 * sound state into the paired on/off toggles, then hides its own object until ShowPauseBtn shows
 * it. PauseGame and UnPause slide the panel with the animator's InOut bool and report the pause
 * state to the stage data. ExitGame only sets an exit flag in the stage data.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPause : MonoBehaviour
{
    public GameObject 	m_PauseUI;
	public Toggle 		m_MusicOnToggle;
	public Toggle 		m_MusicOffToggle;
	public Toggle       m_SoundOnToggle;
	public Toggle       m_SoundOffToggle;

    private Animator	m_PauseUIAni;
    // Use this for initialization
    void Start ()
    {
        Time.timeScale = 1;
        AudioListener.volume = 1;
        m_PauseUIAni = m_PauseUI.GetComponent<Animator> ();

		if( AudioManager.GetInstance().IsMusicON() )
		{
			m_MusicOnToggle.isOn = true;
			m_MusicOffToggle.isOn = false;
		}
		else
		{
			m_MusicOnToggle.isOn = false;
			m_MusicOffToggle.isOn = true;
		}

		if( AudioManager.GetInstance().IsSoundON() )
		{
			m_SoundOnToggle.isOn = true;
			m_SoundOffToggle.isOn = false;
		}
		else
		{
			m_SoundOnToggle.isOn = false;
			m_SoundOffToggle.isOn = true;
		}

        // The object is hidden only after the toggles are set, so they already match the audio
        // state when the pause button appears.
        this.gameObject.SetActive(false);
    }

    public void ShowPauseBtn()
    {
        this.gameObject.SetActive(true);
    }

    public void PauseGame()
    {
        // In versus play, time keeps running while the panel is open; only other modes freeze at
        // zero.
        if( !StageManager.GetInstance().m_isVersus )
        {
            Time.timeScale = 0;
        }

        m_PauseUIAni.SetBool("InOut", true);
        StageManager.GetInstance().m_StageData.SetPauseState(true);
    }

    public void UnPause()
    {
        Time.timeScale = 1;
        m_PauseUIAni.SetBool("InOut", false);
        StageManager.GetInstance().m_StageData.SetPauseState(false);
    }
		
	public void MusicON()
	{
		// Audio changes from the toggles take effect only during a battle stage.
		if( StageManager.GetInstance().IsBattleStage() )
        {
			AudioManager.GetInstance().MusicOn();
        }
	}

	public void MusicOFF()
	{
		if( StageManager.GetInstance().IsBattleStage() )
        {
			AudioManager.GetInstance().MusicOff();
        }
	}

	public void SoundON()
	{
		if( StageManager.GetInstance().IsBattleStage() )
        {
			AudioManager.GetInstance().SoundOn();
        }
	}

	public void SoundOFF()
	{
		if( StageManager.GetInstance().IsBattleStage() )
        {
			AudioManager.GetInstance().SoundOff();
        }
    }
		
	public void ExitGame()
	{
		StageManager.GetInstance().m_StageData.SetExitGame(true);
        // Puts time back to normal speed, since PauseGame may have left it at zero.
        Time.timeScale = 1;
	}
}
