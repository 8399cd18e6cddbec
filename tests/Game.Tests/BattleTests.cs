using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The single-player battle against the AI: the stage started from the lobby's story map (2201/2202),
/// played through BattleStage's phases to the result (2211/2212) and back to the lobby map.
/// </summary>
public class BattleTests : LoggedInTest
{
    GameServer.Account m_Account;

    static LobbyStage Lobby { get { return StageManager.Instance.m_LobbyStage; } }
    static UILobby UI { get { return UIManager.Instance.m_UILobby; } }
    static bool At(LobbyStage.PhaseList phase) { return Lobby != null && Lobby.m_CurrentPhase == phase; }

    // As the player starts a stage: the story page, the map's first stage (button 1), the team's start button.
    BattleStage StartStage(Action atMainMenu = null, int button = 1)
    {
        s_Trace = s_Last = "";
        m_Account = Login(TutorialProgress.TutorialProgressComplete);
        Assert.True(Host.RunUntil(() => At(LobbyStage.PhaseList.MainMenu), 30f));
        if (atMainMenu != null) atMainMenu();
        LobbyTests.Tap(UIMainPageButton.PageList.Story);
        Assert.True(Host.RunUntil(() => At(LobbyStage.PhaseList.BrowseMap) && !UI.m_UIMapPanel.IsInStroyAnim(), 20f));
        UI.m_UIMapPanel.m_UIWorldRoot.m_StageButtonAry[button].m_ButtonComponent.onClick.Invoke();
        Assert.True(Host.RunUntil(() => At(LobbyStage.PhaseList.SelectTeamStory), 20f));
        LobbyTests.Click(UI.m_UISelectTeamPanel, "StartButton");
        Assert.True(Host.RunUntil(() => StageManager.Instance.m_BattleStage != null, 20f));
        return StageManager.Instance.m_BattleStage;
    }

    static StagePhaseList Phase { get { return StageManager.Instance.m_StageData.GetCurrentPhase(); } }

    // The player's flip, as BattleStage's PlayerTurnStart input handler makes it on a covered orb it hits.
    static void Flip(OrbSE orb)
    {
        StageData data = StageManager.Instance.m_StageData;
        data.GetPlayer().SelectOrb(orb);
        data.AddSendOrb(orb.m_OrbID);
    }

    // One frame of the player's part: in its turn, when the handler would take a tap, a covered orb is
    // flipped, the second matching the first picked (match) or not.
    static float s_NextTap;
    static void PlayerTaps(bool match)
    {
        StageData data = StageManager.Instance.m_StageData;
        if (data == null || Phase != StagePhaseList.PlayerTurnStart || !data.IsPlayerTurn() || !data.CanTurnOrbFlag()
            || data.IsItemShow() || data.IsInPause() || data.GetPlayer().m_PlayerCurrentSelectOrb.Count >= 2 || Time.time < s_NextTap) return;
        var picked = data.GetPlayer().m_PlayerCurrentSelectOrb;
        OrbSE orb = Array.Find(data.GetOrbManager().m_OrbAry, o => o.CurrentState == OrbSE.OrbStateList.Covered && !picked.Contains(o)
            && (picked.Count == 0 || (o.OrbType == picked[0].OrbType) == match));
        orb = orb ?? Array.Find(data.GetOrbManager().m_OrbAry, o => o.CurrentState == OrbSE.OrbStateList.Covered && !picked.Contains(o));
        if (orb == null) return;
        s_NextTap = Time.time + 0.2f;
        Flip(orb);
    }

