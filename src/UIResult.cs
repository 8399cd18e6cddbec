/*
 * Runs the end-of-battle result board for three cases: versus matches, stages whose play kind is
 * Bonus2, and every other (story) stage. PlayResultBoardUI fills the board with the player's
 * current attributes, sends the matching result request through SocketNetManager and starts a
 * five-second reply timer. The reply callback builds reward icons into m_BonusList, records the
 * gold, emerald and point gains, starts the entry animation and sets m_isResultPlaying. Update
 * then moves m_ResultPlayStep forward one stage at a time on the shared countdown
 * m_WaitAddScoreTime, and a mouse click skips most waits, until m_isResultFinish is set. If no
 * reply arrives in time, a yes/no prompt either resends the request or raises m_isQuitWaitReceive
 * for callers to poll.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

/// <summary>
/// Callers reach this board only through its public methods. SetWinner has to come before
/// PlayResultBoardUI, because both the request it sends and the entry animation read m_isPlayerWin.
/// Completion is reported only through the polling methods near the end of the class.
/// </summary>
public class UIResult : MonoBehaviour
{
	[Header("Editor Ref.")]
	public Text m_StoryMoneyText;
	public Text m_StoryDiamondText;
	public Text m_StoryRankText;
	public Text m_StoryPointText;
	public Slider m_StoryPointSlider;

	/// <summary>
	/// Versus header: the point bar shows progress inside the current rank's band from
	/// DataCenter.m_RankDataList, not a fixed hundred.
	/// </summary>
	public Text m_VersusMoneyText;
	public Text m_VersusDiamondText;
	public Text m_VersusRankText;
	public Text m_VersusPointText;
	public Text m_VersusAddPointText;
	public Slider m_VersusPointSlider;

	/// <summary>
	/// Bonus2 header, filled the same way as the story header.
	/// </summary>
	public Text m_BonusMoneyText;
	public Text m_BonusDiamondText;
	public Text m_BonusRankText;
	public Text m_BonusPointText;
	public Slider m_BonusPointSlider;

	/// <summary>
	/// The triggers fired on these animators are In_Victory, In_Failure, In_Bonus, Earn, ScoreAdd,
	/// NumAdd, Star, Btn, Btn_Win, Btn_Lose and Out, so the animator controllers need to define
	/// each of them.
	/// </summary>
	public Animator m_StoryAnimator;
	public Animator m_VersusAnimator;
	public Animator m_BonusAnimator;

	public Text m_StoryScoreText;
	public Text m_VersusGetPointText;
	public Text m_BonusGetAmountText;
	public UIRankUp m_RankUp;

	/// <summary>
	/// Shown by ShowSinglePassResult according to the star count the server returns.
	/// </summary>
	public GameObject m_Star1;
	public GameObject m_Star2;
	public GameObject m_Star3;

	/// <summary>
	/// The "+amount" popups, each made active only when its matching gain is above zero.
	/// </summary>
	public GameObject m_StoryMoneyAdd;
	public GameObject m_StoryDiamondAdd;
	public Text m_StoryMoneyAddText;
	public Text m_StoryDiamondAddText;

	public GameObject m_VersusMoneyAdd;
	public GameObject m_VersusDiamondAdd;
	public Text m_VersusMoneyAddText;
	public Text m_VersusDiamondAddText;

	public GameObject m_BonusMoneyAdd;
	public GameObject m_BonusDiamondAdd;
	public Text m_BonusMoneyAddText;
	public Text m_BonusDiamondAddText;

	/// <summary>
	/// Parent transforms that the reward icons are placed under for each board.
	/// </summary>
	public GameObject m_StoryGrid;
	public GameObject m_VersusGrid;
	public GameObject m_BonusGrid;

	[Space(10)]
	public GameObject m_AmountPrefab;
	public GameObject m_NormalPrefab;

	[Space(10)]
	public Sprite m_MoneySprite;
	public Sprite m_DiamondSprite;

	/// <summary>
	/// Chosen by the rarity of a character reward.
	/// </summary>
	public Sprite m_RoleIronSprite;
	public Sprite m_RoleCopperSprite;
	public Sprite m_RoleSilverSprite;
	public Sprite m_RoleGoldSprite;

	/// <summary>
	/// Chosen by a two-digit pattern in the digits of an item reward code.
	/// </summary>
	public Sprite m_Item02Sprite;
	public Sprite m_Item04Sprite;
	public Sprite m_Item05Sprite;
	public Sprite m_Item09Sprite;

	private UIBonusIcon m_PassMoneyBonus;
	private UIBonusIcon m_FailMoneyBonus;
	private GameObject m_PassMoneyBonusObj;
	private GameObject m_FailMoneyBonusObj;
	/// <summary>
	/// Reward icons for the current result, created inactive and then turned on in list order by
	/// the reveal steps in Update.
	/// </summary>
	private List<GameObject> m_BonusList = new List<GameObject>();
	private List<GameObject> m_PassBonusList = new List<GameObject>();

	//基本參數
	private int m_NowScore;
	/// <summary>
	/// Current stage of the result animation. 0 means idle, and PlayResultBoardUI sets it to 1. The
	/// steps that count as finished differ by mode: 10 for versus, -1 for Bonus2 and 11 for story.
	/// </summary>
	private int m_ResultPlayStep;
	/// <summary>
	/// Index of the next icon in m_BonusList to reveal during the timed reveal step.
	/// </summary>
	private int m_ShowBonusCount;
	private bool m_isResultPlaying;
	private bool m_isPassStage;
	private bool m_isPlayerWin;
	private bool m_isResultFinish;
	/// <summary>
	/// Set with a five-second m_WaitReceiveTime when a request is sent, and cleared by each reply
	/// callback that is shown. If the timer runs out first, Update shows the retry prompt.
	/// </summary>
	private bool m_isWaitReceive;
	/// <summary>
	/// Set only by CheckNoAction and CheckCloseAction, and read through IsQuitWaitReceive.
	/// </summary>
	private bool m_isQuitWaitReceive;
	private bool m_isRankUp;
	/// <summary>
	/// True while the reward scroll area is being pressed, and read through IsLeaveResult.
	/// </summary>
	private bool m_isRectDrap;
	private float m_WaitReceiveTime;
	/// <summary>
	/// A single countdown shared by every step. Each step sets it to the delay for the step that
	/// follows, so a step that forgets to reset it lets the next step pass on its first frame.
	/// </summary>
	private float m_WaitAddScoreTime;
	/// <summary>
	/// Score per second for the story count-up, worked out in PlayResultBoardUI.
	/// </summary>
	private float m_AddScoreInterval;
	private float m_Score;
	private int m_Money;
	/// <summary>
	/// m_TotalGold, m_TotalPoint and m_PlayerRank first hold the values from before the versus
	/// result. ShowQuickVersusResult replaces them with the server's values after working out the
	/// gains against them.
	/// </summary>
	private int m_TotalGold;
	private int m_AddGold;
	private int m_AddEmerald;
	private int m_PlayerRank;
	private int m_TotalPoint;
	private int m_AddPoint;
	private StageBonus m_StoryBonus;
	private ScoreProcess m_ScoreProc;
	private StageData m_StageData;

	// Use this for initialization
	void Start()
	{
		// m_StageData is assigned only here, so the non-versus paths and the button, close and
		// stage-click methods depend on Start having run first.
		m_StageData = StageManager.Instance.m_StageData;
		m_ScoreProc = StageManager.Instance.m_ScoreProcess;
		m_NowScore = 0;
		m_ResultPlayStep = 0;
		m_ShowBonusCount = 0;
		m_isResultPlaying = false;
		m_isPassStage = false;
		m_isPlayerWin = false;
		m_isResultFinish = false;
		m_WaitAddScoreTime = 0.0f;
		m_AddScoreInterval = 0.0f;
		m_Score = 0;
		m_Money = 0;
	}

	//網路連線檢查回呼
	private void CheckYesAction()
	{
		// Retry: hides the prompt and sends the whole result request again. This also takes a
		// fresh snapshot of the header values and restarts the five-second timer.
		UIManager.Instance.m_UILoading.HideCheckMsg();
		PlayResultBoardUI(StageManager.Instance.m_isVersus);
	}

	private void CheckNoAction()
	{
		UIManager.Instance.m_UILoading.HideCheckMsg();
		// Declining the retry leaves the board idle and signals the caller through
		// IsQuitWaitReceive.
		m_isQuitWaitReceive = true;
	}

	private void CheckCloseAction()
	{
		// Used as the close callback for the error message shown when a reply carries a negative
		// status_code.
		UIManager.Instance.m_UILoading.HideCheckMsg();
		m_isQuitWaitReceive = true;
	}

	// Update is called once per frame
	void Update()
	{
		// Reply timeout. When the timer reaches zero the wait flag is dropped, so the prompt is
		// shown only once for each request.
		if (m_isWaitReceive)
		{
			m_WaitReceiveTime -= Time.deltaTime;

			if (m_WaitReceiveTime <= 0.0f)
			{
				m_WaitReceiveTime = 0.0f;
				m_isWaitReceive = false;
				// Yes resends the request through CheckYesAction, and No gives up through
				// CheckNoAction.
				UIManager.Instance.m_UILoading.ShowCheckMsg(LanguageParser.GetText("StatusCode-18"), false, CheckYesAction, CheckNoAction, null, null, true, "Yes", "No");
			}
		}

		if (m_isResultPlaying)
		{
			// True only on the frame the primary button goes down, so holding the button skips at
			// most one step per press.
			bool tPressAllowed = Input.GetMouseButtonDown(0);
			//對決模式介面表現
			if (StageManager.Instance.m_isVersus)
			{
				// Versus sequence: step 1 waits 1.5 s, step 2 shows the points gained, steps 3–4
				// reveal the reward icons, step 5 pops "+points", step 6 shows the gold popup and
				// new rank bar, step 7 updates the gold total and may open the rank-up window,
				// step 8 waits on that window, and step 9 ends.
				if (m_ResultPlayStep == 1)
				{
					m_WaitAddScoreTime -= Time.deltaTime;

					if (m_WaitAddScoreTime <= 0.0f)
					{
						m_WaitAddScoreTime = 0.5f;
						m_ResultPlayStep = 2;
					}
				}
				else if (m_ResultPlayStep == 2)
				{
					m_WaitAddScoreTime -= Time.deltaTime;

					// A click shows the point value at once rather than waiting out the 0.5 s.
					if (m_WaitAddScoreTime <= 0.0f || tPressAllowed)
					{
						m_VersusGetPointText.text = m_AddPoint.ToString();
						m_WaitAddScoreTime = 0.5f;
						m_ResultPlayStep = 3;
					}
				}
				else if (m_ResultPlayStep == 3)
				{
					m_WaitAddScoreTime -= Time.deltaTime;

					if (m_WaitAddScoreTime <= 0.0f || tPressAllowed)
					{
						// With no icons the reveal is skipped. A zero point gain goes straight to
						// step 8, which then waits on m_RankUp's window state rather than on a
						// timer.
						if (m_BonusList.Count > 0)
						{
							m_VersusAnimator.SetTrigger("Earn");
							m_ResultPlayStep = 4;
						}
						else
						{
							if (m_AddPoint <= 0)
								m_ResultPlayStep = 8;
							else
								m_ResultPlayStep = 5;
						}
						m_WaitAddScoreTime = 1.0f;
					}
				}
				else if (m_ResultPlayStep == 4)
				{
					// Checked again here because step 3 only chose this step when the list was not
					// empty.
					if (m_BonusList.Count == 0)
					{
						m_WaitAddScoreTime = 1.0f;
						if (m_AddPoint <= 0)
							m_ResultPlayStep = 8;
						else
							m_ResultPlayStep = 5;
					}
					else
					{
						m_WaitAddScoreTime -= Time.deltaTime;

						if (m_WaitAddScoreTime <= 0.0f)
						{
							// Reveals one icon every 0.3 s. For example, three icons appear at 1.0
							// s, 1.3 s and 1.6 s after the Earn trigger, and then there is 0.5 s
							// more before step 5.
							m_BonusList[m_ShowBonusCount].SetActive(true);
							m_ShowBonusCount++;
							m_WaitAddScoreTime = 0.3f;

							if (m_ShowBonusCount == m_BonusList.Count)
							{
								m_WaitAddScoreTime = 0.5f;
								m_ResultPlayStep = 5;
							}
						}

						// A click reveals every remaining icon together and moves on.
						if (tPressAllowed)
						{
							for (int i = 0; i < m_BonusList.Count; i++)
								m_BonusList[i].SetActive(true);

							m_WaitAddScoreTime = 0.5f;
							m_ResultPlayStep = 5;
						}
					}
				}
				else if (m_ResultPlayStep == 5)
				{
					m_WaitAddScoreTime -= Time.deltaTime;

					if (m_WaitAddScoreTime <= 0.0f)
					{
						// The "+points" popup plays only for a positive gain, but the 0.8 s delay
						// applies either way.
						if (m_AddPoint > 0)
						{
							m_VersusAddPointText.text = "+" + m_AddPoint.ToString();
							m_VersusAnimator.SetTrigger("ScoreAdd");
						}

						m_WaitAddScoreTime = 0.8f;
						m_ResultPlayStep = 6;
					}
				}
				else if (m_ResultPlayStep == 6)
				{
					m_WaitAddScoreTime -= Time.deltaTime;

					if (m_WaitAddScoreTime <= 0.0f)
					{
						if (m_AddGold > 0)
						{
							m_VersusMoneyAdd.SetActive(true);
							m_VersusMoneyAddText.text = "+" + m_AddGold.ToString();
							m_VersusAnimator.SetTrigger("NumAdd");
						}

						if (m_AddPoint > 0)
						{
							// Recomputes the rank band for the rank the server sent, in the same
							// way as PlayResultBoardUI. If several table entries share a rank, the
							// last one wins. If none matches, the lower limit stays 0 and the
							// total stays 1.
							int tempRankTotal = 1;
							int tempRankMax = 0;
							int tempRankMin = 0;

							m_VersusRankText.text = m_PlayerRank.ToString();

							for (int i = 0; i < DataCenter.Instance.m_RankDataList.Count; i++)
							{
								if (DataCenter.Instance.m_RankDataList[i].rank == m_PlayerRank)
								{
									tempRankMax = DataCenter.Instance.m_RankDataList[i].upper_limit;
									tempRankMin = DataCenter.Instance.m_RankDataList[i].lower_limit;
									tempRankTotal = DataCenter.Instance.m_RankDataList[i].upper_limit - DataCenter.Instance.m_RankDataList[i].lower_limit + 1;
								}
							}

							// Example: 280 points in a band with lower limit 200 and upper limit
							// 299 gives a total of 100, the text "80/100" and a slider value of
							// 0.8.
							m_VersusPointText.text = (m_TotalPoint - tempRankMin).ToString() + "/" + tempRankTotal.ToString();
							m_VersusPointSlider.value = (float)(m_TotalPoint - tempRankMin) / (float)tempRankTotal;
						}

						m_WaitAddScoreTime = 0.8f;
						m_ResultPlayStep = 7;
					}
				}
				else if (m_ResultPlayStep == 7)
				{
					m_WaitAddScoreTime -= Time.deltaTime;

					if (m_WaitAddScoreTime <= 0.0f || tPressAllowed)
					{
						if (m_AddGold > 0)
						{
							AudioManager.Instance.PlayBattleSE(BattleSEList.SE_F_021);
							m_VersusMoneyText.text = m_TotalGold.ToString();
						}

						// A rank-up hands control to step 8, which waits until the window is
						// closed or has finished showing and is clicked.
						if (m_isRankUp)
						{
							m_RankUp.OpenWindow();
							m_ResultPlayStep = 8;
						}
						else
						{
							m_WaitAddScoreTime = 1.0f;
							m_ResultPlayStep = 9;
						}
					}
				}
				else if (m_ResultPlayStep == 8)
				{
					// Cleared on every frame spent in this step, so the rank-up window opens only
					// once.
					m_isRankUp = false;
					m_WaitAddScoreTime -= Time.deltaTime;

					// This step has no timer exit. It waits for the rank-up window's own state,
					// and the countdown above has no effect here.
					if (m_RankUp.IsCloseWindow() || (m_RankUp.IsShowRankFinish() && Input.GetMouseButtonDown(0)))
					{
						m_RankUp.CloseWindow();
						m_WaitAddScoreTime = 0.5f;
						m_ResultPlayStep = 9;
					}
				}
				else if (m_ResultPlayStep == 9)
				{
					m_WaitAddScoreTime -= Time.deltaTime;

					if (m_WaitAddScoreTime <= 0.0f)
					{
						m_WaitAddScoreTime = 1.0f;
						m_ResultPlayStep = 10;

						// Ending the playing flag stops Update from running the sequence, and
						// m_isResultFinish is what IsResultPlayEnd reports.
						m_isResultPlaying = false;
						m_isResultFinish = true;
					}
				}
			}
			else
			{
				//殘影關卡
				if (m_StageData.GetStagePlayKind() == StagePlayKind.Bonus2)
				{
					// Bonus2 sequence: step 1 waits, step 2 plays Earn, step 3 reveals the icons,
					// step 4 shows the gain popups, step 5 refreshes the totals, and step 6 ends
					// by setting the step to -1.
					if (m_ResultPlayStep == 1)
					{
						m_WaitAddScoreTime -= Time.deltaTime;

						if (m_WaitAddScoreTime <= 0.0f)
						{
							m_WaitAddScoreTime = 0.5f;
							m_ResultPlayStep = 2;
						}
					}
					else if (m_ResultPlayStep == 2)
					{
						// With no rewards the sequence jumps to step 6, which then waits out the
						// 0.5 s that step 1 left on the timer.
						if (m_BonusList.Count == 0)
						{
							m_ResultPlayStep = 6;
						}
						else
						{
							m_WaitAddScoreTime -= Time.deltaTime;

							if (m_WaitAddScoreTime <= 0.0f || tPressAllowed)
							{
								m_BonusAnimator.SetTrigger("Earn");
								m_ShowBonusCount = 0;
								m_WaitAddScoreTime = 1.0f;
								m_ResultPlayStep = 3;
							}
						}
					}
					else if (m_ResultPlayStep == 3)
					{
						m_WaitAddScoreTime -= Time.deltaTime;
						if (m_WaitAddScoreTime <= 0.0f)
						{
							// The count is read once so that the comparison after the increment
							// checks against the same length that was indexed.
							int ttemp = m_BonusList.Count;

							m_BonusList[m_ShowBonusCount].SetActive(true);
							m_ShowBonusCount++;
							m_WaitAddScoreTime = 0.3f;

							if (m_ShowBonusCount == ttemp)
							{
								m_WaitAddScoreTime = 0.5f;
								m_ResultPlayStep = 4;
							}
						}

						if (tPressAllowed)
						{
							int ttemp = m_BonusList.Count;

							for (int i = 0; i < ttemp; i++)
								m_BonusList[i].SetActive(true);

							m_WaitAddScoreTime = 0.5f;
							m_ResultPlayStep = 4;
						}
					}
					else if (m_ResultPlayStep == 4)
					{
						m_WaitAddScoreTime -= Time.deltaTime;

						if (m_WaitAddScoreTime <= 0.0f)
						{
							// With no gains the timer is left at or below zero, so steps 5 and 6
							// each pass on their next frame and the board finishes about two
							// frames later without the coin sound.
							if (m_AddGold > 0 || m_AddEmerald > 0)
							{
								if (m_AddGold > 0)
								{
									m_BonusMoneyAdd.SetActive(true);
									m_BonusMoneyAddText.text = "+" + m_AddGold.ToString();
								}
								if (m_AddEmerald > 0)
								{
									m_BonusDiamondAdd.SetActive(true);
									m_BonusDiamondAddText.text = "+" + m_AddEmerald.ToString();
								}

								m_BonusAnimator.SetTrigger("NumAdd");

								m_WaitAddScoreTime = 0.8f;
							}

							// Moves to step 5 whether or not any popup played.
							m_ResultPlayStep = 5;
						}
					}
					else if (m_ResultPlayStep == 5)
					{
						m_WaitAddScoreTime -= Time.deltaTime;
						if (m_WaitAddScoreTime <= 0.0f || tPressAllowed)
						{
							if (m_AddGold > 0 || m_AddEmerald > 0)
							{
								AudioManager.Instance.PlayBattleSE(BattleSEList.SE_F_021);

								// The totals shown come from the player's remote attribute data,
								// not from m_AddGold, and diamonds are again account emerald plus
								// official emerald.
								m_BonusMoneyText.text = Player.Instance.m_RemoteAttData.account_gold.ToString();
								int ttemp = Player.Instance.m_RemoteAttData.account_emerald + Player.Instance.m_RemoteAttData.official_emerald;
								m_BonusDiamondText.text = ttemp.ToString();
								m_WaitAddScoreTime = 1.0f;
							}
							m_ResultPlayStep = 6;
						}
					}
					else if (m_ResultPlayStep == 6)
					{
						m_WaitAddScoreTime -= Time.deltaTime;
						if (m_WaitAddScoreTime <= 0.0f)
						{
							m_WaitAddScoreTime = 1.0f;
							// -1 marks the end of the Bonus2 sequence. No branch handles -1, so
							// Update stays idle from here on.
							m_ResultPlayStep = -1;
							m_isResultPlaying = false;
							m_isResultFinish = true;
						}
					}
				}
				else
				{
					// Story sequence: step 1 waits, step 2 counts the score up, steps 3–4 add the
					// HP and AP bonus scores, step 5 plays Star, steps 6–7 reveal the rewards,
					// step 8 shows the gain popups, step 9 refreshes the totals, and step 10 ends.
					if (m_ResultPlayStep == 1)
					{
						m_WaitAddScoreTime -= Time.deltaTime;

						if (m_WaitAddScoreTime <= 0.0f)
						{
							m_WaitAddScoreTime = 0.5f;
							m_ResultPlayStep = 2;
						}
					}
					else if (m_ResultPlayStep == 2)
					{
						float tChangeTime = Time.deltaTime;
						m_WaitAddScoreTime -= tChangeTime;
						// Example: with m_NowScore 3000, PlayResultBoardUI sets the rate to 3000 /
						// 1.5 = 2000 per second. Step 1 takes 1.5 s, so step 2's 0.5 s counts up
						// to about 1000, and the line after the timer ends snaps the value to
						// 3000.
						m_Score += m_AddScoreInterval * tChangeTime;

						if (m_Score > m_NowScore)
							m_Score = m_NowScore;

						m_StoryScoreText.text = ((int)m_Score).ToString();

						if (m_WaitAddScoreTime <= 0.0f)
						{
							// Snapping to m_NowScore makes the HP and AP additions in steps 3 and
							// 4 start from the exact base score.
							m_Score = m_NowScore;
							m_StoryScoreText.text = ((int)m_Score).ToString();
							m_WaitAddScoreTime = 0.5f;
							m_ResultPlayStep = 3;
						}

						// A click in step 2 or 3 jumps to the score processor's final score and
						// goes straight to the stars. The HP and AP steps are skipped.
						if (tPressAllowed)
						{
							m_Score = m_ScoreProc.GetFinalScore();
							m_StoryScoreText.text = ((int)m_Score).ToString();
							m_WaitAddScoreTime = 0.2f;
							m_ResultPlayStep = 5;
						}
					}
					else if (m_ResultPlayStep == 3)
					{
						m_WaitAddScoreTime -= Time.deltaTime;

						if (m_WaitAddScoreTime <= 0.0f)
						{
							// Adds the HP bonus from the score processor on top of the base score.
							m_Score += m_ScoreProc.GetAddHPScore();
							m_StoryScoreText.text = ((int)m_Score).ToString();
							m_WaitAddScoreTime = 0.5f;
							m_ResultPlayStep = 4;
						}

						if (tPressAllowed)
						{
							m_Score = m_ScoreProc.GetFinalScore();
							m_StoryScoreText.text = ((int)m_Score).ToString();
							m_WaitAddScoreTime = 0.2f;
							m_ResultPlayStep = 5;
						}
					}
					else if (m_ResultPlayStep == 4)
					{
						m_WaitAddScoreTime -= Time.deltaTime;

						if (m_WaitAddScoreTime <= 0.0f)
						{
							// Step 4 has no click shortcut, so it always takes its 0.5 s.
							m_Score += m_ScoreProc.GetAddAPScore();
							m_StoryScoreText.text = ((int)m_Score).ToString();
							m_WaitAddScoreTime = 0.2f;
							m_ResultPlayStep = 5;
						}
					}
					else if (m_ResultPlayStep == 5)
					{
						m_WaitAddScoreTime -= Time.deltaTime;

						if (m_WaitAddScoreTime <= 0.0f || tPressAllowed)
						{
							// The Star trigger plays the star animation. The star objects
							// themselves were already set by ShowSinglePassResult.
							m_StoryAnimator.SetTrigger("Star");
							m_WaitAddScoreTime = 1.5f;
							m_ResultPlayStep = 6;
						}
					}
					else if (m_ResultPlayStep == 6)
					{
						m_WaitAddScoreTime -= Time.deltaTime;

						if (m_WaitAddScoreTime <= 0.0f || tPressAllowed)
						{
							// With no rewards the sequence goes straight to step 10 after 0.3 s.
							if (m_BonusList.Count == 0)
							{
								m_WaitAddScoreTime = 0.3f;
								m_ResultPlayStep = 10;
							}
							else
							{
								m_StoryAnimator.SetTrigger("Earn");
								m_WaitAddScoreTime = 1.0f;
								m_ResultPlayStep = 7;
							}
						}
					}
					else if (m_ResultPlayStep == 7)
					{
						if (m_BonusList.Count == 0)
						{
							m_WaitAddScoreTime = 0.3f;
							m_ResultPlayStep = 10;
						}
						else
						{
							m_WaitAddScoreTime -= Time.deltaTime;

							if (m_WaitAddScoreTime <= 0.0f)
							{
								m_BonusList[m_ShowBonusCount].SetActive(true);
								m_ShowBonusCount++;
								m_WaitAddScoreTime = 0.3f;

								if (m_ShowBonusCount == m_BonusList.Count)
								{
									m_WaitAddScoreTime = 0.5f;
									m_ResultPlayStep = 8;
								}
							}

							if (tPressAllowed)
							{
								for (int i = 0; i < m_BonusList.Count; i++)
									m_BonusList[i].SetActive(true);

								m_WaitAddScoreTime = 0.5f;
								m_ResultPlayStep = 8;
							}
						}
					}
					else if (m_ResultPlayStep == 8)
					{
						m_WaitAddScoreTime -= Time.deltaTime;

						if (m_WaitAddScoreTime <= 0.0f)
						{
							// With neither gold nor emerald gained, step 9 and its coin sound are
							// skipped.
							if (m_AddGold > 0 || m_AddEmerald > 0)
							{
								if (m_AddGold > 0)
								{
									m_StoryMoneyAdd.SetActive(true);
									m_StoryMoneyAddText.text = "+" + m_AddGold.ToString();
								}
								if (m_AddEmerald > 0)
								{
									m_StoryDiamondAdd.SetActive(true);
									m_StoryDiamondAddText.text = "+" + m_AddEmerald.ToString();
								}

								m_StoryAnimator.SetTrigger("NumAdd");

								m_WaitAddScoreTime = 0.8f;
								m_ResultPlayStep = 9;
							}
							else
							{
								m_WaitAddScoreTime = 1.0f;
								m_ResultPlayStep = 10;
							}
						}
					}
					else if (m_ResultPlayStep == 9)
					{
						m_WaitAddScoreTime -= Time.deltaTime;
						if (m_WaitAddScoreTime <= 0.0f)
						{
							AudioManager.Instance.PlayBattleSE(BattleSEList.SE_F_021);
							// Refreshes the header from the player's remote data, in the same way
							// as Bonus2 step 5.
							int ttemp = Player.Instance.m_RemoteAttData.account_emerald + Player.Instance.m_RemoteAttData.official_emerald;
							m_StoryDiamondText.text = ttemp.ToString();
							m_StoryMoneyText.text = Player.Instance.m_RemoteAttData.account_gold.ToString();
							m_WaitAddScoreTime = 1.0f;
							m_ResultPlayStep = 10;
						}
					}
					else if (m_ResultPlayStep == 10)
					{
						m_WaitAddScoreTime -= Time.deltaTime;
						if (m_WaitAddScoreTime <= 0.0f || tPressAllowed)
						{
							m_WaitAddScoreTime = 0.5f;
							m_ResultPlayStep = 11;
							m_isResultPlaying = false;
							m_isResultFinish = true;
						}
					}
				}

			}
		}
	}

	//Connect Success Call
	//完成序列劇情並重整該關可取得的獎勵
	private void ShowBonusResult(Packet.ClearBonusStageRes _Result)
	{
		// Reply to ClearBonusStage. The wait flag is cleared first so the timeout prompt cannot
		// appear while this runs.
		m_isWaitReceive = false;
		m_WaitReceiveTime = 0.0f;

		UIManager.Instance.m_UILoading.HideCheckMsg();
		// A negative status shows an error whose close sets m_isQuitWaitReceive. No rewards are
		// built in that case, and the sequence never starts.
		if (_Result.status_code < 0)
		{
			UIManager.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("StatusCode-21"), false, CheckCloseAction, null);
			return;
		}

		// Asks the server to sync the player's property data after a successful clear.
		SocketNetManager.Instance.RequestSyncPlayerPropData(null, 0, null);

		// Every gold reward goes into one shared money icon. This local tracks whether that icon
		// has been created yet.
		GameObject tMoneyAmount = null;
		//獎勵物件生成
		m_AddGold = 0;
		// The gains are reset here, and the bonus stage id is set to -1 right after, so the
		// cleared stage is not reused.
		m_AddEmerald = 0;
		//清除關卡後id歸零
		Player.Instance.m_BonusStageID = -1;
		for (int i = 0; i < _Result.rewards_list.Count; i++)
		{
			int tType = _Result.rewards_list[i].reward_type;
			int tCode = _Result.rewards_list[i].reward_code;
			int tAmount = _Result.rewards_list[i].reward_amount;

			//此排狀態為道具等等
			if (tType == (int)BonusType.TYPE_ITEM)
			{
				if (tCode != 0)
				{
					// The second and third digits of the code choose the sprite. For example, code
					// 30245 gives "02" and uses m_Item02Sprite. Codes whose digits match none of
					// the four patterns keep the prefab's default sprite.
					GameObject tNormalObj = (GameObject)Instantiate(m_NormalPrefab);

					if (tCode.ToString().Substring(1, 2) == "02")
						tNormalObj.GetComponent<UIBonusIcon>().m_IconImage.sprite = m_Item02Sprite;
					else if (tCode.ToString().Substring(1, 2) == "04")
						tNormalObj.GetComponent<UIBonusIcon>().m_IconImage.sprite = m_Item04Sprite;
					else if (tCode.ToString().Substring(1, 2) == "05")
						tNormalObj.GetComponent<UIBonusIcon>().m_IconImage.sprite = m_Item05Sprite;
					else if (tCode.ToString().Substring(1, 2) == "09")
						tNormalObj.GetComponent<UIBonusIcon>().m_IconImage.sprite = m_Item09Sprite;

					m_BonusList.Add(tNormalObj);
				}
			}
			//貨幣物件
			else if (tType == (int)BonusType.TYPE_MONEY)
			{
				// Gold entries are merged. Amounts of 100 and then 50 give one icon that first
				// reads "x100" and then "x150", and m_AddGold ends at 150.
				if (tCode == 600000)
				{
					m_AddGold += tAmount;

					if (tMoneyAmount == null)
					{
						tMoneyAmount = (GameObject)Instantiate(m_AmountPrefab);
						tMoneyAmount.GetComponent<UIBonusIcon>().m_IconImage.sprite = m_MoneySprite;
						tMoneyAmount.GetComponent<UIBonusIcon>().m_AmountText.text = "x" + tAmount.ToString();
						m_BonusList.Add(tMoneyAmount);
					}
					else
					{
						tMoneyAmount.GetComponent<UIBonusIcon>().m_AmountText.text = "x" + m_AddGold.ToString();
					}
				}
			}
			//道具類型
			else if (tType == (int)BonusType.TYPE_PROPERTY)
			{
				if (tCode == 700000)
				{
					GameObject tDiamondObj = (GameObject)Instantiate(m_AmountPrefab);
					tDiamondObj.GetComponent<UIBonusIcon>().m_IconImage.sprite = m_DiamondSprite;
					tDiamondObj.GetComponent<UIBonusIcon>().m_AmountText.text = "x" + tAmount.ToString();
					m_BonusList.Add(tDiamondObj);
					m_AddEmerald += tAmount;
				}
			}
		}

		// Places every icon under the Bonus2 grid, resets its scale to 1 after reparenting, and
		// hides it until the reveal steps turn it on.
		for (int i = 0; i < m_BonusList.Count; i++)
		{
			m_BonusList[i].transform.SetParent(m_BonusGrid.transform);
			m_BonusList[i].transform.localScale = new Vector3(1, 1, 1);
			m_BonusList[i].SetActive(false);
		}

		// Shows how many reward icons were made, with merged gold counted as one.
		m_BonusGetAmountText.text = "Bonus x " + m_BonusList.Count.ToString();
		m_BonusAnimator.SetTrigger("In_Bonus");

		AudioManager.Instance.PlayBattleSE(BattleSEList.SE_F_022);

		// Starts the Bonus2 branch of Update. m_ResultPlayStep and the timer were already set by
		// PlayResultBoardUI.
		m_isResultPlaying = true;
	}
	//Sockt 連接成功回傳接口
	private void ShowSinglePassResult(Packet.ReplySingleStageRewardClearance result)
	{
		UIManager.Instance.m_UILoading.HideCheckMsg();
		DataCenter.Instance.SyncPlayerMapData(0);

		m_isWaitReceive = false;
		m_WaitReceiveTime = 0.0f;
		// Reply to a won story stage. m_isPassStage stays true for the caller to read through
		// IsPassStage.
		m_isPassStage = true;

		int tStar = result.start_number;
		m_Star1.SetActive(false);
		m_Star2.SetActive(false);
		m_Star3.SetActive(false);

		// Shows one star for 1, two for 2 and three for 3. Any other count leaves all three
		// hidden.
		if (tStar == 1)
			m_Star1.SetActive(true);
		if (tStar == 2)
		{
			m_Star1.SetActive(true);
			m_Star2.SetActive(true);
		}
		else if (tStar == 3)
		{
			m_Star1.SetActive(true);
			m_Star2.SetActive(true);
			m_Star3.SetActive(true);
		}

		m_AddGold = 0;
		m_AddEmerald = 0;
		// The list is cleared here, but icons from earlier results are not destroyed here.
		m_BonusList.Clear();

		for (int i = 0; i < result.stage_reward.Count; i++)
		{
			int tType = result.stage_reward[i].reward_type;
			int tCode = result.stage_reward[i].reward_code;
			int tAmount = result.stage_reward[i].reward_amount;

			if (tType == (int)BonusType.TYPE_ITEM)
			{
				if (tCode != 0)
				{
					// Unlike the Bonus2 path, this path searches anywhere in the code, and the
					// order of the checks decides. For example, 10205 contains both "02" and "05"
					// and gets m_Item02Sprite.
					GameObject tNormalObj = (GameObject)Instantiate(m_NormalPrefab);

					if (tCode.ToString().Contains("02"))
						tNormalObj.GetComponent<UIBonusIcon>().m_IconImage.sprite = m_Item02Sprite;
					else if (tCode.ToString().Contains("04"))
						tNormalObj.GetComponent<UIBonusIcon>().m_IconImage.sprite = m_Item04Sprite;
					else if (tCode.ToString().Contains("05"))
						tNormalObj.GetComponent<UIBonusIcon>().m_IconImage.sprite = m_Item05Sprite;
					else if (tCode.ToString().Contains("09"))
						tNormalObj.GetComponent<UIBonusIcon>().m_IconImage.sprite = m_Item09Sprite;

					m_BonusList.Add(tNormalObj);
				}
			}
			else if (tType == (int)BonusType.TYPE_MONEY)
			{
				if (tCode == 600000)
				{
					// On this path every gold entry gets its own icon, although m_AddGold still
					// sums them.
					GameObject tMoneyAmount = (GameObject)Instantiate(m_AmountPrefab);
					tMoneyAmount.GetComponent<UIBonusIcon>().m_IconImage.sprite = m_MoneySprite;
					tMoneyAmount.GetComponent<UIBonusIcon>().m_AmountText.text = "x" + tAmount.ToString();
					m_BonusList.Add(tMoneyAmount);
					m_AddGold += tAmount;
				}
			}
			else if (tType == (int)BonusType.TYPE_CHARA)
			{
				if (tCode != 0)
				{

					GameObject tNormalObj = (GameObject)Instantiate(m_NormalPrefab);
					// The character parameters are looked up by "M" plus the code. Rarity levels 1
					// and 2 map to iron, 3 to copper, 4 to silver, and anything else to gold.
					CharacterLevel level = (CharacterLevel)DataCenter.Instance.GetCharacterParam("M" + tCode.ToString()).m_Rarity;

					if (level == CharacterLevel.Level_1 || level == CharacterLevel.Level_2)
					{
						tNormalObj.GetComponent<UIBonusIcon>().m_IconImage.sprite = m_RoleIronSprite;
					}
					else if (level == CharacterLevel.Level_3)
					{
						tNormalObj.GetComponent<UIBonusIcon>().m_IconImage.sprite = m_RoleCopperSprite;
					}
					else if (level == CharacterLevel.Level_4)
					{
						tNormalObj.GetComponent<UIBonusIcon>().m_IconImage.sprite = m_RoleSilverSprite;
					}
					else
					{
						tNormalObj.GetComponent<UIBonusIcon>().m_IconImage.sprite = m_RoleGoldSprite;
					}

					m_BonusList.Add(tNormalObj);
				}
			}
			//道具類型
			else if (tType == (int)BonusType.TYPE_PROPERTY)
			{
				if (tCode == 700000)
				{
					GameObject tDiamondObj = (GameObject)Instantiate(m_AmountPrefab);
					tDiamondObj.GetComponent<UIBonusIcon>().m_IconImage.sprite = m_DiamondSprite;
					tDiamondObj.GetComponent<UIBonusIcon>().m_AmountText.text = "x" + tAmount.ToString();
					m_BonusList.Add(tDiamondObj);
					m_AddEmerald += tAmount;
				}
			}
		}

		// Same layout as the Bonus2 path, but the icons go under the story grid.
		for (int i = 0; i < m_BonusList.Count; i++)
		{
			m_BonusList[i].transform.SetParent(m_StoryGrid.transform);
			m_BonusList[i].transform.localScale = new Vector3(1, 1, 1);
			m_BonusList[i].SetActive(false);
		}

		m_StoryAnimator.SetTrigger("In_Victory");
		AudioManager.Instance.PlayBattleSE(BattleSEList.SE_F_022);
		m_isResultPlaying = true;
	}

	//Sockt 連接成功回傳接口
	private void ShowSingleFailResult(Packet.ReplySingleStageRewardClearance result)
	{
		UIManager.Instance.m_UILoading.HideCheckMsg();
		DataCenter.Instance.SyncPlayerMapData(0);

		// A loss plays only the failure animation and marks the result finished at once. No Update
		// steps run, and no rewards are built.
		m_StoryAnimator.SetTrigger("In_Failure");
		m_isResultFinish = true;
		m_isWaitReceive = false;
		m_WaitReceiveTime = 0.0f;
	}

	/// <summary>
	/// A versus result with no rewards or points. The empty list and zero gain make the versus
	/// steps skip the reveal, the "+points" popup and the bar update.
	/// </summary>
	private void ShowNearVersusResult(Packet.UseItemRes result = null)
	{
		UIManager.Instance.m_UILoading.HideCheckMsg();

		m_AddGold = 0;
		m_AddPoint = 0;

		m_BonusList.Clear();
		if (m_isPlayerWin)
		{
			m_VersusAnimator.SetTrigger("In_Victory");
			AudioManager.Instance.PlayBattleSE(BattleSEList.SE_F_022);
		}
		else
		{
			m_VersusAnimator.SetTrigger("In_Failure");
		}

		m_isResultPlaying = true;
		m_isWaitReceive = false;
		m_WaitReceiveTime = 0.0f;
	}

	//Sockt 連接成功回傳接口//快速對戰結算
	private void ShowQuickVersusResult(Packet.UpdateUserWorldScoreRes result)
	{
		m_isWaitReceive = false;
		m_WaitReceiveTime = 0.0f;
		UIManager.Instance.m_UILoading.HideCheckMsg();
		if (result.status_code < 0)
		{
			UIManager.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("StatusCode-21"), false, CheckCloseAction, null);
			return;
		}

		SocketNetManager.Instance.RequestSyncPlayerPropData(null, 0, null);

		// The gold gained is the player's current account gold minus the snapshot taken in
		// PlayResultBoardUI, with negative differences clamped to 0.
		m_AddGold = Player.Instance.m_RemoteAttData.account_gold - m_TotalGold;

		if (m_AddGold < 0)
			m_AddGold = 0;

		// The same difference for points. For example, a snapshot of 250 and a server value of 280
		// give 30.
		m_AddPoint = result.attribute_data.battle_experience - m_TotalPoint;

		if (m_AddPoint < 0)
			m_AddPoint = 0;

		//升階處理
		if (result.rank_up_message.Count > 0)
		{
			// Only the first rank-up message is used, and only a positive type counts as a
			// rank-up.
			m_RankUp.m_RankData = result.rank_up_message[0];
			if (m_RankUp.m_RankData.type > 0)
			{
				SocketNetManager.Instance.m_FacebookAgent.AppEvents_Level(result.attribute_data.battle_rank.ToString());

				// The event is sent only for ranks below 16, and the rank itself is cast to the
				// PartyTrackEvent value.
				if (result.attribute_data.battle_rank < 16)
					PartyTrackController.Instance.SendEvent((PartyTrackEvent)result.attribute_data.battle_rank);
				
				m_isRankUp = true;
				m_RankUp.SetRankUpMessage();
			}
		}

		// The snapshots are replaced only after the gains are computed from them. Steps 6 and 7
		// then show these new values.
		m_TotalPoint = result.attribute_data.battle_experience;
		m_TotalGold = result.attribute_data.account_gold;
		m_PlayerRank = result.attribute_data.battle_rank;
		m_BonusList.Clear();
		//貨幣物件
		GameObject tMoneyAmount;
		// The versus board's only reward icon is the gold gain, and it is created only when the
		// gain is positive.
		if (m_AddGold > 0)
		{
			tMoneyAmount = (GameObject)Instantiate(m_AmountPrefab);
			tMoneyAmount.GetComponent<UIBonusIcon>().m_IconImage.sprite = m_MoneySprite;
			tMoneyAmount.GetComponent<UIBonusIcon>().m_AmountText.text = "x" + m_AddGold.ToString();
			tMoneyAmount.transform.SetParent(m_VersusGrid.transform);
			tMoneyAmount.transform.localScale = new Vector3(1, 1, 1);
			tMoneyAmount.SetActive(false);
			m_BonusList.Add(tMoneyAmount);
		}

		if (m_isPlayerWin)
		{
			m_VersusAnimator.SetTrigger("In_Victory");
			AudioManager.Instance.PlayBattleSE(BattleSEList.SE_F_022);
		}
		else
		{
			m_VersusAnimator.SetTrigger("In_Failure");
		}

		// Stores the bonus-stage opening information from the reply on the player.
		Player.Instance.m_isOpenBonusStage = result.bonus_stage_opening_info.isOpenBonusStage;
		Player.Instance.m_VersusWinTimes = result.bonus_stage_opening_info.player_win_times;
		Player.Instance.m_BonusWinBaseTimes = result.bonus_stage_opening_info.required_win_times;

		m_isResultPlaying = true;
	}

	/// <summary>
	/// Starts a result run. It snapshots the header values, arms step 1 with 1.5 s, and sends the
	/// request for the current mode. The matching callback starts the animation, and the
	/// failed-story callback marks the run finished without playing it.
	/// </summary>
	public void PlayResultBoardUI(bool isVersus)
	{
		//更新畫面
		int tempMoney = Player.Instance.m_RemoteAttData.account_gold;
		int tempDiamond = Player.Instance.m_RemoteAttData.account_emerald + Player.Instance.m_RemoteAttData.official_emerald;
		int tempPoint = Player.Instance.m_RemoteAttData.battle_experience;
		int tempRank = Player.Instance.m_RemoteAttData.battle_rank;

		// Set before the story score rate is computed further down, which therefore divides by
		// 1.5.
		m_WaitAddScoreTime = 1.5f;
		m_ResultPlayStep = 1;
		m_isResultFinish = false;

		if (isVersus)
		{
			m_TotalGold = tempMoney;
			m_TotalPoint = tempPoint;
			m_PlayerRank = tempRank;
			m_AddPoint = 0;

			int tempRankTotal = 1;
			int tempRankMax = 0;
			int tempRankMin = 0;

			// Finds the band for the player's current rank. The same example as in Update step 6
			// applies here.
			for (int i = 0; i < DataCenter.Instance.m_RankDataList.Count; i++)
			{
				if (DataCenter.Instance.m_RankDataList[i].rank == tempRank)
				{
					tempRankMax = DataCenter.Instance.m_RankDataList[i].upper_limit;
					tempRankMin = DataCenter.Instance.m_RankDataList[i].lower_limit;
					tempRankTotal = DataCenter.Instance.m_RankDataList[i].upper_limit - DataCenter.Instance.m_RankDataList[i].lower_limit + 1;
				}
			}

			m_VersusMoneyText.text = tempMoney.ToString();
			m_VersusDiamondText.text = tempDiamond.ToString();
			m_VersusRankText.text = tempRank.ToString();
			m_VersusPointText.text = (tempPoint - tempRankMin).ToString() + "/" + tempRankTotal.ToString();
			// For example, 250 points in band 200–299 show "50/100" and a slider value of 0.5.
			m_VersusPointSlider.value = (float)(tempPoint - tempRankMin) / (float)tempRankTotal;

			//等待回應
			m_isWaitReceive = true;
			// Five seconds before Update shows the retry prompt.
			m_WaitReceiveTime = 5.0f;

			//戰鬥結束後向Server端發出通知
			int tempPlayerCondition = 0;

			// battle_status is sent as 2 for a win and 0 otherwise.
			if (m_isPlayerWin)
				tempPlayerCondition = 2;

			// The score field is sent as 0 for versus.
			Packet.UpdateUserWorldScore tempData = new Packet.UpdateUserWorldScore();
			tempData.use_item_data.Clear();
			tempData.score = 0;
			tempData.battle_status = tempPlayerCondition;

			//強制釋出骰子
			Packet.UserItem tempDiceItem = Player.Instance.m_RemoteData.user_item.Find(x => x.item_code == Player.Instance.m_LocalData.m_CurrentTeam.dice_code);
			// Sends a new UserItem with the fields of the equipped dice item and an amount of 1.
			// If the player owns no item with that code, Find returns null and nothing is added.
			if (tempDiceItem != null)
			{
				Packet.UserItem tempCache = new Packet.UserItem();

				tempCache.account_sid = tempDiceItem.account_sid;
				tempCache.create_date = tempDiceItem.create_date;
				tempCache.expire_date = tempDiceItem.expire_date;
				tempCache.item_code = tempDiceItem.item_code;
				tempCache.item_status = tempDiceItem.item_status;
				tempCache.item_type = tempDiceItem.item_type;
				tempCache.ComposeKey = tempDiceItem.ComposeKey;
				tempCache.take_status = tempDiceItem.take_status;
				tempCache.item_amount = 1;

				tempData.use_item_data.Add(tempCache);
			}

			//是否有啟用通訊中斷加強道具，有以後釋放，沒有就算了
			if (StageManager.Instance.m_StageData.IsDisconnectUseItem())
			{
				// Built in the same way for the team's support item, but only when the stage
				// reports that the disconnect item was used.
				Packet.UserItem tempSupportItem = Player.Instance.m_RemoteData.user_item.Find(x => x.item_code == Player.Instance.m_LocalData.m_CurrentTeam.item_code);
				if (tempSupportItem != null)
				{
					Packet.UserItem tempCache = new Packet.UserItem();

					tempCache.account_sid = tempSupportItem.account_sid;
					tempCache.create_date = tempSupportItem.create_date;
					tempCache.expire_date = tempSupportItem.expire_date;
					tempCache.item_code = tempSupportItem.item_code;
					tempCache.item_status = tempSupportItem.item_status;
					tempCache.item_type = tempSupportItem.item_type;
					tempCache.ComposeKey = tempSupportItem.ComposeKey;
					tempCache.take_status = tempSupportItem.take_status;
					tempCache.item_amount = 1;

					tempData.use_item_data.Add(tempCache);
				}
			}

			// The reply goes to ShowQuickVersusResult.
			SocketNetManager.Instance.RequestUpdatePlayerQuickGameScore(tempData, ShowQuickVersusResult);
		}
		else
		{
			// Bonus2 shows the header like the story board, with the point bar taken modulo 100.
			if (m_StageData.GetStagePlayKind() == StagePlayKind.Bonus2)
			{
				m_BonusMoneyText.text = tempMoney.ToString();
				m_BonusDiamondText.text = tempDiamond.ToString();
				m_BonusRankText.text = tempRank.ToString();
				// For example, 250 points give "50/100" and a slider value of 0.5.
				m_BonusPointText.text = (tempPoint % 100).ToString() + "/100";
				m_BonusPointSlider.value = (float)(tempPoint % 100) / (float)100;

				//等待回應
				m_isWaitReceive = true;
				m_WaitReceiveTime = 5.0f;

				// Collects the reward-table entries matching each bonus the player picked up, in
				// slot order.
				List<Packet.UserReward> tRewardList = new List<Packet.UserReward>();
				tRewardList.Clear();

				//獎勵設定
				for (int i = 0; i < GameSetting.BONUS_STAGE_COUNT; i++)
				{
					// Only slots marked isGet are matched. For each one, the search stops at the
					// first table entry that matches.
					if (m_StageData.m_GetBonusInfo[i].isGet)
					{
						for (int j = 0; j < DataCenter.Instance.m_BonusStageRewardList.Count; j++)
						{
							System.Int64 tReward_Code = DataCenter.Instance.m_BonusStageRewardList[j].reward_code;
							// The content string is matched against the reward code followed
							// directly by the amount. For example, code 123 with amount 5 gives
							// "1235".
							string tRewardReplace = tReward_Code.ToString() + DataCenter.Instance.m_BonusStageRewardList[j].reward_amount.ToString();
							if (m_StageData.m_GetBonusInfo[i].content == tRewardReplace)
							{
								tRewardList.Add(DataCenter.Instance.m_BonusStageRewardList[j]);
								break;
							}
						}
					}
				}

				// Sends the bonus stage id with the chosen rewards, and the reply goes to
				// ShowBonusResult.
				SocketNetManager.Instance.ClearBonusStage(Player.Instance.m_BonusStageID, tRewardList, ShowBonusResult);
			}
			else
			{
				//更新畫面額外計數

				m_StoryMoneyText.text = tempMoney.ToString();
				m_StoryDiamondText.text = tempDiamond.ToString();
				m_StoryRankText.text = tempRank.ToString();
				m_StoryPointText.text = (tempPoint % 100).ToString() + "/100";
				m_StoryPointSlider.value = (float)(tempPoint % 100) / (float)100;

				//等待回應
				m_isWaitReceive = true;
				m_WaitReceiveTime = 5.0f;


				//方便送出資料包
				Packet.AskSingleStageRewardClearance tempData = new Packet.AskSingleStageRewardClearance();

				// The current stage identifier is converted to its numeric form for the request.
				tempData.stage_id = IDConverter.GetNumericID(Player.Instance.m_CurrentPlayingStage);
				tempData.use_item_data.Clear();

				// Bonus1 stages send no dice item.
				if (m_StageData.GetStagePlayKind() != StagePlayKind.Bonus1)
				{
					//強制釋出骰子 BONUS1不使用
					Packet.UserItem tempDiceItem = Player.Instance.m_RemoteData.user_item.Find(x => x.item_code == Player.Instance.m_LocalData.m_CurrentTeam.dice_code);
					if (tempDiceItem != null)
					{
						Packet.UserItem tempCache = new Packet.UserItem();

						tempCache.account_sid = tempDiceItem.account_sid;
						tempCache.create_date = tempDiceItem.create_date;
						tempCache.expire_date = tempDiceItem.expire_date;
						tempCache.item_code = tempDiceItem.item_code;
						tempCache.item_status = tempDiceItem.item_status;
						tempCache.item_type = tempDiceItem.item_type;
						tempCache.ComposeKey = tempDiceItem.ComposeKey;
						tempCache.take_status = tempDiceItem.take_status;
						tempCache.item_amount = 1;

						tempData.use_item_data.Add(tempCache);
					}
				}

				// A win sends the final score and the support item, and its reply goes to
				// ShowSinglePassResult.
				if (m_isPlayerWin)
				{
					//重新設定當前分數
					m_NowScore = m_ScoreProc.GetNowScore();
					// The integer score is divided by the float timer, so the rate keeps its
					// fraction. For example, 1000 / 1.5 ≈ 666.7 per second.
					m_AddScoreInterval = (float)(m_NowScore / m_WaitAddScoreTime);

					int tFinalScore = m_ScoreProc.GetFinalScore();
					// The server gets the processor's final score, not the base score being
					// animated.
					tempData.stage_score = tFinalScore;

					//是否有啟用通訊中斷加強道具，有以後釋放，沒有就算了
					if (StageManager.Instance.m_StageData.IsDisconnectUseItem())
					{
						Packet.UserItem tempSupportItem = Player.Instance.m_RemoteData.user_item.Find(x => x.item_code == Player.Instance.m_LocalData.m_CurrentTeam.item_code);
						if (tempSupportItem != null)
						{
							Packet.UserItem tempCache = new Packet.UserItem();

							tempCache.account_sid = tempSupportItem.account_sid;
							tempCache.create_date = tempSupportItem.create_date;
							tempCache.expire_date = tempSupportItem.expire_date;
							tempCache.item_code = tempSupportItem.item_code;
							tempCache.item_status = tempSupportItem.item_status;
							tempCache.item_type = tempSupportItem.item_type;
							tempCache.ComposeKey = tempSupportItem.ComposeKey;
							tempCache.take_status = tempSupportItem.take_status;
							tempCache.item_amount = 1;

							tempData.use_item_data.Add(tempCache);
						}
					}

					SocketNetManager.Instance.RequestSingleStageReward(tempData, ShowSinglePassResult);
				}
				else
				{
					// A loss reports a score of 0, and its reply goes to ShowSingleFailResult.
					tempData.stage_score = 0;

					//是否有啟用通訊中斷加強道具，有以後釋放，沒有就算了
					if (StageManager.Instance.m_StageData.IsDisconnectUseItem())
					{
						Packet.UserItem tempSupportItem = Player.Instance.m_RemoteData.user_item.Find(x => x.item_code == Player.Instance.m_LocalData.m_CurrentTeam.item_code);
						if (tempSupportItem != null)
						{
							Packet.UserItem tempCache = new Packet.UserItem();

							tempCache.account_sid = tempSupportItem.account_sid;
							tempCache.create_date = tempSupportItem.create_date;
							tempCache.expire_date = tempSupportItem.expire_date;
							tempCache.item_code = tempSupportItem.item_code;
							tempCache.item_status = tempSupportItem.item_status;
							tempCache.item_type = tempSupportItem.item_type;
							tempCache.ComposeKey = tempSupportItem.ComposeKey;
							tempCache.take_status = tempSupportItem.take_status;
							tempCache.item_amount = 1;

							tempData.use_item_data.Add(tempCache);
						}
					}

					// The same support-item release as on a win, with the failure callback.
					SocketNetManager.Instance.RequestSingleStageReward(tempData, ShowSingleFailResult);
				}
			}
		}
	}

	/// <summary>
	/// Plays the button-reveal animation on the board for the current mode. The story board uses
	/// different triggers for a win and a loss.
	/// </summary>
	public void PlayResultBoardButton(bool isPlayerWin, bool isVersus)
	{
		if (isVersus)
		{
			m_VersusAnimator.SetTrigger("Btn");
		}
		else
		{
			if (m_StageData.GetStagePlayKind() == StagePlayKind.Bonus2)
			{
				m_BonusAnimator.SetTrigger("Btn");
			}
			else
			{
				if (isPlayerWin)
				{
					m_StoryAnimator.SetTrigger("Btn_Win");
				}
				else
				{
					m_StoryAnimator.SetTrigger("Btn_Lose");
				}
			}
		}
	}

	/// <summary>
	/// Plays the Out animation on the board for the current mode, chosen the same way as above.
	/// </summary>
	public void CloseResultBoard(bool isVersus)
	{
		if (isVersus)
		{
			m_VersusAnimator.SetTrigger("Out");
		}
		else
		{
			if (m_StageData.GetStagePlayKind() == StagePlayKind.Bonus2)
			{
				m_BonusAnimator.SetTrigger("Out");
			}
			else
			{
				m_StoryAnimator.SetTrigger("Out");
			}
		}
	}

	//重新開始
	public void RestartClick()
	{
		// Asks the stage data to restart the current stage.
		m_StageData.SetStageRestart(true);
	}

	//下一關
	public void NextStageClick()
	{
		// Asks the stage data to move to the next stage.
		m_StageData.Go2NextStage(true);
	}

	/// <summary>
	/// True once the sequence reaches its last step, or right away after a story loss.
	/// </summary>
	public bool IsResultPlayEnd()
	{
		return m_isResultFinish;
	}

	public bool IsQuitWaitReceive()
	{
		return m_isQuitWaitReceive;
	}

	/// <summary>
	/// Must be called before PlayResultBoardUI, which reads this value when building the request.
	/// </summary>
	public void SetWinner(bool isPlayer)
	{
		m_isPlayerWin = isPlayer;
	}

	/// <summary>
	/// True only after a story win reply has been received.
	/// </summary>
	public bool IsPassStage()
	{
		return m_isPassStage;
	}

	public void PressScrollRect()
	{
		m_isRectDrap = true;
	}

	public void ReleaseScrollRect()
	{
		m_isRectDrap = false;
	}

	/// <summary>
	/// True unless the scroll area is being pressed, so a release that ends a drag is not read as
	/// leaving.
	/// </summary>
	public bool IsLeaveResult()
	{
		return !m_isRectDrap;
	}
}
