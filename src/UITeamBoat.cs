using UnityEngine;
using System.Collections;
using Packet;

/// <summary>
/// Shows one team on a boat: captain and four pets in five seats, plus optional item, orb and dice
/// models, each parented under its own transform.
/// </summary>
public class UITeamBoat : MonoBehaviour
{
	[Header("Runtime Ref.")]
	public Player					m_Player;
	public ModelManager				m_ModelManager;
	public team						m_CurrentPresentTeam;
	
	[Header("Editor Ref.")]
	public Animator					m_ItemAnimator;
	public Animator					m_ItemBGAnimator;
	public Transform				m_ItemTransform;
	public Animator					m_OrbAnimator;
	public Animator					m_OrbBGAnimator;
	public Transform				m_OrbTransform;
	public Animator					m_DiceAnimator;
	public Animator					m_DiceBGAnimator;
	public Transform				m_DiceTransform;
	public Animator[]				m_CharacterAnimator;
	public Transform[]				m_CharacterTransform;
	public Animator[]				m_CharacterBGAnimator;
	public SpriteRenderer			m_BoatNumSpriteRenderer;

	private void Awake()
	{
		m_Player		= MonoSingleton<Player>.Instance;
		m_ModelManager	= MonoSingleton<ModelManager>.Instance;
	}

	private void OnEnable()
	{
		// Re-enabling replays the hero entrance on any character still seated, since each seat's
		// model holds its own Animator.
		foreach(Transform _CharacterTransform in m_CharacterTransform)
		{
			Animator _Animator = _CharacterTransform.GetComponentInChildren<Animator>();
			if(_Animator != null)
				_Animator.SetBool("Hero_In", true);			
		}
	}

	private void OnDisable()
	{
		// Disabling drops every model and forgets the team, so the next SetTeam always reloads
		// even for the same team.
		ReleaseAllModel();
		m_CurrentPresentTeam = null;
	}

	public void SetTeam(team _Team)
	{
		// SetTeam can be called before Awake has run, so the singletons are fetched here too.
		if(m_Player == null)
		{
			m_Player		= MonoSingleton<Player>.Instance;
			m_ModelManager	= MonoSingleton<ModelManager>.Instance;
		}

		// Reloads only when the team reference changes; passing the same object again leaves the
		// models as they are.
		if(_Team != null && m_CurrentPresentTeam != _Team)
		{
			m_CurrentPresentTeam	= _Team;
			ReleaseAllModel();
			LoadAllModel();
		}
		else if(_Team == null)
		{
			ReleaseAllModel();
			m_CurrentPresentTeam	= null;
		}
	}

