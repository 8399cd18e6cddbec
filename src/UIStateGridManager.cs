/*
 * Shows player and enemy status icons in two grids, one icon object per icon name, kept active
 * while at least one skill object holds it. EnableIcon maps a SkillID to an icon name and updates
 * an existing icon at once. A request to show an icon that does not exist yet is queued, and the
 * LoadUpdate coroutine loads and caches the prefab, places an instance in the right grid and
 * registers the skill.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIStateGridManager : MonoBehaviour
{
	[SerializeField]
	private string	_iconFileDir = "UI/Buff/";
	[SerializeField]
	private GridLayoutGroup	_playerStateIconGrid;
	[SerializeField]
	private GridLayoutGroup	_enemyStateIconGrid;
	[SerializeField]
	private List<SkillMapping>	_skillMappingList;
	bool _isLoading = false;
	/// <summary>
	/// Loaded prefabs by icon name, shared by both sides so each is loaded once.
	/// </summary>
	private Dictionary<string, Object>	_iconPrefabDict = new Dictionary<string, Object>();
	private Dictionary<string, IconInfo>	_playerIconMapping = new Dictionary<string, IconInfo>();
	private Dictionary<string, IconInfo>	_enamyIconMapping = new Dictionary<string, IconInfo>();
	/// <summary>
	/// Filled in Awake; several SkillIDs may share an icon name and so share one icon object.
	/// </summary>
	private Dictionary<SkillID, string>	_skillMapping = new Dictionary<SkillID, string>();

	private Queue<KeyValuePair<object, QueueData>> _enableQueue = new Queue<KeyValuePair<object, QueueData>>();

	[System.Serializable]
	class SkillMapping
	{
		public SkillID	id;
		public string	iconName;

	}

	void Awake()
	{
		_skillMapping.Clear();

		foreach(SkillMapping map in _skillMappingList)
		{
			// For duplicate ids the first entry wins.
			if(_skillMapping.ContainsKey(map.id))
				continue;

			_skillMapping.Add(map.id, map.iconName);
		}

		// The serialized list is emptied once the dictionary holds its contents.
		_skillMappingList.Clear();
	}

	void OnDestroy()
	{
		_iconPrefabDict.Clear();
		_playerIconMapping.Clear();
		_enamyIconMapping.Clear();
	}

	/// <summary>
	/// Returns false while no icon exists. Adding the same skill twice has no effect, and the icon
	/// stays active while its skill list is not empty.
	/// </summary>
	bool RefreshIconState(IconInfo info, object skill, bool enable)
	{
		if(info == null || skill == null)
			return false;

		if(enable) {
			if(!info.skillList.Contains(skill))
				info.skillList.Add(skill);
		} else {
			info.skillList.Remove(skill);
		}

		info.icon.gameObject.SetActive(info.skillList.Count > 0);
		return true;
	}

	public void EnableIcon(SkillID id, object skill, bool isPLayer, bool enable)
	{
		if(skill == null)
			return;

		string iconName = null;

		if(!_skillMapping.TryGetValue(id, out iconName))
			return;

		Dictionary<string, IconInfo> mapping = isPLayer ? _playerIconMapping : _enamyIconMapping;

		IconInfo info = null;

		mapping.TryGetValue(iconName, out info);

		if(RefreshIconState(info, skill, enable)) {
			return;
		}

		// Hiding an icon that was never created needs no work.
		if(!enable) {
			return;
		}

		_enableQueue.Enqueue(new KeyValuePair<object, QueueData>
		                (skill,
		                 new QueueData(){
						 skillID = id,
						 attachToPlayer = isPLayer
					 }));

		// One coroutine drains the queue, and the flag keeps a second one from starting.
		if (!_isLoading)
			StartCoroutine("LoadUpdate");
	}

	IEnumerator LoadUpdate()
	{
		_isLoading = true;
		while (_enableQueue.Count > 0)
		{
			var queue = _enableQueue.Dequeue();

			Dictionary<string, IconInfo> mapping = queue.Value.attachToPlayer ? _playerIconMapping : _enamyIconMapping;
			GridLayoutGroup grid = queue.Value.attachToPlayer ? _playerStateIconGrid : _enemyStateIconGrid;

			IconInfo info = null;

			string iconName = null;

			if(!_skillMapping.TryGetValue(queue.Value.skillID, out iconName))
				continue;

			mapping.TryGetValue(iconName, out info);

			// An earlier queue entry may already have created this icon, so the mapping is checked
			// again.
			if(RefreshIconState(info, queue.Key, true)) {
				continue;
			}

			info = new IconInfo();

			Object loadedAsset = null;

			if(!_iconPrefabDict.TryGetValue(iconName, out loadedAsset)) {

				bool waiting = true;
				loadedAsset = MonoSingleton<ResourceManager>.Instance.LoadAsset(_iconFileDir + iconName);
				waiting = false;

				while (waiting)
				{
					yield return null;
				}

				// If loading fails, the request is dropped and nothing is shown for it.
				if(loadedAsset == null)
					continue;

				_iconPrefabDict.Add(iconName, loadedAsset);
			}

			info.icon = Instantiate(loadedAsset as GameObject);

			// The icon is registered before the skill is added, so later requests for it update it
			// directly.
			mapping.Add(iconName, info);

			info.icon.transform.SetParent(grid.gameObject.transform);

			RefreshIconState(info, queue.Key, true);
		}
		_isLoading = false;
	}


	class IconInfo
	{
		public GameObject		icon;
		public List<object>	skillList = new List<object>();
	}

	class QueueData
	{
		public SkillID skillID;
		public bool attachToPlayer = true;
	}


}