    // The phases seen (phase, side P/E, action points, c while orbs can be turned), for a failure's message.
    static string s_Trace = "", s_Last = "";
    static void Trace()
    {
        StageData d = StageManager.Instance.m_StageData;
        if (d == null || d.GetPlayer() == null || d.GetEnemy() == null || d.GetOrbManager() == null) return;
        string now = Phase + (d.IsPlayerTurn() ? "P" : "E") + d.GetActivePlayer().m_CurrentActionPoint + (d.CanTurnOrbFlag() ? "c" : "") + "[" + d.GetPlayer().m_CurrentHealthPoint + "/" + d.GetPlayer().m_NeedSubHealth + "," + d.GetEnemy().m_CurrentHealthPoint + "/" + d.GetEnemy().m_NeedSubHealth + " cov" + Array.FindAll(d.GetOrbManager().m_OrbAry, o => o.CurrentState == OrbSE.OrbStateList.Covered).Length + "]";
        if (now != s_Last) s_Trace += " " + (s_Last = now);
    }

    static bool Play(Func<bool> until, float seconds, bool match = true)
    {
        return Host.RunUntil(() => { PlayerTaps(match); Trace(); return until(); }, seconds);
    }

    [Fact]
    public void StagePlayedToResultAndBackToMap()
    {
        // The player's dice outroll the enemy's, so the race of hits ends with the player's win.
        StartWithDice(new[] { 5, 5, 5, 5, 5, 5 }, new[] { 2, 2, 2, 2, 2, 2 });
        Assert.Equal("0101", Player.Instance.m_CurrentPlayingStage);
        int gold = m_Account.User.account_gold;
        Assert.True(Host.RunUntil(() => StageManager.Instance.m_StageData != null && Phase == StagePhaseList.PlayerTurnStart, 60f), "phase " + Phase);
        // The side whose turn it is spends action points on its flips: the player's flips, or the AI's (AIProcess.Update).
        PlayerCharacter side = StageManager.Instance.m_StageData.GetActivePlayer();
        int points = side.m_CurrentActionPoint;
        Assert.True(Play(() => side.m_CurrentActionPoint < points, 60f), s_Trace);
        // The player always flips matching pairs: the rounds go on (orbs covered again, SetOrbs) until the enemy falls.
        Assert.True(Play(() => Phase == StagePhaseList.GameOver, 900f), s_Trace);
        StageData data = StageManager.Instance.m_StageData;
        Assert.True(data.GetEnemy().m_CurrentHealthPoint - data.GetEnemy().m_NeedSubHealth <= 0 && data.GetPlayer().m_CurrentHealthPoint > 0, s_Trace);
        // UIResult sends the final score (2211); the answer (2212) records the stage and its gold, and marks it passed.
        // Untouched, the board plays every timed step (about 10 s; its HP and AP steps add to the process's score).
        int score = StageManager.Instance.m_ScoreProcess.GetFinalScore();
        UIResult result = UIManager.Instance.m_UIBattle.m_UIResult;
        Assert.False(Host.RunUntil(() => result.IsResultPlayEnd(), 8f));
        Assert.True(Host.RunUntil(() => result.IsResultPlayEnd(), 60f));
        Assert.True(result.IsPassStage());
        Packet.MapStage cleared = m_Account.User.map_stage.Find(m => m.map_id == IDConverter.GetNumericID("0101"));
        Assert.Equal(score, cleared.map_score);
        Assert.True(score >= GameServer.ClearScore, "score " + score);
        Assert.Equal(gold + 110, m_Account.User.account_gold);  // S01 row 1: play 10 + pass 100
        // A tap leaves the result; Release takes the player back to the lobby map, the next stage open.
        Assert.True(Host.RunUntil(() => { Host.Click(); return Phase == StagePhaseList.Release; }, 30f));
        Assert.True(Host.RunUntil(() => At(LobbyStage.PhaseList.BrowseMap), 60f));
        Assert.True(UI.m_UIMapPanel.m_UIWorldRoot.m_StageButtonAry[2].m_ButtonComponent.interactable);
    }

