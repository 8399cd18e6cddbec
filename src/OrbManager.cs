/*
 * Creates, arranges and queries the set of orb objects used in a stage. CreateOrbs or
 * CreateBonusOrbs instantiates prefabs into m_OrbObj and then calls CollectOrbs, which fills
 * m_OrbAry with each object's OrbSE, parents it here and numbers it by index; most other methods
 * read m_OrbAry, so that pair must run first. The layout methods either place orbs on a fixed 4 by
 * 4 grid for bonus play or stack them in a column above this object, in random slots or by ID. The
 * remaining helpers cover, disable, count and test the orbs and swap their centre meshes between
 * gray and colour.
 */
using UnityEngine;
using System.Collections.Generic;

public class OrbManager : MonoBehaviour
{
    /// <summary>
    /// Filled by CollectOrbs in the same order as m_OrbObj; each entry's index equals its m_OrbID,
    /// which ResetAllOrbs relies on when it looks orbs up by ID.
    /// </summary>
    public OrbSE[] m_OrbAry;

    private bool m_isCheckFlag = false;
    private List<OrbSE> m_CheckList = new List<OrbSE>();

    /// <summary>
    /// Objects instantiated by CreateOrbs or CreateBonusOrbs. CheckEnableOrbCount and
    /// OrbsAllChangeMesh take their counts from this array, so it has to stay the same length as
    /// m_OrbAry.
    /// </summary>
    private GameObject[] m_OrbObj;
    /// <summary>
    /// Ensures each orb has a ClassType component, reusing one already on the orb's own object and
    /// adding one otherwise. The list comes back in m_OrbAry order, so entry k belongs to orb k,
    /// and a second call adds nothing because the first call's components are found.
    /// </summary>
    public List<ClassType> AddComponentToOrbs<ClassType>() where ClassType : UnityEngine.MonoBehaviour
    {
        List<ClassType> tempAry = new List<ClassType>();
        ClassType psTemp = null;
        foreach (var orb in m_OrbAry)
        {
            psTemp = orb.gameObject.GetComponent<ClassType>();
            if (psTemp == null)
            {
                psTemp = orb.gameObject.AddComponent<ClassType>();
            }
            tempAry.Add(psTemp);
        }
        return tempAry;
    }
    /// <summary>
    /// Toggles the first ClassType found on each orb or on its children; orbs without one are
    /// skipped. Unlike RemoveComponentOnOrbs, this search covers descendants as well as the orb
    /// itself.
    /// </summary>
    public void EnableComponentOnOrbs<ClassType>(bool enable) where ClassType : UnityEngine.MonoBehaviour
    {
        ClassType psTemp = null;
        foreach (var orb in m_OrbAry)
        {
            psTemp = orb.gameObject.GetComponentInChildren<ClassType>();
            if (psTemp != null)
            {
                psTemp.enabled = enable;
            }
        }
    }
    /// <summary>
    /// Removes ClassType from each orb's own object only; components on child objects are left in
    /// place.
    /// </summary>
    public void RemoveComponentOnOrbs<ClassType>() where ClassType : UnityEngine.MonoBehaviour
    {
        ClassType psTemp = null;
        foreach (var orb in m_OrbAry)
        {
            psTemp = orb.gameObject.GetComponent<ClassType>();
            if (psTemp != null)
            {
                // Unity defers Destroy until the end of the frame, so the component is disabled
                // first to stop its per-frame callbacks in the meantime.
                psTemp.enabled = false;
                Destroy(psTemp);
            }
        }
    }
    /// <summary>
    /// Needs m_OrbObj filled and every object carrying an OrbSE. m_OrbAry is rebuilt from scratch,
    /// so entries from an earlier call are dropped.
    /// </summary>
    public void CollectOrbs()
    {
        m_OrbAry = new OrbSE[m_OrbObj.Length];
        for (int i = 0; i < m_OrbObj.Length; i++)
        {
            m_OrbAry[i] = m_OrbObj[i].GetComponent<OrbSE>();
            // Parenting under the manager makes later local positions, such as the bonus grid
            // cells, relative to this object.
            m_OrbAry[i].transform.SetParent(transform);
            // Numbering by array index is what lets ResetAllOrbs use m_OrbID as both key and
            // index, and ClientResetOrbPosition derive heights from it.
            m_OrbAry[i].m_OrbID = i;
            m_OrbAry[i].FreezePosition();
        }
    }