	/// <summary>
	/// Requires m_CurrentPresentTeam set and pet_list holding at least four entries; the seat
	/// transform array needs five.
	/// </summary>
	public void LoadAllModel()
	{
		/*----------------------------------------------------------------
		 * -Make string for target loading.
		 *----------------------------------------------------------------*/

		string[] _CharacterAry = 
		{
			IDConverter.GetStringID(m_CurrentPresentTeam.captain),
			IDConverter.GetStringID(m_CurrentPresentTeam.pet_list[0].pet_code),
			IDConverter.GetStringID(m_CurrentPresentTeam.pet_list[1].pet_code),
			IDConverter.GetStringID(m_CurrentPresentTeam.pet_list[2].pet_code),
			IDConverter.GetStringID(m_CurrentPresentTeam.pet_list[3].pet_code)
		};

		// An item code of zero means no item, so nothing is loaded into the item slot.
		string _ItemID	= m_CurrentPresentTeam.item_code != 0 ? IDConverter.GetStringID(m_CurrentPresentTeam.item_code) : string.Empty;
		string _OrbID	= IDConverter.GetStringID(m_CurrentPresentTeam.bead_code);
		string _DiceID	= IDConverter.GetStringID(m_CurrentPresentTeam.dice_code);

		/*------------------------------------------------------------
		 * -Load and instantiate all of the gameobject for team boat.
		 *------------------------------------------------------------*/

		// Set character into boat.
		for(int i = 0; i < 5; i++)
		{
			// Seat order matters: index 0 is the captain, 1 to 4 are pets in pet_list order.
			m_ModelManager.LoadModelAndSetPositionAndSetHeroInAndSetScaleAndRotate
			(
				_CharacterAry[i],
				m_CharacterTransform[i],
				Vector3.one,
				Vector3.zero,
				false
			);
		}

		// Set item into boat.
		if(!string.IsNullOrEmpty(_ItemID))
		{
			// Instantiate the loaded object.
			GameObject _NewItem = GameObject.Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Item/" + _ItemID)) as GameObject;
			// Change the parent.
			_NewItem.transform.SetParent(m_ItemTransform);
			// Set local position.
			_NewItem.transform.localPosition	= Vector3.zero;
			// Set local scale.
			_NewItem.transform.localScale		= Vector3.one;
			// Set layer.
			_NewItem.SetLayerRecursively(9);

		}

		// Set orb object to boat.
		if(!string.IsNullOrEmpty(_OrbID))
		{
			// Instantiate the loaded object.
			GameObject _NewOrb = GameObject.Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Orb/" + _OrbID + "/" + _OrbID)) as GameObject;
			// Change the parent.
			_NewOrb.transform.SetParent(m_OrbTransform);
			// Set local position.
			_NewOrb.transform.localPosition		= Vector3.zero;
			// Set local scale.
			_NewOrb.transform.localScale		= Vector3.one;
			// Set layer.
			_NewOrb.SetLayerRecursively(9);
		}

		// Set dice object to boat.
		if(!string.IsNullOrEmpty(_DiceID))
		{
			// Instantiate the loaded object.
			GameObject _NewDice = GameObject.Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Dice/" + _DiceID)) as GameObject;
			// Change the parent.
			_NewDice.transform.SetParent(m_DiceTransform);
			// Set local position.
			_NewDice.transform.localPosition	= Vector3.zero;
			// Set local scale.
			_NewDice.transform.localScale		= Vector3.one;
			// Set layer.
			_NewDice.SetLayerRecursively(9);
		}
	}

	/// <summary>
	/// Pass -1 to clear every seat; any other value must be a valid seat index.
	/// </summary>
	public void ReleaseCharacterModel(int _SeatIndex = -1)
	{
		if(_SeatIndex == -1)
		{
			foreach(Transform _CharacterTransform in m_CharacterTransform)
			{
				foreach(Transform _ChildTransform in _CharacterTransform)
				{
					// Destroy is deferred to the end of the frame, so the children are still
					// present while this loop runs.
					Destroy(_ChildTransform.gameObject);
				}
			}
		}
		else
		{
			foreach(Transform _ChildTransform in m_CharacterTransform[_SeatIndex])
			{
				Destroy(_ChildTransform.gameObject);
			}
		}
	}

	public void ReleaseItemModel()
	{
		foreach(Transform _ChildTransform in m_ItemTransform)
		{
			Destroy(_ChildTransform.gameObject);
		}
	}

	public void ReleaseOrbModel()
	{
		foreach(Transform _ChildTransform in m_OrbTransform)
		{
			Destroy(_ChildTransform.gameObject);
		}
	}

	public void ReleaseDiceModel()
	{
		foreach(Transform _ChildTransform in m_DiceTransform)
		{
			Destroy(_ChildTransform.gameObject);
		}
	}

	/// <summary>
	/// Release happens before LoadAllModel in SetTeam so old and new models never share a slot.
	/// </summary>
	public void ReleaseAllModel()
	{
		ReleaseCharacterModel();
		ReleaseItemModel();
		ReleaseOrbModel();
		ReleaseDiceModel();
	}

	public void ChangeCharacter(int _SeatIndex, string _CharacterID)
	{
		StartCoroutine(ChangeCharacterCoroutine(_SeatIndex , _CharacterID));
	}