    [Fact]
    public void StoryStage0103IsPlayedToItsEnd()
    {
        // Story stage 3, open once the two before it are cleared: the AI reads its stage's row of AISingleSetting.
        StartWithDice(new[] { 5, 5, 5, 5, 5, 5 }, new[] { 2, 2, 2, 2, 2, 2 }, () =>
        {
            for (int i = 1; i <= 2; i++) m_Account.User.map_stage.Add(new Packet.MapStage { map_id = 1101000 + i, map_score = GameServer.ClearScore });
        }, 3);
        Assert.Equal("0103", Player.Instance.m_CurrentPlayingStage);
        Assert.True(Play(() => Phase == StagePhaseList.GameOver, 900f), s_Trace);
        UIResult result = UIManager.Instance.m_UIBattle.m_UIResult;
        Assert.True(Host.RunUntil(() => result.IsResultPlayEnd(), 60f), s_Trace);
        Assert.True(m_Account.User.map_stage.Find(m => m.map_id == 1101003).map_score > 0);
    }

    [Fact]
    public void ThePlayerThrowsTheDiceByATapBeforeItsTimeout()
    {
        StartStage();
        // The throw's prompt shows once the player's die turns (UIDiceShake, 3 s before it throws on its own);
        // a tap in the middle of the screen, released in the next frame, throws it and the prompt goes.
        Animator prompt = null;
        Assert.True(Host.RunUntil(() => UIManager.Instance.m_UIBattle != null && (prompt = UIManager.Instance.m_UIBattle.m_LeftDiceMsg.m_Animator).GetBool("Msg"), 60f));
        float shown = Time.time;
        Host.Click(position: new Vector3(Screen.width / 2, Screen.height / 2, 0));
        Assert.True(Host.RunUntil(() => !prompt.GetBool("Msg"), 5f));
        Assert.True(Time.time - shown < 0.5f, "thrown after " + (Time.time - shown));
    }

    // True when the player's turn would take a tap (as PlayerTaps checks), without tapping.
    static bool PlayerCanTap()
    {
        StageData data = StageManager.Instance.m_StageData;
        return data != null && data.GetPlayer() != null && Phase == StagePhaseList.PlayerTurnStart && data.IsPlayerTurn() && data.CanTurnOrbFlag()
            && !data.IsItemShow() && !data.IsInPause() && data.GetPlayer().m_PlayerCurrentSelectOrb.Count == 0;
    }

    // The player flips two covered orbs, of one type (match) or of two; returns them.
    static OrbSE[] FlipPair(bool match)
    {
        Assert.True(Host.RunUntil(() => { Trace(); return PlayerCanTap(); }, 120f), s_Trace);
        OrbSE[] orbs = StageManager.Instance.m_StageData.GetOrbManager().m_OrbAry;
        foreach (OrbSE a in orbs)
        {
            OrbSE b = Array.Find(orbs, o => o != a && o.CurrentState == OrbSE.OrbStateList.Covered && (o.OrbType == a.OrbType) == match);
            if (a.CurrentState != OrbSE.OrbStateList.Covered || b == null) continue;
            Flip(a);
            Host.RunFor(0.2f);
            Flip(b);
            return new[] { a, b };
        }
        return null;
    }

    [Fact]
    public void AMatchingPairIsTakenAndAMismatchIsCoveredAgainBothHitting()
    {
        StartStage();
        PlayerCharacter player = null, enemy = null;
        Assert.True(Host.RunUntil(() => StageManager.Instance.m_StageData != null && (player = StageManager.Instance.m_StageData.GetPlayer()) != null, 60f));
        Assert.True(Host.RunUntil(() => { Trace(); return PlayerCanTap(); }, 120f), s_Trace);
        enemy = StageManager.Instance.m_StageData.GetEnemy();
        int hp = enemy.m_CurrentHealthPoint, points = player.m_CurrentActionPoint;
        OrbSE[] pair = FlipPair(true);
        // A pair is taken off the field and gives one action point back (two flips, one back); its pet hits the enemy.
        Assert.True(Host.RunUntil(() => pair[1].CurrentState == OrbSE.OrbStateList.Disabled, 10f));
        Assert.Equal(OrbSE.OrbStateList.Disabled, pair[0].CurrentState);
        Assert.Equal(points - 1, player.m_CurrentActionPoint);
        Assert.True(Host.RunUntil(() => enemy.m_CurrentHealthPoint < hp, 10f));
        // A mismatch is covered again, and the hero hits.
        hp = enemy.m_CurrentHealthPoint;
        pair = FlipPair(false);
        Assert.True(Host.RunUntil(() => enemy.m_CurrentHealthPoint < hp, 10f));
        Assert.True(Host.RunUntil(() => Array.TrueForAll(pair, o => o.CurrentState == OrbSE.OrbStateList.Covered), 10f));
    }

