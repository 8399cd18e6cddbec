/*
 * Drives one physical orb: a Rigidbody and MeshCollider move it, legacy Animation clips change its
 * covered, discovered or disabled look, and CurrentState records which of these applies. Start
 * moves the orb 50 units down with gravity off. OrbFly launches it upward, and OrbDown turns
 * gravity on so it falls. OrbResetDisable arms a countdown that Update runs down; at zero the orb
 * is disabled and launched again. Callers poll IsOrbMoving until the orb settles, and the shell
 * material switches between opaque and transparent along with a flag that IsTransparent reports.
 */
using UnityEngine;

public class OrbSE : MonoBehaviour
{
    public enum OrbStateList
    {
        Moving,
        Covered,
        Discovered,
        Disabled
    }

    public enum OrbLandmineState
    {
        /// <summary>
        /// None is -1, so Player and Enemy take the values 0 and 1.
        /// </summary>
        None = -1,
        Player, Enemy,
    }

    //================================
    // 表下のオーブに必要、Transform
    //================================
    public Transform m_CaseTransForm;            //オーブケースのTransform情報
    public Animation m_Animation;                //オーブ全体のアニメーション
    public Transform m_UpDownCaseTransForm;     //オーブの上下するケースのTransform情報
    public Animation m_UpDownCaseAnimation;     //オーブの上下アニメーション
    public Rigidbody m_Rigidbody;                 // 物理エンジン
    public MeshCollider m_MeshCollider;          //オーブの形のMeshCollider 
    public MeshRenderer m_ShellMesh;             //オーブ殻のMesh。
    public GameObject m_CenterMesh;              //オーブ中心部のMesh(味方/敵旗)
    public GameObject m_ColorMesh;               //オーブタイプごとカラーMesh
    public GameObject m_GrayMesh;                //オーブの底のMesh
    public Material m_OriginalShellMaterial;     //オーブ殻のオリジナルマテリアル
    public Material m_TransParentShellMaterial;  //オーブ殻の透明マテリアル
    public TypeList OrbType;              //オーブのタイプ。
    [HideInInspector]
    public int m_BonusID;
    public int m_OrbID;
    /// <summary>
    /// Set only by BeTransparent and BeUnTransparent, and only when a shell mesh is assigned. The
    /// Debug variants leave it unchanged.
    /// </summary>
    private bool m_isPrespective;

    //　イベント待ち受け時間。　
    private float m_WaitResetTime;

    public OrbLandmineState m_LandmineState;
    public int m_LandmineHP;

    public OrbStateList CurrentState;　  //　オーブの状態。

    // Use this for initialization
    void Start()
    {
        CurrentState = OrbStateList.Moving;
        this.transform.position += new Vector3(0, -50, 0);//発射演出。
        this.m_Rigidbody.useGravity = false; //　重力動かす？
        m_isPrespective = false;
        m_LandmineState = OrbLandmineState.None;
    }

    // Update is called once per frame
    void Update()
    {
        // The countdown runs only while the value is positive. For example, 0.5 seconds at a
        // deltaTime of 0.02 fires on the 25th frame. Zero or a negative value never fires.
        if (m_WaitResetTime > 0)
        {
            m_WaitResetTime -= Time.deltaTime;
            if (m_WaitResetTime <= 0)
            {
                // Makes the orb opaque, marks it Disabled and queues its disable clip before
                // OrbFly sends it upward.
                SetDisabled();
                OrbFly();
            }
        }
    }

    /// <summary>
    /// Derives the state from physics. Any nonzero velocity means Moving. A stopped orb whose case
    /// is turned 178 to 182 degrees about z counts as flipped and becomes Discovered, so a z of
    /// 180.4 gives Discovered and a z of 175 gives Covered.
    /// </summary>
    void UpdateOrbState()
    {
        Vector3 velocity = this.m_Rigidbody.velocity;
        if (velocity.magnitude == 0)  //停止している時
        {
            if (this.m_CaseTransForm.rotation.eulerAngles.z >= 178 &&
                this.m_CaseTransForm.rotation.eulerAngles.z <= 182)  //見つかっている時
            {
                this.CurrentState = OrbStateList.Discovered;
            }
            else
            {
                this.CurrentState = OrbStateList.Covered;
            }
        }
        else
        {
            this.CurrentState = OrbStateList.Moving; //　動いている時 
        }
    }