	/// <summary>
	/// The model swap waits for the background animation to reach the "CheckPoint" state so it
	/// happens hidden; if that state never plays, the coroutine waits forever.
	/// </summary>
	IEnumerator ChangeCharacterCoroutine(int _SeatIndex, string _CharacterID)
	{
		// Play out animation.
		m_CharacterBGAnimator[_SeatIndex].SetTrigger("Change");

		// Wait until the animation is at the check point.
		while(!m_CharacterBGAnimator[_SeatIndex].GetCurrentAnimatorStateInfo(0).IsName("CheckPoint"))
		{
			// Polls once per frame.
			yield return null;
		}

		// Force destroy the original children.
		if(m_CharacterTransform[_SeatIndex].childCount > 0)
		{
			foreach(Transform _ChildTransform in m_CharacterTransform[_SeatIndex])
			{
				Destroy(_ChildTransform.gameObject);
			}
		}

		// Load new object.
		m_ModelManager.LoadModelAndSetPositionAndSetHeroInAndSetScaleAndRotate
		(
			_CharacterID,
			m_CharacterTransform[_SeatIndex],
			Vector3.one,
			Vector3.zero,
			false
		);
	}

	public void ChangeItem(string _ItemID)
	{
		StartCoroutine(ChangeItemCoroutine(_ItemID));
	}

	/// <summary>
	/// Unlike LoadAllModel, this path does not skip an empty item ID.
	/// </summary>
	IEnumerator ChangeItemCoroutine(string _ItemID)
	{
		// Play out animation.
		m_ItemBGAnimator.SetTrigger("Change");

		// Wait until the animation is at the check point.
		while(!m_ItemBGAnimator.GetCurrentAnimatorStateInfo(0).IsName("CheckPoint"))
		{
			yield return null;
		}

		// Force destroy the original children.
		foreach(Transform _ChildTransform in m_ItemTransform)
		{
			Destroy(_ChildTransform.gameObject);
		}

		// Load new item.
		Object _Obj = MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Item/" + _ItemID);
		// when loaded.
		LoadItemModelReaction(_Obj);
	}

	void LoadItemModelReaction(Object _LoadedObj)
	{
		// Instantiate the loaded item.
		GameObject _NewItem = Instantiate(_LoadedObj) as GameObject;
		// Change the parent.
		_NewItem.transform.SetParent(m_ItemTransform);
		// Set local position.
		_NewItem.transform.localPosition	= Vector3.zero;
		// Set local scale.
		_NewItem.transform.localScale		= Vector3.one;
		// Set layer.
		_NewItem.SetLayerRecursively(9);
	}

	public void ChangeOrb(string _OrbID)
	{
		StartCoroutine(ChangeOrbCoroutine(_OrbID));
	}

	IEnumerator ChangeOrbCoroutine(string _OrbID)
	{
		// Play out animation.
		m_OrbBGAnimator.SetTrigger("Change");

		// Wait until the animation is at the check point.
		while(!m_OrbBGAnimator.GetCurrentAnimatorStateInfo(0).IsName("CheckPoint"))
		{
			yield return null;
		}

		// Force destroy the original children.
		foreach(Transform _ChildTransform in m_OrbTransform)
		{
			Destroy(_ChildTransform.gameObject);
		}

		// Load new orb.
		string path = "Prefab/Orb/" + _OrbID + "/" + _OrbID;
		GameObject newOrb = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset(path)) as GameObject;
		// Change the parent.
		newOrb.transform.SetParent(m_OrbTransform);
		// Set local position.
		newOrb.transform.localPosition		= Vector3.zero;
		// Set local scale.
		newOrb.transform.localScale			= Vector3.one;
		// Set layer.
		newOrb.SetLayerRecursively(9);
	}

	public void ChangeDice(string _DiceID)
	{
		StartCoroutine(ChangeDiceCoroutine(_DiceID));
	}

	IEnumerator ChangeDiceCoroutine(string _DiceID)
	{
		// Play out animation.
		m_DiceBGAnimator.SetTrigger("Change");

		// Wait until the animation is at the check point.
		while(!m_DiceBGAnimator.GetCurrentAnimatorStateInfo(0).IsName("CheckPoint"))
		{
			yield return null;
		}

		// Force destroy the original children.
		foreach(Transform _ChildTransform in m_DiceTransform)
		{
			Destroy(_ChildTransform.gameObject);
		}

		// Load new dice.
		GameObject newDice = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/Dice/" + _DiceID)) as GameObject;
		// Change the parent.
		newDice.transform.SetParent(m_DiceTransform);
		// Set local position.
		newDice.transform.localPosition		= Vector3.zero;
		// Set local scale.
		newDice.transform.localScale		= Vector3.one;
		// Set layer.
		newDice.SetLayerRecursively(9);
	}
}