    [Fact]
    public void TheAITakesItsTurn()
    {
        StartStage();
        StageData data = null;
        // The player flips matching pairs in its turns; in the enemy's, AIProcess flips on its own and the player's HP falls.
        Assert.True(Play(() => (data = StageManager.Instance.m_StageData) != null && Phase == StagePhaseList.PlayerTurnStart
            && !data.IsPlayerTurn() && data.CanTurnOrbFlag(), 300f), s_Trace);
        PlayerCharacter enemy = data.GetEnemy();
        int points = enemy.m_CurrentActionPoint, hp = data.GetPlayer().m_CurrentHealthPoint;
        int covered = data.GetOrbManager().CheckCoverdOrbCount();
        Assert.True(Host.RunUntil(() => enemy.m_CurrentActionPoint < points && data.GetOrbManager().CheckCoverdOrbCount() < covered, 30f));
        Assert.True(Host.RunUntil(() => data.GetPlayer().m_CurrentHealthPoint < hp, 30f));
    }

    // The stage started with the dice faces set after Initial (which fills them from the teams), before the first roll.
    StageData StartWithDice(int[] playerFaces, int[] enemyFaces, Action atMainMenu = null, int button = 1)
    {
        StartStage(atMainMenu, button);
        StageData data = null;
        Assert.True(Host.RunUntil(() => (data = StageManager.Instance.m_StageData) != null && Phase == StagePhaseList.CameraZoomIn, 60f), "phase " + Phase);
        data.GetPlayer().m_DicePoint = playerFaces;
        data.GetEnemy().m_DicePoint = enemyFaces;
        return data;
    }

    [Fact]
    public void TheFirstRollDecidesWhoStartsAndTheDiceAddActionPoints()
    {
        // The player's faces beat the enemy's (1 or 3): the player starts, its roll (4) its action points.
        StageData data = StartWithDice(new[] { 4, 4, 4, 4, 4, 4 }, new[] { 1, 1, 1, 1, 1, 3 });
        Assert.True(Host.RunUntil(() => { Trace(); return PlayerCanTap(); }, 120f), s_Trace);
        Assert.True(data.IsPlayerTurn());
        Assert.Equal(4, data.GetPlayer().m_CurrentActionPoint);
        // Two mismatches spend the four points and end the turn; the enemy's roll of 1 counts as its first face above 1.
        FlipPair(false);
        FlipPair(false);
        Assert.True(Host.RunUntil(() => { Trace(); return !data.IsPlayerTurn() && data.GetEnemy().m_CurrentActionPoint > 0; }, 60f), s_Trace);
        Assert.Equal(3, data.GetEnemy().m_CurrentActionPoint);
    }

    [Fact]
    public void TheDiceItemIsUsedInThePlayersTurnAndAddsItsRoll()
    {
        int item = IDConverter.GetNumericID("I04001");
        // The team carries the dice item, one held (a new account's own).
        StageData data = StartWithDice(new[] { 3, 3, 3, 3, 3, 3 }, new[] { 2, 2, 2, 2, 2, 2 }, () =>
            Player.Instance.m_LocalData.m_CurrentTeam.item_code = item);
        Assert.True(Host.RunUntil(() => { Trace(); return PlayerCanTap(); }, 120f), s_Trace);
        PlayerCharacter player = data.GetPlayer();
        Assert.Equal(3, player.m_CurrentActionPoint);
        // Its button in the player's turn: the item's show, then WaitItemEffect rolls the plain die, faces 3 to 6 (ItemDice).
        UIItem button = (UIItem)UnityEngine.Object.FindObjectOfType(typeof(UIItem));
        Assert.True(Host.RunUntil(() => { button.GetComponent<Button>().onClick.Invoke(); Trace(); return player.m_isItemUsed; }, 10f));
        Assert.True(Host.RunUntil(() => { Trace(); return Phase == StagePhaseList.WaitItemEffect; }, 10f), s_Trace);
        Assert.True(Host.RunUntil(() => { Trace(); return PlayerCanTap(); }, 30f), s_Trace);
        Assert.InRange(player.m_CurrentActionPoint, 3 + 3, 3 + 6);
    }