    public bool IsOrbMoving()
    {
        // Any nonzero velocity counts as moving. A stopped orb still counts as moving if it sits
        // above a floor height that depends on the current scene.
        Vector3 velocity = this.m_Rigidbody.velocity;

        if (velocity.magnitude == 0)  //停止している時
        {
            // Default floor height. Scene04 and Scene06 use -19.56 and Scene05 uses -18.73, so in
            // Scene05 a y of -18.5 gets pushed while -18.9 counts as settled.
            float fixPosi = -19.7f;
            if (MonoSingleton<SceneManager>.Instance.m_CurrentSceneObject.name == "Scene04")
            {
                fixPosi = -19.56f;
            }
            else if (MonoSingleton<SceneManager>.Instance.m_CurrentSceneObject.name == "Scene05")
            {
                fixPosi = -18.73f;
            }
            else if (MonoSingleton<SceneManager>.Instance.m_CurrentSceneObject.name == "Scene06")
            {
                fixPosi = -19.56f;
            }

            if (this.transform.localPosition.y > fixPosi)
            {
                // The push point is 0.15 below the orb's position, with a random x and z offset
                // from -0.25 to 0.25. The force therefore points mostly upward with a random
                // sideways slant.
                Vector3 v3ForcePosition = new Vector3(-0.25f + Random.Range(0, 0.5f), -0.15f, -0.25f + Random.Range(0, 0.5f));
                // With a radius of 0, Unity applies the full force whatever the distance, so every
                // stopped orb above the floor height is knocked loose.
                m_Rigidbody.AddExplosionForce(70000, transform.position + v3ForcePosition, 0);

                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Gravity stays off, so the orb keeps rising at 12.5 units per second until OrbDown turns
    /// gravity on.
    /// </summary>
    public void OrbFly() //　ゲーム開始時のオーブ飛びだす演出用メソッド。
    {
        this.m_Rigidbody.constraints = RigidbodyConstraints.None; //物理計算を適用
        this.m_Rigidbody.useGravity = false; //　重力計算をオフ。
        m_MeshCollider.enabled = true;
        m_MeshCollider.isTrigger = false;
        if (this.m_Rigidbody)
        {
            this.m_Rigidbody.velocity = Vector3.up * 12.5f; //　上のほうに物理計算を適用させる。

        }
    }

    public void OrbDown()
    {
        this.m_Rigidbody.useGravity = true; //　重力計算をオン。
    }

    public void OrbResetDisable(float time)
    {
        // Only arms the countdown that Update runs down. Passing zero or less cancels a pending
        // countdown without disabling the orb.
        m_WaitResetTime = time;
    }

    public void CloseGravity()
    {
        this.m_Rigidbody.useGravity = false;
        // As a trigger, the collider stops physical contact with other colliders.
        m_MeshCollider.isTrigger = true;
    }

    //位置を固定させる。
    public void FreezePosition()
    {
        this.m_Rigidbody.constraints = RigidbodyConstraints.FreezeAll;
        this.m_Rigidbody.useGravity = false;
        m_MeshCollider.isTrigger = true;
        this.m_Rigidbody.constraints = RigidbodyConstraints.None;
        // Only this last assignment remains in effect, so position is locked while the orb can
        // still rotate.
        this.m_Rigidbody.constraints = RigidbodyConstraints.FreezePosition;
    }

    public void UnFreezePosition()
    {
        // Undoes FreezePosition and CloseGravity, restoring full physics with gravity and a solid
        // collider.
        this.m_Rigidbody.constraints = RigidbodyConstraints.None;
        this.m_Rigidbody.useGravity = true; //　重力計算をオン。
        m_MeshCollider.enabled = true;
        m_MeshCollider.isTrigger = false;
        //------------------ワークアラウンド　ここから-------------
        // オーブ中身が背伸びするバグ修正のための処理。
        if (this.m_CaseTransForm.localScale != new Vector3(1, 1, 1))
        {
            // Restores the case to unit scale before the orb is set upright again.
            this.m_CaseTransForm.localScale = new Vector3(1, 1, 1);
        }
        this.transform.Rotate(new Vector3(0, 0, 0), 0f);
        // Zeroes the rotation of the orb, its up-down case and its case, so the orb starts upright
        // with no flip left over.
        this.transform.localEulerAngles = new Vector3(0, 0, 0);
        //攻と防を入れ替わる処理修正。
        this.m_UpDownCaseTransForm.localEulerAngles = new Vector3(0, 0, 0);
        this.m_CaseTransForm.localEulerAngles = new Vector3(0, 0, 0);
        this.transform.localRotation = Quaternion.Euler(0, 0, 0);
        this.m_UpDownCaseTransForm.localRotation = Quaternion.Euler(0, 0, 0);
        this.m_CaseTransForm.localRotation = Quaternion.Euler(0, 0, 0);

        this.CurrentState = OrbStateList.Moving;
        // CompleteOthers starts the clip only after every other animation on this component has
        // finished.
        this.m_Animation.PlayQueued("SetEnable", QueueMode.CompleteOthers);
        // A small sideways velocity makes IsOrbMoving report movement until physics brings the orb
        // to rest.
        this.m_Rigidbody.velocity = new Vector3(0.1f, 0f, 0f);
    }

    public void SetDisCovered()
    {
        // Only a Covered orb can be discovered; from any other state this call does nothing.
        if (this.CurrentState == OrbStateList.Covered)
        {
            this.CurrentState = OrbStateList.Discovered;
            this.m_Animation.PlayQueued("SetDiscover", QueueMode.CompleteOthers);
        }
    }

    public void SetCovered()
    {
        // A z angle from 100 to 260 means the orb is flipped. For example, z = 180 with the
        // up-down case at 0 plays the inner up-down animation. This method never changes
        // CurrentState.
        if (this.transform.rotation.eulerAngles.z >= 100 &&
            this.transform.rotation.eulerAngles.z <= 260) //攻撃状態
        {
            if (this.m_UpDownCaseTransForm.localRotation.eulerAngles.z == 0)
            {
                //Orb内部モデル上下処理
                this.m_UpDownCaseAnimation.Play();
            }
            else
            {
                //Orb上下処理
                this.m_Animation.PlayQueued("SetCover", QueueMode.CompleteOthers);
            }
        }
        else if (m_UpDownCaseTransForm.localRotation.eulerAngles.z == 0)
        {
            //Orb上下処理
            this.m_Animation.PlayQueued("SetCover", QueueMode.CompleteOthers);
        }
    }

    public void SetResetCovered()
    {
        if (this.transform.rotation.eulerAngles.z >= 100 &&
            this.transform.rotation.eulerAngles.z <= 260) //攻撃状態
        {
            //Orb内部モデル上下処理
            this.m_UpDownCaseAnimation.Play();
            // Flipped orbs are also registered with the AI process through AddSaveOrb.
            MonoSingleton<StageManager>.Instance.m_AIProcess.AddSaveOrb(this);
        }
        // Set whether or not the orb was flipped.
        this.CurrentState = OrbStateList.Covered;
    }

    //無効化デフォルトに戻す
    public void SetDisabled()
    {
        // Made opaque first so the disabled look never keeps the transparent shell.
        this.BeUnTransparent(); //オーブの透明対策。
        this.CurrentState = OrbStateList.Disabled;
        this.m_Animation.PlayQueued("SetDisable", QueueMode.CompleteOthers);
    }

    public void ResetPosition()
    {

    }

    public void DebugBeTransparent()
    {
        if (m_ShellMesh != null)
        {
            m_ShellMesh.material = m_TransParentShellMaterial;
        }
    }

    public void DebugBeUnTransparent()
    {
        if (m_ShellMesh != null)
        {
            m_ShellMesh.material = m_OriginalShellMaterial;
        }
    }

    public void BeTransparent()
    {
        if (m_ShellMesh != null)
        {
            m_ShellMesh.material = m_TransParentShellMaterial;
            this.m_isPrespective = true;
        }
    }

    public void BeUnTransparent()
    {
        if (m_ShellMesh != null)
        {
            m_ShellMesh.material = m_OriginalShellMaterial;
            this.m_isPrespective = false;
        }
    }

    public bool IsTransparent()
    {
        return this.m_isPrespective;
    }

    void OnCollisionEnter(Collision _Collision)
    {
        // Only during the SetOrbs phase, and only on contact with an object named Ground, does a
        // landing sound play.
        if (MonoSingleton<StageManager>.Instance.m_StageData.GetCurrentPhase() == StagePhaseList.SetOrbs)
        {
            if (_Collision.gameObject.name == "Ground")
            {
                MonoSingleton<AudioManager>.Instance.PlayBattleSE(128);
            }
        }
    }
}