    /// <summary>
    /// Calls SetCovered on every orb whatever its current state.
    /// </summary>
    public void CoverAllOrb()
    {
        foreach (var orb in m_OrbAry)
        {
            orb.SetCovered();
        }
    }

    /// <summary>
    /// Only Discovered orbs are turned back to Covered; orbs in any other state, such as Disabled,
    /// keep theirs.
    /// </summary>
    public void CoverOrbsForDisCoverd()
    {
        for (int i = 0; i < m_OrbAry.Length; i++)
        {
            if (m_OrbAry[i].CurrentState == OrbSE.OrbStateList.Discovered)
            {
                m_OrbAry[i].SetCovered();
            }

        }
    }


    /// <summary>
    /// Lays out a bonus round: resets every orb, tags pairs of orbs with the bonus they stand for,
    /// then places each orb on a distinct cell of a fixed 4 by 4 grid in random order. It pairs
    /// with CreateBonusOrbs, which creates two orbs per qualifying bonus in the same order, so the
    /// first pairs here receive the indices of those bonuses.
    /// </summary>
    public void SetOrbBonusPosition()
    {
        // Marks which grid cells are taken so no two orbs share a cell.
        bool[] isused = new bool[m_OrbAry.Length];

        // This first draw is replaced for each orb in the placement loop below.
        int posi = Random.Range(0, m_OrbAry.Length);
        // Sixteen local positions at one height, four columns in x by four rows in z. Placement
        // indexes this with values from 0 to m_OrbAry.Length - 1, so the layout expects at most 16
        // orbs, the count CreateBonusOrbs makes.
        Vector3[] posiAry = {
							new Vector3(-5.00f,-19.83f,3.9f),		new Vector3(-1.65f,-19.83f,3.9f),		new Vector3(1.65f,-19.83f,3.9f),			new Vector3(5.00f,-19.83f,3.9f),
							new Vector3(-5.00f,-19.83f,0.9f),		new Vector3(-1.65f,-19.83f,0.9f),		new Vector3(1.65f,-19.83f,0.9f),			new Vector3(5.00f,-19.83f,0.9f),
							new Vector3(-5.00f,-19.83f,-2.1f),	new Vector3(-1.65f,-19.83f,-2.1f),	new Vector3(1.65f,-19.83f,-2.1f),		new Vector3(5.00f,-19.83f,-2.1f),
							new Vector3(-5.00f,-19.83f,-5.15f),	new Vector3(-1.65f,-19.83f,-5.15f),	new Vector3(1.65f,-19.83f,-5.15f),	new Vector3(5.00f,-19.83f,-5.15f)
							};

        for (int i = 0; i < m_OrbAry.Length; i++)
        {
            isused[i] = false;
            m_OrbAry[i].gameObject.SetActive(true);
            m_OrbAry[i].m_CaseTransForm.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            // A local rotation of 180 degrees about y; the column layouts instead turn orbs 180
            // degrees about z in world space.
            m_OrbAry[i].gameObject.transform.localRotation = Quaternion.Euler(0, 180.0f, 0);
            // Each orb is reset to covered and has gravity closed before it is moved onto the
            // grid.
            m_OrbAry[i].SetResetCovered();
            m_OrbAry[i].CloseGravity();
        }

        // Only the last two digits of the stage number select the stage: "1203" parses to 1203,
        // and 1203 % 100 gives 3, which reads StageList[2] below. The string has to parse as an
        // integer or int.Parse throws.
        int stagenum = int.Parse(Player.Instance.m_CurrentPlayingStage) % 100;
        StageData StData = StageManager.Instance.m_StageData;
        StageSetting st = StData.GetStageSetting();
        StageBonus stageBonusData = st.StageList[stagenum - 1].PlayBonus;


        // orbIdx advances by two for each bonus that got orbs, mirroring the two Instantiate calls
        // per bonus in CreateBonusOrbs.
        int orbIdx = 0;
        for (int i = 0; i < StData.m_GetBonusInfo.Length; i++)
        {
            CBonusStageInfo bonus = StData.m_GetBonusInfo[i];
            // For Item bonuses the two characters at positions 1 and 2 of content form the item
            // code; other bonus types get an empty code that matches none of the item checks.
            string code = bonus.type == BonusType.Item ? bonus.content.Substring(1, 2) : "";
            // These are the same cases for which CreateBonusOrbs instantiates a pair of orbs; any
            // other bonus makes no orbs and takes no IDs. Example: bonuses [MoneyBig, Item with
            // code 03, Diamond] give orbs 0 and 1 the ID 0, skip index 1, and give orbs 2 and 3
            // the ID 2.
            bool created = bonus.type == BonusType.MoneyBig || bonus.type == BonusType.Diamond
                || code == "02" || code == "04" || code == "05" || code == "09";
            if (!created)
            {
                continue;
            }
            m_OrbAry[orbIdx].m_BonusID = i;
            m_OrbAry[orbIdx + 1].m_BonusID = i;
            orbIdx += 2;
        }
        // The remaining orbs, the skull fillers from CreateBonusOrbs, get -1 as belonging to no
        // bonus.
        for (int i = orbIdx; i < m_OrbAry.Length; i++)
        {
            m_OrbAry[i].m_BonusID = -1;
        }       

        // Each orb draws a random start cell and probes forward, wrapping to 0, until it finds a
        // free cell.
        for (int i = 0; i < m_OrbAry.Length; i++)
        {
            posi = Random.Range(0, m_OrbAry.Length);
            //所有元素的位置都不一樣
            if (posi < 0 || posi >= m_OrbAry.Length)
            {
                posi = 0;
            }

            // The probe takes at most Length steps, which is enough because orb i is placed while
            // only i cells are taken, so a free cell always exists. Example with 4 cells, cells 1
            // and 2 taken and a draw of 1: 1 is taken, 2 is taken, 3 is free and is used.
            for (int j = 0; j < m_OrbAry.Length; j++)
            {
                if (isused[posi] == false)
                {
                    isused[posi] = true;
                    m_OrbAry[i].gameObject.transform.localPosition = posiAry[posi];
                    break;
                }
                else
                {
                    posi++;
                    if (posi >= m_OrbAry.Length)
                    {
                        posi = 0;
                    }
                }
            }
        }

    }