    [Fact]
    public void TheBonusEggStageIsPlayedToItsResultAndBackToTheTeams()
    {
        // As the lobby starts it: the versus page, the team's start, the bonus button (open after enough wins).
        s_Trace = s_Last = "";
        m_Account = Login(TutorialProgress.TutorialProgressComplete);
        Assert.True(Host.RunUntil(() => At(LobbyStage.PhaseList.MainMenu), 30f));
        Host.RunFor(0.5f);
        LobbyTests.Tap(UIMainPageButton.PageList.Versus);
        Assert.True(Host.RunUntil(() => At(LobbyStage.PhaseList.SelectTeam), 20f));
        LobbyTests.Click(UI.m_UISelectTeamPanel, "StartButton");
        Assert.True(Host.RunUntil(() => At(LobbyStage.PhaseList.SelectMatchMode) && UI.m_UINetworkMatchPanel.gameObject.activeInHierarchy, 20f));
        m_Account.User.bonus_stage_opening_info.isOpenBonusStage = true;
        UI.m_UINetworkMatchPanel.gameObject.SetActive(false);
        Player.Instance.m_isOpenBonusStage = true;
        UI.m_UINetworkMatchPanel.gameObject.SetActive(true);
        int gold = m_Account.User.account_gold;
        Array.Find(UI.m_UINetworkMatchPanel.GetComponentsInChildren<Button>(), b => b.name == "BonusButton").onClick.Invoke();
        Assert.True(Host.RunUntil(() => StageManager.Instance.m_BattleStage != null, 30f));
        Assert.Equal("0002", Player.Instance.m_CurrentPlayingStage);
        // The player opens eggs (PlayerCharacter.SelectBonusOrb, as the input handler calls it for Bonus2) until the stage ends.
        float next = 0;
        Assert.True(Host.RunUntil(() =>
        {
            Trace();
            StageData d = StageManager.Instance.m_StageData;
            if (d != null && d.GetPlayer() != null && Phase == StagePhaseList.PlayerTurnStart && d.CanTurnOrbFlag() && !d.IsInPause() && Time.time >= next)
            {
                OrbSE egg = Array.Find(d.GetOrbManager().m_OrbAry, o => o.CurrentState == OrbSE.OrbStateList.Covered);
                if (egg != null)
                {
                    next = Time.time + 0.2f;
                    d.GetPlayer().SelectBonusOrb(egg);
                    d.AddSendOrb(egg.m_OrbID);
                }
            }
            return Phase == StagePhaseList.GameOver;
        }, 300f), "phase " + Phase + s_Trace);
        // UIResult sends the clear (2303/2304) with the rewards collected; the stage is closed and its gold given.
        UIResult result = UIManager.Instance.m_UIBattle.m_UIResult;
        Assert.True(Host.RunUntil(() => result.IsResultPlayEnd(), 60f), s_Trace);
        Assert.False(m_Account.User.bonus_stage_opening_info.isOpenBonusStage);
        Assert.True(m_Account.User.account_gold > gold, "gold " + m_Account.User.account_gold);
        // A tap leaves the result; Release goes back to the team select.
        Assert.True(Host.RunUntil(() => { Host.Click(); return Phase == StagePhaseList.Release; }, 30f));
        Assert.True(Host.RunUntil(() => At(LobbyStage.PhaseList.SelectTeam), 60f));
        // The start's reply (2302) told the client the stage closed: the match page offers the versus modes again.
        LobbyTests.Click(UI.m_UISelectTeamPanel, "StartButton");
        Assert.True(Host.RunUntil(() => At(LobbyStage.PhaseList.SelectMatchMode) && UI.m_UINetworkMatchPanel.gameObject.activeInHierarchy, 20f));
        Assert.False(UI.m_UINetworkMatchPanel.m_BonusButtonObj.activeSelf);
    }

