/*
 * Groups the SkillBase components found under this object and passes trigger, check and round-end
 * calls on to them. It calls either all of them or, when random triggering is on, one skill picked
 * from a battle random value. Start fills the skill list once, so calls made before Start reach no
 * skill. In random mode, Active picks a skill and remembers it, and later Check and RoundEnd calls
 * go only to that skill. The owning Character and player are found up the hierarchy on first read
 * and cached, and setting the player pushes it into each listed skill.
 */
using System.Collections.Generic;

using UnityEngine;

public class CustomSkillSetting : MonoBehaviour {
	[SerializeField]
	private bool _randomTrigger = false;
	private SkillBase _randomSkill;

	public string diceID = "D00001";

	private Character _ownedCharacterCache;
	[HideInInspector]
	public Character OwnedCharacter {
		get {
			// The hierarchy search runs only while the cache is null, so it repeats on each read
			// until a Character is found.
			if (_ownedCharacterCache == null) {
				_ownedCharacterCache = gameObject.GetComponentInParent<Character>();
			}
			return _ownedCharacterCache;
		}
		set {
			_ownedCharacterCache = value;
		}
	}

	private PlayerCharacter _activePlayerCache;
	[HideInInspector]
	public PlayerCharacter ActivePlayer {//for role's pet
		get {
			if (_activePlayerCache == null) {
				PlayerCharacter localPlayer = MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer();

				// When an owning Character exists, the search for the player starts from that
				// character, so a pet finds the player above it; otherwise it starts from this
				// object.
				if (OwnedCharacter != null) {
					_activePlayerCache = gameObject.GetComponentInParent<Character>().GetComponentInParent<PlayerCharacter>();
				}
				else {
					_activePlayerCache = gameObject.GetComponentInParent<PlayerCharacter>();
				}
			}
			return _activePlayerCache;
		}
		set {
			_activePlayerCache = value;
			// Only skills already collected by Start receive the new player; setting it before
			// Start reaches none.
			foreach (var skill in _skillList) {
				skill.m_ActivePlayer = _activePlayerCache;
			}
		}
	}

	private List<SkillBase> _skillList = new List<SkillBase>();

	private void Start() {
		var list = gameObject.GetComponentsInChildren<SkillBase>();
		this._skillList.AddRange(list);
	}

	public List<SkillID> GetSkillIDFromChild() {
		// Unlike GetSkillID, this searches the children at call time, so it works before Start and
		// sees skills added since.
		SkillBase[] SkillComponents = gameObject.GetComponentsInChildren<SkillBase>();
		List<SkillID> RtnValue_skills = new List<SkillID>();
		foreach (var item in SkillComponents) {
			RtnValue_skills.Add(item.m_ID);
		}
		return RtnValue_skills;
	}

	private void OnDestroy() {
		this._randomSkill = null;
		this._ownedCharacterCache = null;
		this._skillList.Clear();
	}

	public List<SkillID> GetSkillID() {
		List<SkillID> RtnValue_skills = new List<SkillID>();
		foreach (var skill in _skillList) {
			RtnValue_skills.Add(skill.m_ID);
		}
		return RtnValue_skills;
	}

	private SkillBase GetRandomSkill() {
		int cur = BattleStage.Instance.GetRandomValue();

		Dictionary<int, SkillBase> dict = new Dictionary<int, SkillBase>();

		// Splits 0 to 100 into equal slots and places each skill at a slot's centre. With 3
		// skills, step is 33 and the keys are 16, 49 and 82, so a random value of 60 lands nearest
		// 49 and picks the second skill. With no skills the integer division throws.
		int step = 100 / this._skillList.Count;
		int value = (int)(step * 0.5f);

		for (int i = 0; i < _skillList.Count; ++i) {
			dict.Add(value + step*i, _skillList[i]);
		}

		SkillBase result = null;
		int distance = int.MaxValue;
		foreach (var pair in dict) {
			int d = Mathf.Abs(pair.Key - cur);
			// Strict less-than keeps the earlier skill when two keys are equally close.
			if (d < distance) {
				distance = d;
				result = pair.Value;
			}
		}
		return result;
	}

	public void Active(SkillTriggerTiming timing, SkillBase.CheckSkillData data = null) {
		if (_randomTrigger) {
			SkillBase skill = GetRandomSkill();
			if(skill == null) {
				return;
			}
			// The previous pick is disabled before the new pick replaces it.
			if(_randomSkill != null) {
				this._randomSkill.enabled = false;
			}
			_randomSkill = skill;
			_randomSkill.Active(timing, data);
		} else {
			foreach (var skill in _skillList) {
				skill.Active(timing, data);
			}
		}
	}
	public void Check(SkillActiveTiming timing, SkillBase.CheckSkillData data = null) {
		if (_randomTrigger) {
			// Until the first random Active has chosen a skill, checks do nothing.
			if(_randomSkill == null) {
				return;
			}
			_randomSkill.Check(timing, data);
		} else {
			foreach (var skill in _skillList) {
				skill.Check(timing, data);
			}
		}
	}
	public void RoundEnd() {
		if (_randomTrigger) {
			if(_randomSkill == null) {
				return;
			}
			_randomSkill.RoundEnd();
		} else {
			foreach (var skill in _skillList) {
				skill.RoundEnd();
			}
		}
	}
}