    /// <summary>
    /// Prepares a teaching layout: every orb is activated, released and reset in scale, a quarter
    /// of them are flipped, and all are stacked in array order in a straight column above this
    /// object, 0.35 units apart.
    /// </summary>
    public void TeachOrbReset()
    {
        int regenNum = 0;
        // Integer division: 8 orbs flip 2, 10 flip 2, 16 flip 4.
        int regenNumMax = m_OrbAry.Length / 4;
        // Flipping starts at index 2 and steps by 2, wrapping by the orb count, so with 8 orbs
        // orbs 2 and 4 flip, and with 16 orbs 2, 4, 6 and 8 flip.
        int turnover = 2;


        for (int i = 0; i < m_OrbAry.Length; i++)
        {
            m_OrbAry[i].gameObject.SetActive(true);
            m_OrbAry[i].UnFreezePosition();
            m_OrbAry[i].m_CaseTransForm.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }

        // The loop stops after regenNumMax flips; orbs not picked keep whatever rotation they
        // already had.
        for (int i = 0; i < m_OrbAry.Length; i++)
        {
            if (regenNum < regenNumMax)
            {
                ++regenNum;
                m_OrbAry[turnover].gameObject.transform.rotation = Quaternion.Euler(0, 0.0f, 180.0f);
                turnover = (turnover + 2) % m_OrbAry.Length;
            }
            else break;
        }

        // Orb i sits 0.35 * i above this object with no horizontal offset, so the stacking order
        // is fixed, not random.
        for (int i = 0; i < m_OrbAry.Length; i++)
        {
            m_OrbAry[i].gameObject.transform.position = new Vector3(transform.position.x, transform.position.y + 0.35f * i, transform.position.z);
        }
    }