    [Fact]
    public void TheTimedBossStageIsPlayedToItsResultAndBackToTheMap()
    {
        // Story stage 6 (S01 row 6, Bonus1), open once the five before it are cleared: the team's five against one boss.
        StartStage(() => { for (int i = 1; i <= 5; i++) m_Account.User.map_stage.Add(new Packet.MapStage { map_id = 1101000 + i, map_score = GameServer.ClearScore }); }, 6);
        Assert.Equal("0106", Player.Instance.m_CurrentPlayingStage);
        int gold = m_Account.User.account_gold;
        Assert.True(Host.RunUntil(() => StageManager.Instance.m_StageData != null && Phase == StagePhaseList.PlayerTurnStart, 60f), "phase " + Phase);
        StageData data = StageManager.Instance.m_StageData;
        Assert.Equal(StagePlayKind.Bonus1, data.GetStagePlayKind());
        Assert.Equal(5, data.GetPlayer().m_OwnedCharacter.Length);
        Assert.Single(data.GetEnemy().m_OwnedCharacter);
        // The player flips matching pairs against the round's clock until the boss falls.
        Assert.True(Play(() => Phase == StagePhaseList.GameOver, 300f), s_Trace);
        // UIResult sends the score as a story stage's (2211); the answer records the stage and its gold.
        UIResult result = UIManager.Instance.m_UIBattle.m_UIResult;
        Assert.True(Host.RunUntil(() => result.IsResultPlayEnd(), 60f), s_Trace);
        Assert.True(result.IsPassStage(), s_Trace);
        Assert.True(m_Account.User.map_stage.Find(m => m.map_id == 1101006).map_score > 0);
        Assert.Equal(gold + 110, m_Account.User.account_gold);  // S01 row 6: play 10 + pass 100
        // A tap leaves the result; Release takes the player back to the lobby map.
        Assert.True(Host.RunUntil(() => { Host.Click(); return Phase == StagePhaseList.Release; }, 30f));
        Assert.True(Host.RunUntil(() => At(LobbyStage.PhaseList.BrowseMap), 60f));
    }

    // One pair of the given orb type flipped by the player; returns the HP it takes from the enemy once its hit lands.
    static int PairDamage(int type)
    {
        Assert.True(Host.RunUntil(() => { Trace(); return PlayerCanTap(); }, 120f), s_Trace);
        PlayerCharacter enemy = StageManager.Instance.m_StageData.GetEnemy();
        int hp = enemy.m_CurrentHealthPoint;
        OrbSE[] pair = Array.FindAll(StageManager.Instance.m_StageData.GetOrbManager().m_OrbAry, o => o.CurrentState == OrbSE.OrbStateList.Covered && (int)o.OrbType == type);
        Flip(pair[0]);
        Host.RunFor(0.2f);
        Flip(pair[1]);
        Assert.True(Host.RunUntil(() => { Trace(); return enemy.m_CurrentHealthPoint < hp && enemy.m_NeedSubHealth == 0; }, 20f), s_Trace);
        return hp - enemy.m_CurrentHealthPoint;
    }

