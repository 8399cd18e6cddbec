/*
 * Shows one monster icon with its stats and skill image, and opens or closes its info panel
 * through the Info_Monster animator bool. The press methods set m_isOpen and the release methods
 * clear it. Update applies the state only after it has held for 0.1 s, so a brief press does not
 * open the panel. On bonus stages these presses and releases are ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIIconInfo : MonoBehaviour
{

	/// <summary>
	/// アイコンの状態管理用アニメ
	/// </summary>
	public Animator m_IconAnimator;

	/// <summary>
	/// アイコン
	/// </summary>
	public Image m_IconImage;

	//　技のイラスト
	public Image m_SkillImage;

	/// <summary>
	/// 攻撃力
	/// </summary>
	public Text			m_AttackText;

	/// <summary>
	/// スピード
	/// </summary>
	public Text			m_SpeedText;


	/// <summary>
	/// レベル表記
	/// </summary>
	public Text			m_LevelText;


	/// <summary>
	/// このアニメのクリック判定用
	/// </summary>
	public Button			m_MonsterIconButton;


	/// <summary>
	/// プレイヤー側は無効化いる兼ねと
	/// </summary>
	public Image			m_PlayerIconButton;

	/// <summary>
	/// 配下モンスターが攻撃してきたとき
	/// </summary>
	public Animator					m_BuffAnimator;


	/// <summary>
	/// Timers for the 0.1 s hold; each one is reset by the opposite press or release, so a new hold
	/// starts timing from zero.
	/// </summary>
	private float				m_OpenTime;
	private float				m_CloseTime;
	private bool				m_isOpen;


	//------------------
	// updt
	private void Update()
	{
		// After the hold the bool is set again every frame, so it overrides any other change while
		// the state lasts.
		if ( m_isOpen )
		{
			if ( m_OpenTime >= 0.1f )
			{
				m_IconAnimator.SetBool("Info_Monster", true);
			}
			else
			{
				m_OpenTime += Time.deltaTime;
			}
		}
		else
		{
			if ( m_CloseTime >= 0.1f )
			{
				m_IconAnimator.SetBool("Info_Monster", false);
			}
			else
			{
				m_CloseTime += Time.deltaTime;
			}
		}
	}

	//-----------------------

	/// <summary>
	/// Resourcesからアイコンを読み込んで表示する
	/// </summary>
	public void SetIconImage(string strRole)
	{
		// strRole is appended to a fixed Resources path, e.g. Icon_ followed by the model ID.
		string iconResourceName = "UI/Character/Icon/Monster/Icon_" + strRole;

		Object _IconImage = ResourceManager.Instance.LoadAsset(iconResourceName);

		InitImageFinAction(_IconImage);
	}

	/// <summary>
	/// 画像入れ替え
	/// </summary>
    private void InitImageFinAction(Object _Obj)
	{
		// Expects the loaded asset to be a GameObject carrying an Image, whose sprite is copied
		// onto the icon.
		GameObject go = _Obj as GameObject;
		m_IconImage.sprite = go.GetComponent<Image>().sprite;
	}

	public void PressPlayerIcon()
	{
		// Player icons are blocked only in the Bonus2 play kind.
		if ( StageManager.Instance.IsBattleStage() )
		{
			if ( StageManager.Instance.m_StageData.GetStagePlayKind() == StagePlayKind.Bonus2 )
			{
				return;
			}
		}

		m_isOpen = true;
		m_CloseTime = 0.0f;
	}

	public void ReleasePlayerIcon()
	{
		if ( StageManager.Instance.IsBattleStage() )
		{
			if ( StageManager.Instance.m_StageData.GetStagePlayKind() == StagePlayKind.Bonus2 )
			{
				return;
			}
		}

		m_isOpen = false;
		m_OpenTime = 0.0f;
	}


	public void PressEnemyIcon()
	{
		// Enemy icons are blocked on any bonus stage.
		if ( StageManager.Instance.IsBattleStage() )
		{
			if ( StageManager.Instance.m_StageData.IsPlayBonusStage() )
			{
				return;
			}
		}

		m_isOpen = true;
		m_CloseTime = 0.0f;
	}

	public void ReleaseEnemyIcon()
	{
		if ( StageManager.Instance.IsBattleStage() )
		{
			if ( StageManager.Instance.m_StageData.IsPlayBonusStage() )
			{
				return;
			}
		}

		m_isOpen = false;
		m_OpenTime = 0.0f;
	}

}