    /// <summary>
    /// Rebuilds the orb column for a fresh drop: every orb is activated, released, reset in scale,
    /// turned 180 degrees about z and given mass 300, then placed in a distinct random height slot
    /// above this object with a small horizontal jitter, and finally pushed downward.
    /// </summary>
    public void ResetOrbPostion()
    {

        int regenNum = 0;
        int regenNumMax = m_OrbAry.Length / 4;

        int position = Random.Range(0, m_OrbAry.Length);
        bool[] isused = new bool[m_OrbAry.Length];

        for (int i = 0; i < m_OrbAry.Length; i++)
        {
            m_OrbAry[i].gameObject.SetActive(true);
            isused[i] = false;
            m_OrbAry[i].UnFreezePosition();
       
            m_OrbAry[i].m_CaseTransForm.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }
        for (int i = 0; i < m_OrbAry.Length; i++)
        {
            // Every orb gets the same world rotation here, unlike TeachOrbReset, which turns only
            // some.
            m_OrbAry[i].gameObject.transform.rotation = Quaternion.Euler(0, 0.0f, 180.0f);
            // Orbs without a rigidbody are still repositioned but skip the mass and velocity
            // changes.
            if(m_OrbAry[i].m_Rigidbody)
            {
                m_OrbAry[i].m_Rigidbody.mass = 300;
            }

        }

        // The same probing shuffle as SetOrbBonusPosition, except the chosen slot sets a height
        // instead of a grid cell.
        for (int i = 0; i < m_OrbAry.Length; i++)
        {
            position = Random.Range(0, m_OrbAry.Length);
            //所有元素的位置都不一樣
            if (position < 0 || position >= m_OrbAry.Length)
            {
                position = 0;
            }

            for (int j = 0; j < m_OrbAry.Length; j++)
            {
                if (isused[position] == false)
                {
                    isused[position] = true;
                    // Slot s puts the orb 0.35 * s above this object, with x and z each moved by a
                    // random amount between -0.25 and +0.25. Example: slot 3 gives a height of
                    // 1.05 above the manager.
                    m_OrbAry[i].gameObject.transform.position = new Vector3(transform.position.x - 0.25f + Random.Range(0.00f, 0.5f), transform.position.y + 0.35f * position, transform.position.z - 0.25f + Random.Range(0.00f, 0.5f));
                    break;
                }
                else
                {
                    position++;
                    if (position >= m_OrbAry.Length)
                    {
                        position = 0;
                    }
                }
            }
        }
        // This runs only after all slots are assigned, so each orb starts moving from its final
        // stacked spot.
        for (int i = 0; i < m_OrbAry.Length; i++)
        {
            if (m_OrbAry[i].m_Rigidbody)
            {
                // Each orb starts falling straight down at 7.5 units per second instead of from
                // rest.
                m_OrbAry[i].m_Rigidbody.velocity = Vector3.down * 7.5f;
            }
            // The whole column is shifted 1 unit lower, keeping the spacing between orbs.
            m_OrbAry[i].gameObject.transform.position = new Vector3(m_OrbAry[i].gameObject.transform.position.x, m_OrbAry[i].gameObject.transform.position.y - 1.0f, m_OrbAry[i].gameObject.transform.position.z);
        }
    }
    /// <summary>
    /// Stacks orbs by m_OrbID at 0.25-unit spacing with no randomness, so the same IDs always give
    /// the same layout; orb 4, for example, lands 1.0 above this object. Rotation and physics
    /// settings are left unchanged.
    /// </summary>
    public void ClientResetOrbPosition()
    {
        foreach (var orb in m_OrbAry)
        {
            int i = orb.m_OrbID;
            orb.gameObject.transform.position = new Vector3(transform.position.x, transform.position.y + 0.25f * i, transform.position.z);
        }
    }