    /// <summary>A skill set on a character before the battle starts, as StageData appends a stage's skill: at the battle's start, every round.</summary>
    static SkillSetting GiveSkill(Character owner, SkillID id, SkillActiveTiming timing)
    {
        var skillObj = new GameObject(id.ToString());
        skillObj.transform.SetParent(owner.transform);
        var skill = skillObj.AddComponent<SkillSetting>();
        skill.m_ID = id;
        skill.m_TriggerTiming = SkillTriggerTiming.BattleStart;
        skill.m_ActiveTiming = timing;
        skill.m_ValidRound = SKillValidRound.Round_Every;
        skill.m_ActiveCountInRound = SkillActiveCount.Count_Unlimit;
        owner.m_NormalSkillAry = new SkillBase[] { skill };
        return skill;
    }

    [Fact]
    public void TheLowHPAttackBuffRaisesItsPetsPairDamage()
    {
        StageData data = StartWithDice(new[] { 4, 4, 4, 4, 4, 4 }, new[] { 1, 1, 1, 1, 1, 3 });
        // Before the battle starts, the pet of orb type 0 gets the skill, as StageData appends a stage's skill to a
        // captain: +50% attack while its side's HP is below half (AddAtkAtLowHpBuff in ratio mode).
        Character pet = data.GetPlayer().m_OwnedCharacter[1];
        SkillSetting skill = GiveSkill(pet, SkillID.AddAtkAtLowHP, SkillActiveTiming.Attacking);
        var setting = (SkillBase.Setting)typeof(SkillBase).GetField("m_Setting", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(skill);
        setting.affectValuesIsRatio = true;
        setting.affectValues.AddRange(new[] { 0.5f, 50f });
        Assert.True(Host.RunUntil(() => { Trace(); return PlayerCanTap(); }, 120f), s_Trace);
        Assert.Equal(pet.m_AttackPointValue, data.GetPlayer().m_OwnedCharacter[2].m_AttackPointValue);
        // At a quarter of its HP, the player's pair of type 1 hits as before; type 0's pet hits half as hard again.
        data.GetPlayer().m_CurrentHealthPoint = data.GetPlayer().m_GamePlayerInfo.maxHealthPoint / 4;
        int plain = PairDamage(1);
        int raised = PairDamage(0);
        Assert.Equal((int)(plain * 1.5f), raised);
    }

    [Fact]
    public void TheSleepDebuffKeepsASleepingPetsPairFromHitting()
    {
        StageData data = StartWithDice(new[] { 4, 4, 4, 4, 4, 4 }, new[] { 1, 1, 1, 1, 1, 3 });
        // Before the battle starts, the enemy's captain gets a skill putting one of the other side's pets to sleep
        // at the battle's start (SkillSetting Sleeping, SleepDebuff on the player).
        SkillSetting skill = GiveSkill(data.GetEnemy().m_OwnedCharacter[0], SkillID.Sleeping, SkillActiveTiming.TurnPair);
        typeof(SkillBase).GetField("m_AffectSide", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(skill, SkillBase.SideID.OppositeSide);
        Assert.True(Host.RunUntil(() => { Trace(); return PlayerCanTap(); }, 120f), s_Trace);
        Character[] pets = data.GetPlayer().m_OwnedCharacter;
        int asleep = Array.FindIndex(pets, c => c.isActionSealed);
        Assert.Equal(1, Array.FindAll(pets, c => c.isActionSealed).Length);
        Assert.True(asleep >= 1);
        // The sleeping pet's pair is taken but does not hit; another pet's pair does.
        PlayerCharacter enemy = data.GetEnemy();
        int hp = enemy.m_CurrentHealthPoint;
        OrbSE[] pair = Array.FindAll(data.GetOrbManager().m_OrbAry, o => (int)o.OrbType == asleep - 1);
        Flip(pair[0]);
        Host.RunFor(0.2f);
        Flip(pair[1]);
        Assert.True(Host.RunUntil(() => { Trace(); return pair[1].CurrentState == OrbSE.OrbStateList.Disabled && PlayerCanTap(); }, 20f), s_Trace);
        Assert.Equal(hp, enemy.m_CurrentHealthPoint);
        Assert.True(PairDamage(asleep % 4) > 0);
    }
}
