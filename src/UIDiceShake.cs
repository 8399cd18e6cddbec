/*
 * Drives the battle dice roll for both sides: the left dice and animator serve the player and the
 * right ones serve the enemy. TurnDice starts a roll: it picks which dice model is visible, works
 * out the rolled value, starts a shared looping sound, and after a 0.8 s coroutine moves that
 * side's step counter to 1. Update then moves each side through its steps, waiting on flags that
 * outside code sets through the Set... methods: a throw, the dice settling, and adding action
 * points. m_DiceValue and m_ActivePlayer are shared by both sides, so whichever TurnDice call came
 * last decides whose action points SetAddAction raises.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class UIDiceShake : MonoBehaviour
{

	/// <summary>
	/// Player-side animator; every isPlayer branch drives this one, and the enemy branches drive
	/// m_RightAnimator.
	/// </summary>
	public Animator m_LeftAnimator;

	public Animator m_RightAnimator;


	/// <summary>
	/// 表示用ダイス（モデル）
	/// </summary>
	[SerializeField()]
	private GameObject m_LeftFixDiceObject;

	/// <summary>
	/// Display dice shown instead of the grab dice whenever enableNormalDice is false;
	/// _currentRightDice falls back to it.
	/// </summary>
	[SerializeField()]
    private GameObject m_RightFixDiceObject;


	/// <summary>
	/// 掴むダイス用ダイス
	/// </summary>
    [SerializeField()]
    private GameObject m_LeftDiceObject;

	/// <summary>
	/// 掴むダイス用ダイス
	/// </summary>
    [SerializeField()]
    private GameObject m_RightDiceObject;


	/// <summary>
	/// Item mesh slots that ItemShow fills from the side's ItemKind; the left one is for the player
	/// and the right one for the enemy.
	/// </summary>
	public MeshFilter m_LeftItemMesh;

	public MeshFilter m_RightItemMesh;


	/// <summary>
	/// Renderers whose material ItemShow resets to m_ItemMaterial, or sets to m_DiceMaterial for
	/// the Dice item kind.
	/// </summary>
	public MeshRenderer m_LeftItemRender;

	public MeshRenderer m_RightItemRender;

#region >=------- Editor Ref. Params

	/// <summary>
	/// Meshes chosen per ItemKind by ItemShow; Perspective, AddHP, Dice and Reset each map to one
	/// of them.
	/// </summary>
	[Space(10)]
	[Header("Editor Ref.")]

	public Mesh m_ItemPrespectiveMesh;

	public Mesh m_ItemHealthMesh;

	public Mesh m_ItemDiceMesh;

	public Mesh m_ItemResetMesh;


	public Material m_ItemMaterial;

	public Material m_DiceMaterial;

#endregion


	/// <summary>
	/// 待機時間
	/// </summary>
	private float	m_WaitTime = 0.0f;


	/// <summary>
	/// ハッシュ
	/// </summary>
	private int 		m_DiceTurnHash;
	/// <summary>
	/// Animator parameter IDs cached in Start, so they are zero until Start has run.
	/// </summary>
	private int 		m_DiceInHash;
	private int 		m_PriorityHash;
	private int 		m_ItemInHash;

	/// <summary>
	/// Count of rolls whose looping sound is running: TurnDice starts the loop only when the count
	/// goes from 0 to 1, and Update stops it when a throw brings the count back to 0.
	/// </summary>
	private int 		m_ShakeSEffect = 0;

	/// <summary>
	/// Set by a mouse press inside the valid screen band during player step 1; a release only
	/// counts as a throw while it is true.
	/// </summary>
	private bool		m_isHitValid;

	//--------------------
	private int 		m_DiceValue = -1;

	// 敵味方それぞれので使われるプレイヤーDI
	private int 		m_PlayerDiceFace = -1;
	/// <summary>
	/// Raw face IDs as passed to TurnDice; they are clamped to 0–5 only when shown, and reset to -1
	/// once the dice settles.
	/// </summary>
	private int 		m_EnemyDiceFace = -1;

	//　-1 : 振り終わるか行動開始するかの待機状態
    private int 		m_PlayerShakeStep = -1;
    /// <summary>
    /// Step counters for each side. 0 means the side is waiting out the coroutine delay, 1 means
    /// waiting for a throw, then it waits for the dice to show and finally to settle; Update has no
    /// branch for later steps.
    /// </summary>
    private int 		m_EnemyShakeStep = -1;

	/// <summary>
	/// Throw flags that Update consumes and clears, in player step 2 and enemy step 1.
	/// </summary>
	private bool		m_isEnemyShake;
	private bool		m_isPlayerShake;
	private bool		m_isAddActionOK;

	/// <summary>
	/// When true, a settled dice only reports its status to the stage data and does not show a
	/// number or advance the step.
	/// </summary>
	private bool		m_isOnlyShakeDice;

	/// <summary>
	/// Character whose action points SetAddAction raises; TurnDice overwrites it on every roll.
	/// </summary>
	private PlayerCharacter m_ActivePlayer;

	/// <summary>
	/// Settle flags, set from outside and cleared by Update when the side is in its settle step.
	/// </summary>
	private bool					m_isEnemyDiceShakeOK;
	private bool					m_isPlayerDiceShakeOK;

	/// <summary>
	/// Values used when the display dice is shown instead of the character's own dice points; face
	/// ID 2 gives 3.
	/// </summary>
	private int[]					_defaultDiceValueArray = new int[]{ 1, 2, 3, 4, 5, 6 };


	//---------------------------------------------------------
	// Properties
	#region Properites

	public GameObject m_LeftDice {
		get{return m_LeftDiceObject;}
		// Swapping in a new grab dice: the old one is hidden and destroyed, and the new one takes
		// over its parent with a reset local transform. Null or the same object is ignored, and
		// with no previous dice the parent stays null.
		set {
			if (value == null||value == m_LeftDiceObject)	return;
			Transform parent = null;
			if (m_LeftDiceObject != null) {
				parent =  m_LeftDiceObject.transform.parent;
				m_LeftDiceObject.SetActive(false);
				Destroy(m_LeftDiceObject);
			}

			m_LeftDiceObject = value;

			m_LeftDiceObject.transform.SetParent(parent);

			m_LeftDiceObject.transform.localPosition = Vector3.zero;
			m_LeftDiceObject.transform.localRotation = Quaternion.identity;
			m_LeftDiceObject.transform.localScale = Vector3.one;
		}
	}

	/// <summary>
	/// The dice that is actually visible: the display dice when the grab dice is inactive. Update
	/// shows the face on this one, so it must be read after TurnDice has set visibility.
	/// </summary>
	private GameObject _currentLeftDice{
		get{
			return (!m_LeftDice.activeSelf)?m_LeftFixDiceObject : m_LeftDice;
		}
	}

	private GameObject _currentRightDice{
		get{
			return (!m_RightDice.activeSelf)?m_RightFixDiceObject : m_RightDice;
		}
	}

	/// <summary>
	/// Mirror of m_LeftDice for the enemy side.
	/// </summary>
	public GameObject m_RightDice {
		get{return m_RightDiceObject;}
		set {
			if (value == null||value == m_RightDiceObject)	return;
			Transform parent = null;
			if (m_RightDiceObject != null) {
				parent =  m_RightDiceObject.transform.parent;
				m_RightDiceObject.SetActive(false);
				Destroy(m_RightDiceObject);
			}

			m_RightDiceObject = value;

			m_RightDiceObject.transform.SetParent(parent);

			m_RightDiceObject.transform.localPosition = Vector3.zero;
			m_RightDiceObject.transform.localRotation = Quaternion.identity;
			m_RightDiceObject.transform.localScale = Vector3.one;
		}
	}

	//------------------

	#endregion
	//----------------------------------------------------------
	// start
	private void Start()
	{
		// ハッシュ
		m_PriorityHash 	= Animator.StringToHash("Dice_In_Priority");
		m_DiceTurnHash 	= Animator.StringToHash("Dice_Turn");
		m_DiceInHash 	= Animator.StringToHash("Dice_In");
		m_ItemInHash	= Animator.StringToHash("Item_In");

		// Outside battle stages m_ActivePlayer stays null until TurnDice sets it.
		if (StageManager.Instance.IsBattleStage ())
		{
			m_ActivePlayer	= StageManager.Instance.m_StageData.GetPlayer();
		}

		enableNormalDice = true;
	}

	/// <summary>
	/// Write-only switch; the grab dice and the display dice are always set opposite to each other.
	/// </summary>
	public bool enableNormalDice{
		set{
			m_LeftDiceObject.SetActive(value);
			m_RightDiceObject.SetActive(value);
			m_LeftFixDiceObject.SetActive(!value);
			m_RightFixDiceObject.SetActive(!value);

		}
	}

	/// <summary>
	/// 右アイテムだして
	/// </summary>
	public void ItemShow(bool isPlayer)
	{
		// Material is reset first so only the Dice kind ends up with the dice material; a kind not
		// listed keeps the previous mesh.
		if (isPlayer)
		{
			m_LeftItemRender.material = m_ItemMaterial;

			if (StageManager.Instance.m_StageData.GetPlayer().m_ItemKind == ItemKind.Perspective)
			{
				m_LeftItemMesh.mesh = m_ItemPrespectiveMesh;
			}
			else if (StageManager.Instance.m_StageData.GetPlayer().m_ItemKind == ItemKind.AddHP)
			{
				m_LeftItemMesh.mesh = m_ItemHealthMesh;
			}
			else if (StageManager.Instance.m_StageData.GetPlayer().m_ItemKind == ItemKind.Dice)
			{
				m_LeftItemMesh.mesh = m_ItemDiceMesh;
				m_LeftItemRender.material = m_DiceMaterial;
			}
			else if (StageManager.Instance.m_StageData.GetPlayer().m_ItemKind == ItemKind.Reset)
			{
				m_LeftItemMesh.mesh = m_ItemResetMesh;
			}

			m_LeftAnimator.SetTrigger(m_ItemInHash);
		}
		else
		{
			m_RightItemRender.material = m_ItemMaterial;

			if (StageManager.Instance.m_StageData.GetEnemy().m_ItemKind == ItemKind.Perspective)
			{
				m_RightItemMesh.mesh = m_ItemPrespectiveMesh;
			}
			else if (StageManager.Instance.m_StageData.GetEnemy().m_ItemKind == ItemKind.AddHP)
			{
				m_RightItemMesh.mesh = m_ItemHealthMesh;
			}
			else if (StageManager.Instance.m_StageData.GetEnemy().m_ItemKind == ItemKind.Dice)
			{
				m_RightItemMesh.mesh = m_ItemDiceMesh;
				m_RightItemRender.material = m_DiceMaterial;
			}
			else if (StageManager.Instance.m_StageData.GetEnemy().m_ItemKind == ItemKind.Reset)
			{
				m_RightItemMesh.mesh = m_ItemResetMesh;
			}

			m_RightAnimator.SetTrigger(m_ItemInHash);
		}
	}


	/// <summary>
	/// さいころ回して数字を出す
	///
	/// </summary>
	/// <param name="diceFaceID">ダイスの出た目</param>
	/// <param name="isPlayer">プレイヤーかどうか</param>
	/// <param name = "player">この目が誰のさいころから出るか</param>
	public int TurnDice(int diceFaceID, bool isPlayer, PlayerCharacter player, bool isNormalDice = true)
	{

		// Visibility must be set before the activeSelf checks below, so the value lookup matches
		// the dice being shown.
		enableNormalDice = isNormalDice;

		// Clamped only for array indexing, e.g. 7 becomes 5 and -1 becomes 0; the unclamped ID is
		// stored in the face field.
		int diceID = Mathf.Clamp(diceFaceID, 0, 5);

		if( isPlayer )
		{
			m_LeftAnimator.SetTrigger(m_DiceTurnHash);

			m_ActivePlayer = StageManager.Instance.m_StageData.GetPlayer();

			m_PlayerShakeStep = 0;

			m_PlayerDiceFace = diceFaceID;

			if(m_LeftDiceObject.activeSelf) {
				// The value comes from the player argument's m_DicePoint, not from m_ActivePlayer;
				// face 2 yields m_DicePoint[2].
				m_DiceValue = player.m_DicePoint[diceID];
			}
			else{
				m_DiceValue = _defaultDiceValueArray[diceID];
			}
		}
		else
		{
			// The stage data is told that the enemy is rolling; the flag is cleared when the enemy
			// dice settles in Update.
			StageManager.Instance.m_StageData.SetEnemyShakeDiceFlag(true);

			m_RightAnimator.SetTrigger(m_DiceTurnHash);

			m_ActivePlayer = StageManager.Instance.m_StageData.GetEnemy();

			m_EnemyShakeStep = 0;

			m_EnemyDiceFace = diceFaceID;

			if(m_RightDiceObject.activeSelf) {
				m_DiceValue = player.m_DicePoint[diceID];
			}
			else{
				m_DiceValue = _defaultDiceValueArray[diceID];
			}
		}


		// Clears any earlier press, so the new roll needs its own press and release.
		m_isHitValid = false;

		// Overlapping rolls share one loop sound, which starts only on the first of them.
		if ( m_ShakeSEffect == 0 )
		{
			AudioManager.Instance.PlayLoopEffect(130, true);
		}
		m_ShakeSEffect++;

		// The 3 s countdown only runs in step 1, which begins 0.8 s later, so an untouched player
		// dice is thrown about 3.8 s after this call.
		m_WaitTime = 3.0f;
		StartCoroutine(WaitSeconds(0.8f,isPlayer));

		// Returns the value the roll will show, before any animation has played.
		return m_DiceValue;

	}

	/// <summary>
	/// Settle notification for the player dice; Update clears it in step 3.
	/// </summary>
	public void SetPlayerDiceShakeOK()
	{
		m_isPlayerDiceShakeOK = true;
	}

	public void SetEnemyDiceShakeOK()
	{
		m_isEnemyDiceShakeOK = true;
	}

	/// <summary>
	/// Consumed on the next Update, which adds the last rolled value to m_ActivePlayer.
	/// </summary>
	public void SetAddAction()
	{
		m_isAddActionOK = true;
	}

	/// <summary>
	/// The item's show has ended: the battle may put the item into effect (WaitItemEffect).
	/// </summary>
	public void SetItemShowOK()
	{
		// Clears the stage data's item status.
		StageManager.Instance.m_StageData.SetItemStatus(false);
	}

	/// <summary>
	/// Read when a dice settles, so it must be set before the settle notification arrives.
	/// </summary>
	public void SetOnlyShakeDice(bool isShake)
	{
		m_isOnlyShakeDice = isShake;
	}

	/// <summary>
	/// Throw notification for the player dice; Update acts on it only in step 2.
	/// </summary>
	public void SetPlayerShakeDice(bool isShake)
	{
		m_isPlayerShake = isShake;
	}

	public void SetEnemyShakeDice(bool isShake)
	{
		m_isEnemyShake = isShake;
	}

	/// <summary>
	/// ダイスが引っ込む
	/// </summary>
	public void DisappearDice()
	{
		// Clears the priority bool that a throw during WaitDecideTurn sets.
		m_LeftAnimator.SetBool(m_PriorityHash, false);
		m_RightAnimator.SetBool(m_PriorityHash, false);
	}

	//----------------------
	private void Update()
	{
		// Player waiting to throw: the throw prompt stays shown and the auto-throw timer runs
		// down.
		if ( m_PlayerShakeStep == 1 )
		{
			UIManager.Instance.m_UIBattle.m_LeftDiceMsg.ThrowShow(true);

			if ( m_WaitTime > 0.0f )
			{
				m_WaitTime -= Time.deltaTime;
			}

			if ( !m_isHitValid && Input.GetMouseButtonDown(0) )
			{
				Vector3 _Pos = Input.mousePosition;

				// Only presses in the middle band of the screen arm the throw; the bounds use
				// integer division, so a 1080 px screen gives 154 to 864.
				if ( _Pos.y >= Screen.height/7 && _Pos.y <= Screen.height/5*4 )
				{
					m_isHitValid = true;
				}

				// A press made while the stage is paused never arms the throw.
				if	( StageManager.Instance.m_StageData.IsInPause () )
				{
					m_isHitValid = false;
				}
			}

			// The throw happens on a timeout, or on a release after a valid press; either one
			// requests phase 18 once and moves to step 2.
			if( (m_WaitTime <= 0.0f) || (m_isHitValid && Input.GetMouseButtonUp(0)) )
			{
				StageManager.Instance.m_BattleEventProc.RequestSendPhase ( 18 );
				m_PlayerShakeStep = 2;
			}
		}
		else if (m_PlayerShakeStep == 2)
		{
			// Waits for the outside throw flag before showing the face.
			if( m_isPlayerShake )
			{
				m_ShakeSEffect--;
				if ( m_ShakeSEffect == 0 )
				{
					AudioManager.Instance.StopLoopSE();
				}

				AudioManager.Instance.PlayBattleSE(125);

				m_isPlayerShake = false;

				int diceID = Mathf.Clamp(m_PlayerDiceFace, 0, 5);
				Dice dice = _currentLeftDice.GetComponent<Dice>();
	            dice.ShowFace(diceID);

				// While the turn order is being decided the dice stays up through the priority
				// bool until DisappearDice; otherwise the Dice_In trigger plays.
				if ( StageManager.Instance.m_StageData.GetCurrentPhase() == StagePhaseList.WaitDecideTurn )
  				{
	      			m_LeftAnimator.SetBool(m_PriorityHash,true);
  				}
				else
  				{
	  				m_LeftAnimator.SetTrigger(m_DiceInHash);
  				}

				UIManager.Instance.m_UIBattle.m_LeftDiceMsg.ThrowShow(false);

				m_PlayerShakeStep = 3;
			}
		}


		//1回目のダイスが止まるまでは進めないので 2になってから
		else if ( m_PlayerShakeStep == 3 )
		{

			// Waits until the dice settles before reporting the result.
			if ( m_isPlayerDiceShakeOK )
			{
				// ダイス安定後
				m_isPlayerDiceShakeOK = false;

				if( m_isOnlyShakeDice )
				{
					StageManager.Instance.m_StageData.SetPlayerDiceShakeStatus(true); // ダイスが止まった
				}
				else
				{
					int diceID = Mathf.Clamp(m_PlayerDiceFace, 0, 5);
					UIManager.Instance.m_UIBattle.m_LeftDiceMsg.NumShow(m_DiceValue);

					// Player step 4 has no branch, so the player side idles here until TurnDice
					// sets the step back to 0.
					m_PlayerShakeStep = 4;
				}

				m_PlayerDiceFace = -1;

			}

		}


		//-------------------------
		if ( m_EnemyShakeStep == 1 )
		{
			if( m_isEnemyShake )
			{
				m_isEnemyShake = false;

				int diceID = Mathf.Clamp(m_EnemyDiceFace, 0, 5);
				Dice dice = _currentRightDice.GetComponent<Dice>();
	            dice.ShowFace(diceID);

				if ( StageManager.Instance.m_StageData.GetCurrentPhase() == StagePhaseList.WaitDecideTurn )
  				{
	      			m_RightAnimator.SetBool(m_PriorityHash,true);
  				}
				else
  				{
	  				m_RightAnimator.SetTrigger(m_DiceInHash);
  				}

				m_EnemyShakeStep = 2;

				m_ShakeSEffect--;
				if ( m_ShakeSEffect == 0 )
				{
					AudioManager.Instance.StopLoopSE();
				}

				AudioManager.Instance.PlayBattleSE(125);
			}
		}
		else if (m_EnemyShakeStep == 2)
		{
			if ( m_isEnemyDiceShakeOK )
			{
				m_isEnemyDiceShakeOK = false;

				if( m_isOnlyShakeDice )
				{
					StageManager.Instance.m_StageData.SetEnemyDiceShakeStatus(true); // ダイスが止まった
				}
				else
				{
					UIManager.Instance.m_UIBattle.m_RightDiceMsg.NumShow(m_DiceValue);

					m_EnemyShakeStep = 3;
				}
				// Cleared in both branches, so the enemy rolling flag is false once the enemy dice
				// settles.
				StageManager.Instance.m_StageData.SetEnemyShakeDiceFlag ( false );
				m_EnemyDiceFace = -1;
			}
		}


		// Example: with current 7, a limit of 10, next 0 and a roll of 5, 7+5 exceeds the limit,
		// so save becomes 3 and current becomes 10. With a roll of 2, current becomes 9 and save
		// becomes 2.
		if ( m_isAddActionOK )
  		{
	  		m_isAddActionOK = false;

			if ( m_DiceValue > 0 )
			{
				m_ActivePlayer.m_NextActionPoint += m_DiceValue;

				if ( m_ActivePlayer.m_CurrentActionPoint + m_ActivePlayer.m_NextActionPoint > GameSetting.ACTION_POINT_LIMIT )
				{
					m_ActivePlayer.m_SaveActionPoint = GameSetting.ACTION_POINT_LIMIT - m_ActivePlayer.m_CurrentActionPoint;
					m_ActivePlayer.m_CurrentActionPoint = GameSetting.ACTION_POINT_LIMIT;
				}
				else
				{
					m_ActivePlayer.m_CurrentActionPoint += m_ActivePlayer.m_NextActionPoint;
					m_ActivePlayer.m_SaveActionPoint = m_ActivePlayer.m_NextActionPoint;
				}

		        // Resetting to -1 makes a repeated SetAddAction add nothing, though the dice
		        // status is still reported below.
		        m_DiceValue = -1;

		        m_ActivePlayer.m_NextActionPoint = 0;
			}

	  		StageManager.Instance.m_StageData.SetDiceShakeStatus(true);
	  	}
	}

	/// <summary>
	/// しばらくたってから動作再開
	/// </summary>
    private IEnumerator WaitSeconds(float _DelayTime, bool isPlayer)
    {
        // WaitForSeconds で指定した秒数待機する
        yield return new WaitForSeconds(_DelayTime);

		// Runs 0.8 s after TurnDice and moves only the rolling side to step 1.
		if ( isPlayer )
		{
			m_PlayerShakeStep = 1;
		}
		else
		{
			m_EnemyShakeStep = 1;
		}
    }





}
