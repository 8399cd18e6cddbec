/*
 * Drives the turn-switch button and the turn timers of a battle from state polled each frame.
 * Update reads the stage through StageManager, resets its per-turn flags when the side to move
 * changes, sets the timer text by stage kind, and plays In and Out animations on the player and
 * enemy objects until each reaches its target state. A drop in the player's action points makes
 * the turn switchable and turns on the Prompt flag while the stage allows a turn change. Pressed,
 * Releaase and Click are input handlers; Click asks the stage to change turn and plays a sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITurnSwitch : MonoBehaviour {
	public GameObject m_ObjPlayer;
	public GameObject m_ObjEnemy;

	public GameObject m_ObjTime;
	public Animator m_BonusTimeAtor;
	public Text m_TimeText;
	public Text m_BonusTimeText;

	private Animator m_AnimatorPlayer;
	private Animator m_AnimatorEnemy;

	private int m_PlayerPressHash;
	private int m_PlayerInHash;
	private int m_PlayerOutHash;
	private int m_EnemyInHash;
	private int m_EnemyOutHash;

	// 현재 플레이어
	private int m_curPlayer;
	// 액션포인트
	private int m_ActionPoint;

	// 턴변경 가능한 상황이라면 가능 , 불가능하다면 불가능
	private bool m_canSwitch;
	private bool m_isLocal;
	private bool m_isMyTurn;
	private bool m_isPlayerReady;
	private bool m_isEnemyReady;

	void Start() {
		m_PlayerPressHash = Animator.StringToHash("Btn_Pressed");
		m_PlayerInHash = Animator.StringToHash("In");
		m_PlayerOutHash = Animator.StringToHash("Out");
		// Player and enemy hashes come from the same strings, so they hold equal values.
		m_EnemyInHash = Animator.StringToHash("In");
		m_EnemyOutHash = Animator.StringToHash("Out");

		if (m_ObjPlayer) {
			m_AnimatorPlayer = m_ObjPlayer.GetComponent<Animator>();
		}
		if (m_ObjEnemy) {
			m_AnimatorEnemy = m_ObjEnemy.GetComponent<Animator>();
		}

		// -1 matches neither side, so the first battle frame always runs the turn reset; for
		// m_ActionPoint it means no value has been captured yet.
		m_curPlayer = -1;
		m_ActionPoint = -1;

		m_canSwitch = false;
		m_isLocal = false;
		m_isMyTurn = false;
		m_isPlayerReady = false;
		m_isEnemyReady = false;
	}

	void Update() {
		bool isShow = false;
		bool isReset = false;

		int actionPoint = 0;

		// 배틀씬일때
		if( MonoSingleton<StageManager>.Instance.IsBattleStage() ) {
			// 현재 플레이어
			if( MonoSingleton<StageManager>.Instance.m_StageData.IsPlayerTurn() ) {
				m_isMyTurn = true;
				// This runs once per turn change: the switch flag, the timer flag and both ready
				// flags start over for the new turn.
				if( m_curPlayer != 0 ) {
					m_curPlayer = 0;
					m_ActionPoint = -1;
					m_canSwitch = false;
					m_isLocal = false;
					m_isPlayerReady = false;
					m_isEnemyReady = false;
				}
			} else{
				m_isMyTurn = false;
				if( m_curPlayer != 1 ) {
					m_curPlayer = 1;
					m_ActionPoint = -1;
					m_canSwitch = false;
					m_isLocal = false;
					m_isPlayerReady = false;
					m_isEnemyReady = false;
				}
			}

			StagePhaseList phase = MonoSingleton<StageManager>.Instance.m_StageData.GetCurrentPhase();
			// Timers are updated only in these three phases.
			if( phase == StagePhaseList.WaitChangeTurn || phase == StagePhaseList.PlayerTurnStart || phase == StagePhaseList.PlayerTurnEnd ) {
				if (MonoSingleton<StageManager>.Instance.m_StageData.GetStagePlayKind() == StagePlayKind.Bonus1) {
					if(m_BonusTimeText) {
						// Round time divided by TIME_SCALE and truncated: with 3000 and a scale of
						// 100 this shows 30.
						int leftTime = (int)(MonoSingleton<StageManager>.Instance.m_StageData.GetRoundTime() / GameSetting.TIME_SCALE);
						m_BonusTimeText.text = leftTime.ToString();

						m_BonusTimeAtor.SetInteger("Time",leftTime);
						// Here m_isLocal marks that the bonus timer has been shown this turn, so
						// InOut is set only once.
						if( !m_isLocal ) {
							m_BonusTimeAtor.SetBool("InOut", true);
							m_isLocal = true;
						}
					}
				} else if (MonoSingleton<StageManager>.Instance.m_StageData.GetStagePlayKind() == StagePlayKind.Bonus2) {
				} else {
					isShow = true;
					if( m_TimeText ) {
						// Outside versus play the timer shows infinity and m_ObjTime is left as it
						// is.
						if( !MonoSingleton<StageManager>.Instance.m_isVersus ) {
							m_TimeText.text = "∞";
						} else {
							int leftTime = (int)(MonoSingleton<StageManager>.Instance.m_StageData.GetRoundTime() / GameSetting.TIME_SCALE);
							m_TimeText.text = leftTime.ToString();

							if( !m_ObjTime.activeSelf ) {
								m_ObjTime.SetActive(true);
							}
						}
					}
				}
			}
			if( phase == StagePhaseList.GameOver ) {
				isReset = true;
			}

			// The player's current action points, compared below with the last value seen.
			actionPoint = MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer().m_CurrentActionPoint;

			if( isShow ) {
				if( m_isMyTurn ) {
					// Each side's animation is triggered only from its waiting state and then
					// marked ready; until then the check repeats every frame.
					if( !m_isPlayerReady || !m_isEnemyReady ) {
						if( m_ObjPlayer && m_AnimatorPlayer ) {						
							AnimatorStateInfo stateInfo = m_AnimatorPlayer.GetCurrentAnimatorStateInfo(0);
							if( stateInfo.IsName("Idle") ) {
								m_AnimatorPlayer.SetTrigger(m_PlayerInHash);
								m_isPlayerReady = true;
							}
						}
						if( m_ObjEnemy && m_AnimatorEnemy ) {
							AnimatorStateInfo stateInfo = m_AnimatorEnemy.GetCurrentAnimatorStateInfo(0);
							if( stateInfo.IsName("Stay") ) {
								m_AnimatorEnemy.SetTrigger(m_EnemyOutHash);
								m_isEnemyReady = true;
							}
						}
					}

					// The first reading after a turn change only records the value. A later drop,
					// say from 5 to 4, makes the turn switchable, while a rise is just recorded.
					if( m_ActionPoint == -1 ) {
						m_ActionPoint = actionPoint;
					} else if( m_ActionPoint != actionPoint ) {
						if( actionPoint < m_ActionPoint ) {
							// 공격했을때.
							if( !m_canSwitch ) {
								m_canSwitch = true;
							}
						}
						m_ActionPoint = actionPoint;
					}

					// Prompt follows CanTurnOrbFlag for as long as the turn is switchable.
					if( m_canSwitch ) {
						if( MonoSingleton<StageManager>.Instance.m_StageData.CanTurnOrbFlag() ) {
							if( !m_AnimatorPlayer.GetBool("Prompt") ) {
								m_AnimatorPlayer.SetBool("Prompt", true);
							}
						} else{
							if( m_AnimatorPlayer.GetBool("Prompt") ) {
								m_AnimatorPlayer.SetBool("Prompt", false);
							}
						}
					}
				} else {
					// On the enemy turn the roles swap: the player button leaves, the enemy one
					// enters, and a held press is released first.
					if( !m_isPlayerReady || !m_isEnemyReady ) {
						AnimatorStateInfo stateInfo2 = m_AnimatorPlayer.GetCurrentAnimatorStateInfo(0);
						if( stateInfo2.IsName("Pressed") ) {
							m_AnimatorPlayer.SetBool(m_PlayerPressHash, false);
						}
						if( m_ObjPlayer && m_AnimatorPlayer ) {
							AnimatorStateInfo stateInfo = m_AnimatorPlayer.GetCurrentAnimatorStateInfo(0);
							if( stateInfo.IsName("Stay") ) {
								m_AnimatorPlayer.SetTrigger(m_PlayerOutHash);
								m_isPlayerReady = true;
							}
						}
						if( m_ObjEnemy && m_AnimatorEnemy ) {
							AnimatorStateInfo stateInfo = m_AnimatorEnemy.GetCurrentAnimatorStateInfo(0);
							if( stateInfo.IsName("Idle") ) {
								m_AnimatorEnemy.SetTrigger(m_EnemyInHash);
								m_isEnemyReady = true;
							}
						}
					}	
					// Prompt is kept off during the enemy turn.
					if( m_AnimatorPlayer.GetBool("Prompt") ) {
						m_AnimatorPlayer.SetBool("Prompt", false);
					}
				}
			} else if( isReset ) {
				// At game over, both objects leave if they are still in Stay, Prompt is cleared
				// and, in Bonus1 stages, the bonus timer is hidden.
				if( m_ObjPlayer && m_AnimatorPlayer ) {
					AnimatorStateInfo stateInfo = m_AnimatorPlayer.GetCurrentAnimatorStateInfo(0);
					if( stateInfo.IsName("Stay") ) {
						m_AnimatorPlayer.SetTrigger(m_PlayerOutHash);
					}
				}
				if( m_ObjEnemy && m_AnimatorEnemy ) {
					if( m_AnimatorEnemy.GetCurrentAnimatorStateInfo(0).IsName("Stay") ) {
						m_AnimatorEnemy.SetTrigger(m_EnemyOutHash);
					}
				}
				if( m_AnimatorPlayer.GetBool("Prompt") ) {
					m_AnimatorPlayer.SetBool("Prompt", false);
				}

				if (MonoSingleton<StageManager>.Instance.m_StageData.GetStagePlayKind() == StagePlayKind.Bonus1) {
					m_BonusTimeAtor.SetBool("InOut", false);
				}
			}

		} 
	}


	/// <summary>
	/// The button shows as held only when a turn change would be accepted and the button is in
	/// Stay.
	/// </summary>
	public void Pressed() {
		if( m_isMyTurn && m_canSwitch && MonoSingleton<StageManager>.Instance.m_StageData.CanTurnOrbFlag() 
		    && MonoSingleton<StageManager>.Instance.m_StageData.IsTeachChangeTurn() && !MonoSingleton<StageManager>.Instance.m_EffectProcess.IsEffectPlaying()) {
			if( m_ObjPlayer && m_AnimatorPlayer ) {
				AnimatorStateInfo stateInfo = m_AnimatorPlayer.GetCurrentAnimatorStateInfo(0);
				if( stateInfo.IsName("Stay") ) {
					m_AnimatorPlayer.SetBool(m_PlayerPressHash, true);
				}
			}
		}
	}
	/// <summary>
	/// Releases a held button on the player's turn.
	/// </summary>
	public void Releaase() {
		if( m_isMyTurn ) {
			if( m_ObjPlayer && m_AnimatorPlayer ) {
				AnimatorStateInfo stateInfo = m_AnimatorPlayer.GetCurrentAnimatorStateInfo(0);
				if( stateInfo.IsName("Pressed") ) {
					m_AnimatorPlayer.SetBool(m_PlayerPressHash, false);
				}
			}
		}
	}
	public void Click() {
		if( m_isMyTurn && m_canSwitch && MonoSingleton<StageManager>.Instance.m_StageData.CanTurnOrbFlag()
		    && MonoSingleton<StageManager>.Instance.m_StageData.IsTeachChangeTurn() && !MonoSingleton<StageManager>.Instance.m_EffectProcess.IsEffectPlaying()
		    && !MonoSingleton<StageManager>.Instance.m_StageData.IsPlayBonusStage()) {
			// m_canSwitch is true here, so the change-turn flag is set. Clearing it afterwards
			// makes further clicks do nothing until the action points drop again.
			MonoSingleton<StageManager>.Instance.m_StageData.SetChangeTurnFlag(m_canSwitch);
			MonoSingleton<AudioManager>.Instance.PlayBattleSE(BattleSEList.SE_F_016);
			m_isLocal = false;
			m_canSwitch = false;
		}
	}
}