    /// <summary>
    /// Returns true when no orb reports IsOrbMoving, and also when m_OrbAry is empty. Every orb is
    /// checked even after a moving one is found.
    /// </summary>
    public bool IsAllOrbStop()
    {
        bool check = false;
        for (int i = 0; i < m_OrbAry.Length; i++)
        {
            if (m_OrbAry[i].IsOrbMoving())
            {
                check = true;
            }
        }
        return !check;
    }


    /// <summary>
    /// Clears landmine skills on both the player and enemy, then resets every orb that is not yet
    /// Disabled through OrbResetDisable, handing out offsets in order of local x position.
    /// </summary>
    public void ResetAllOrbs()
    {
        StageManager.Instance.m_StageData.GetPlayer().ResetLandmineSkill();
        StageManager.Instance.m_StageData.GetEnemy().ResetLandmineSkill();

        // Keys are m_OrbID values, unique because CollectOrbs numbers orbs by index, so Add never
        // meets a duplicate key.
        Dictionary<int, float> orbPos = new Dictionary<int, float>();
        for (int i = 0; i < m_OrbAry.Length; i++)
        {
            if (m_OrbAry[i].CurrentState != OrbSE.OrbStateList.Disabled)
                orbPos.Add(m_OrbAry[i].m_OrbID, m_OrbAry[i].transform.localPosition.x);
        }
        List<KeyValuePair<int, float>> pairList = new List<KeyValuePair<int, float>>(orbPos);

        // Ascending sort by local x, so the leftmost orb comes first.
        pairList.Sort(delegate(KeyValuePair<int, float> s1, KeyValuePair<int, float> s2)
        {
            return s1.Value.CompareTo(s2.Value);
        });
        // The dictionary is refilled from the sorted list so the loop below walks orbs in x order.
        orbPos.Clear();
        foreach (var item in pairList)
        {
            orbPos.Add(item.Key, item.Value);
        }
        float orbPosFix = 0;
        // Offsets grow by 0.02 per orb. Example: ID 3 at x 1.2, ID 0 at x -0.5 and ID 7 at x 0.4
        // are visited as 0, 7, 3 with offsets 0.02, 0.04 and 0.06.
        foreach (var item in orbPos)
        {
            orbPosFix += 0.02f;
            // The key doubles as an index into m_OrbAry, which holds because m_OrbID equals the
            // array index.
            m_OrbAry[item.Key].OrbResetDisable(orbPosFix);
        }
    }

    /// <summary>
    /// Applies FreezePosition to every orb; UnFreezeAllOrbPos below applies UnFreezePosition the
    /// same way.
    /// </summary>
    public void FreezeAllOrbPos()
    {
        foreach (var item in m_OrbAry)
        {
            item.FreezePosition();
        }
    }
    public void UnFreezeAllOrbPos()
    {
        foreach (var item in m_OrbAry)
        {
            item.UnFreezePosition();
        }
    }

    /// <summary>
    /// Returns false at the first orb that is not Disabled; an empty m_OrbAry returns true.
    /// </summary>
    public bool IsAllOrbDisabled()
    {
        foreach (var item in m_OrbAry)
        {
            if (item.CurrentState != OrbSE.OrbStateList.Disabled)
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// SetDisabled runs only for orbs not already Disabled, so its effects are not repeated;
    /// afterwards every orb's state is set to Disabled regardless of what SetDisabled left.
    /// </summary>
    public void SetAllOrbsDisable()
    {
        for (int i = 0; i < m_OrbAry.Length; i++)
        {
            if (m_OrbAry[i].CurrentState != OrbSE.OrbStateList.Disabled)
            {
                m_OrbAry[i].SetDisabled();
            }
            m_OrbAry[i].CurrentState = OrbSE.OrbStateList.Disabled;
        }

    }
    /// <summary>
    /// Counts orbs whose state is exactly Covered; orbs in any other state are not counted.
    /// </summary>
    public int CheckCoverdOrbCount()
    {
        int num = 0;
        foreach (var item in m_OrbAry)
        {
            if (item.CurrentState == OrbSE.OrbStateList.Covered)
                num++;
        }
        return num;
    }

    /// <summary>
    /// Starts from the number of created objects in m_OrbObj and subtracts one per Disabled orb, so
    /// 16 orbs with 5 disabled give 11. This relies on m_OrbAry and m_OrbObj having the same
    /// length, as CollectOrbs ensures.
    /// </summary>
    public int CheckEnableOrbCount()
    {
        int num = m_OrbObj.Length;
        foreach (var item in m_OrbAry)
        {
            if (item.CurrentState == OrbSE.OrbStateList.Disabled)
                num--;
        }
        return num;

    }

    /// <summary>
    /// Clears the AI's saved orbs first, then puts every orb back to covered with gravity closed.
    /// </summary>
    public void AllOrbSetResetCovered()
    {
        StageManager.Instance.m_AIProcess.ClearSaveOrb();
        foreach (var item in m_OrbAry)
        {
            item.SetResetCovered();
            item.CloseGravity();
        }
    }
    #region bonus orb
    /// <summary>
    /// Fills a fixed 16-slot m_OrbObj for a bonus round: each MoneyBig, Diamond or qualifying Item
    /// bonus adds two copies of its prefab in bonus order, the remaining slots get skull prefabs,
    /// and CollectOrbs then builds m_OrbAry. SetOrbBonusPosition expects this exact order when it
    /// assigns bonus IDs.
    /// </summary>
    public void CreateBonusOrbs()
    {
        m_OrbObj = new GameObject[16];
        int num = 0;
        // Each qualifying bonus takes two slots, so at most eight of them fit in the 16 slots.
        for (int i = 0; i < StageManager.Instance.m_StageData.m_GetBonusInfo.Length; i++)
        {
            CBonusStageInfo bonus = StageManager.Instance.m_StageData.m_GetBonusInfo[i];
            if (bonus.type == BonusType.MoneyBig)
            {
                // All orbs spawn at (0, 20, 0) with no rotation; the layout methods move them
                // later.
                m_OrbObj[num] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/Egg/Ball_Egg_GoldBig.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                num++;
                m_OrbObj[num] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/Egg/Ball_Egg_GoldBig.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                num++;
            }
            if (bonus.type == BonusType.Diamond)
            {
                m_OrbObj[num] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/Egg/Ball_Egg_Diamond.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                num++;
                m_OrbObj[num] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/Egg/Ball_Egg_Diamond.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                num++;
            }
            // Item bonuses are keyed by the two characters at positions 1 and 2 of content; only
            // codes 02, 04, 05 and 09 make orbs, and a code matches at most one of these checks.
            if (bonus.type == BonusType.Item)
            {
                if (bonus.content.Substring(1, 2) == "02")
                {
                    m_OrbObj[num] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/Egg/Ball_Egg_Item_02.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                    num++;
                    m_OrbObj[num] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/Egg/Ball_Egg_Item_02.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                    num++;
                }
                if (bonus.content.Substring(1, 2) == "04")
                {
                    m_OrbObj[num] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/Egg/Ball_Egg_Item_04.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                    num++;
                    m_OrbObj[num] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/Egg/Ball_Egg_Item_04.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                    num++;
                }
                if (bonus.content.Substring(1, 2) == "05")
                {
                    m_OrbObj[num] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/Egg/Ball_Egg_Item_05.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                    num++;
                    m_OrbObj[num] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/Egg/Ball_Egg_Item_05.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                    num++;
                }
                if (bonus.content.Substring(1, 2) == "09")
                {
                    m_OrbObj[num] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/Egg/Ball_Egg_Item_09.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                    num++;
                    m_OrbObj[num] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/Egg/Ball_Egg_Item_09.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                    num++;
                }
            }
        }
        // With no qualifying bonuses all 16 slots become skulls; with eight, none do.
        if (num < 16)
        {
            for (int i = num; i < 16; i++)
            {
                m_OrbObj[i] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/Egg/Ball_Egg_Skull.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
            }
        }
        CollectOrbs();
    }
    #endregion

    /// <summary>
    /// Instantiates the coloured orbs for the current team's bead set. The base is two each of B,
    /// G, R and Y, and each colour marked 2 in the amount adds one more pair, so B2_G1_R1_Y1 gives
    /// 10 slots and B2_G2_R2_Y1 gives 14. Any amount not matched by the first four branches,
    /// including B2_G2_R2_Y2, gets 16 slots. CollectOrbs runs at the end.
    /// </summary>
    public void CreateOrbs(OrbAmountList amount)
    {
        // The team's bead code, converted to a string ID, names both the prefab folder and the
        // file prefix.
        string beadType = IDConverter.GetStringID(Player.Instance.m_LocalData.m_CurrentTeam.bead_code);
        if (amount == OrbAmountList.B1_G1_R1_Y1)
        {
            m_OrbObj = new GameObject[8];
        }
        else if (amount == OrbAmountList.B2_G1_R1_Y1 || amount == OrbAmountList.B1_G2_R1_Y1 || amount == OrbAmountList.B1_G1_R2_Y1 || amount == OrbAmountList.B1_G1_R1_Y2)
        {
            m_OrbObj = new GameObject[10];
        }
        else if (amount == OrbAmountList.B2_G2_R1_Y1 || amount == OrbAmountList.B2_G1_R2_Y1 || amount == OrbAmountList.B2_G1_R1_Y2 || amount == OrbAmountList.B1_G2_R2_Y1 || amount == OrbAmountList.B1_G2_R1_Y2 || amount == OrbAmountList.B1_G1_R2_Y2)
        {
            m_OrbObj = new GameObject[12];
        }
        else if (amount == OrbAmountList.B2_G2_R2_Y1 || amount == OrbAmountList.B1_G2_R2_Y2 || amount == OrbAmountList.B2_G1_R2_Y2 || amount == OrbAmountList.B2_G2_R1_Y2)
        {
            m_OrbObj = new GameObject[14];
        }
        else
        {
            m_OrbObj = new GameObject[16];
        }
        // Slots 0 to 7 always hold two orbs of each colour in B, G, R, Y order, loaded from
        // Prefab/Orb/<beadType>/<beadType>_<colour>.prefab.
        m_OrbObj[0] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_B.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
        m_OrbObj[1] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_B.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
        m_OrbObj[2] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_G.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
        m_OrbObj[3] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_G.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
        m_OrbObj[4] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_R.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
        m_OrbObj[5] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_R.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
        m_OrbObj[6] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_Y.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
        m_OrbObj[7] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_Y.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
        // Extra pairs fill slots from 8 upward in B, G, R, Y order for the colours the amount
        // doubles.
        switch (amount)
        {
            // The base eight orbs already fill the 8-slot array.
            case OrbAmountList.B1_G1_R1_Y1:

                break;
            case OrbAmountList.B2_G1_R1_Y1:
                m_OrbObj[8] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_B.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[9] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_B.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                break;
            case OrbAmountList.B1_G2_R1_Y1:
                m_OrbObj[8] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_G.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[9] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_G.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                break;
            case OrbAmountList.B1_G1_R2_Y1:
                m_OrbObj[8] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_R.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[9] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_R.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                break;
            case OrbAmountList.B1_G1_R1_Y2:
                m_OrbObj[8] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_Y.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[9] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_Y.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                break;
            case OrbAmountList.B2_G2_R1_Y1:
                m_OrbObj[8] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_B.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[9] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_B.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[10] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_G.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[11] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_G.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                break;
            case OrbAmountList.B2_G1_R2_Y1:
                m_OrbObj[8] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_B.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[9] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_B.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[10] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_R.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[11] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_R.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                break;
            case OrbAmountList.B2_G1_R1_Y2:
                m_OrbObj[8] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_B.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[9] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_B.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[10] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_Y.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[11] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_Y.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                break;
            case OrbAmountList.B1_G2_R2_Y1:
                m_OrbObj[8] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_G.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[9] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_G.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[10] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_R.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[11] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_R.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                break;
            case OrbAmountList.B1_G2_R1_Y2:
                m_OrbObj[8] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_G.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[9] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_G.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[10] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_Y.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[11] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_Y.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                break;
            case OrbAmountList.B1_G1_R2_Y2:
                m_OrbObj[8] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_R.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[9] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_R.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[10] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_Y.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[11] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_Y.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                break;
            case OrbAmountList.B2_G2_R2_Y1:
                m_OrbObj[8] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_B.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[9] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_B.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[10] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_G.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[11] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_G.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[12] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_R.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[13] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_R.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                break;
            case OrbAmountList.B1_G2_R2_Y2:
                m_OrbObj[8] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_G.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[9] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_G.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[10] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_R.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[11] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_R.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[12] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_Y.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[13] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_Y.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                break;
            case OrbAmountList.B2_G1_R2_Y2:
                m_OrbObj[8] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_B.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[9] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_B.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[10] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_R.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[11] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_R.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[12] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_Y.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[13] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_Y.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                break;
            case OrbAmountList.B2_G2_R1_Y2:
                m_OrbObj[8] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_B.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[9] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_B.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[10] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_G.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[11] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_G.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[12] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_Y.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[13] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_Y.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                break;
            case OrbAmountList.B2_G2_R2_Y2:
                m_OrbObj[8] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_B.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[9] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_B.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[10] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_G.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[11] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_G.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[12] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_R.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[13] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_R.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[14] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_Y.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                m_OrbObj[15] = Instantiate(ResourceManager.Instance.LoadAsset("Prefab/Orb/" + beadType + "/" + beadType + "_Y.prefab"), new Vector3(0.0f, 20.0f, 0.0f), Quaternion.identity) as GameObject;
                break;
        }
        CollectOrbs();
    }

    /// <summary>
    /// Swaps one orb's centre mesh and material: to the gray template when isGray is set and the
    /// orb is not transparent, otherwise back to the colour template. A transparent orb keeps its
    /// current look on a gray request but is still restored by a colour request. orbID indexes
    /// m_OrbAry directly.
    /// </summary>
    public void OrbChangeMesh(int orbID, bool isGray)
    {
        if (isGray)
        {
            if (!m_OrbAry[orbID].IsTransparent())
            {
                m_OrbAry[orbID].m_CenterMesh.GetComponent<MeshRenderer>().material = m_OrbAry[orbID].m_GrayMesh.GetComponent<MeshRenderer>().material;
                m_OrbAry[orbID].m_CenterMesh.GetComponent<MeshFilter>().mesh = m_OrbAry[orbID].m_GrayMesh.GetComponent<MeshFilter>().mesh;
            }
        }
        else
        {
            m_OrbAry[orbID].m_CenterMesh.GetComponent<MeshRenderer>().material = m_OrbAry[orbID].m_ColorMesh.GetComponent<MeshRenderer>().material;
            m_OrbAry[orbID].m_CenterMesh.GetComponent<MeshFilter>().mesh = m_OrbAry[orbID].m_ColorMesh.GetComponent<MeshFilter>().mesh;
        }

    }

    /// <summary>
    /// Applies the same swap as OrbChangeMesh to every orb; the loop bound comes from m_OrbObj,
    /// which matches m_OrbAry's length after CollectOrbs.
    /// </summary>
    public void OrbsAllChangeMesh(bool isGray)
    {
        for (int i = 0; i < m_OrbObj.Length; i++)
        {
            if (isGray)
            {
                if (!m_OrbAry[i].IsTransparent())
                {
                    m_OrbAry[i].m_CenterMesh.GetComponent<MeshRenderer>().material = m_OrbAry[i].m_GrayMesh.GetComponent<MeshRenderer>().material;
                    m_OrbAry[i].m_CenterMesh.GetComponent<MeshFilter>().mesh = m_OrbAry[i].m_GrayMesh.GetComponent<MeshFilter>().mesh;
                }
            }
            else
            {
                m_OrbAry[i].m_CenterMesh.GetComponent<MeshRenderer>().material = m_OrbAry[i].m_ColorMesh.GetComponent<MeshRenderer>().material;
                m_OrbAry[i].m_CenterMesh.GetComponent<MeshFilter>().mesh = m_OrbAry[i].m_ColorMesh.GetComponent<MeshFilter>().mesh;
            }

        }
    }

    /// <summary>
    /// Returns true unconditionally; no loading state is checked.
    /// </summary>
    public bool IsLoadOrbComplete()
    {

        return true;
    }
}
