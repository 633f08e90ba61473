/*
 * Drives the runner each frame: while the state machine reports running it moves along +z at
 * m_physics.m_moveSpeed and adds the same step to the distance, integrates jumps against a stored
 * ground height, counts down the attack time, and ends a normal level when the distance reaches
 * the target. Jump, Attack and SetHurt change state through SetNewStateForcely, picking mounted
 * variants while m_mount is set. Awake must create flags, physics and state machine before
 * Initialize fills hp, speeds, ground height, equipment, mount and pet, which are loaded from
 * Resources by id.
 */
using UnityEngine;

/// <summary>
/// The runner: runs along +z after SetBeginGame, jumps (twice in the air at most), attacks
/// enemies ahead, rides a mount and keeps a pet. State lives in m_flags, m_physics and
/// m_stateMachine, which are made in Awake.
/// </summary>
public class PlayerControl : MonoBehaviour
{
    [HideInInspector]
    public PlayerFlags m_flags;
    [HideInInspector]
    public PlayerPhysics m_physics;
    [HideInInspector]
    public PlayerStateMachine m_stateMachine;
    [HideInInspector]
    public Mount m_mount;
    [HideInInspector]
    public Pet currentPet;

    public Callback_Void_FF m_mounteneryChangeCallback;

    // Children of the player prefab
    public Transform m_playerModelTran;
    public GameObject m_coinCollect;
    public GameObject mountAppearEffect;
    public Transform transportShowFirstPoint;

    // Equipment (-1 = none)
    public int m_testRoleID = 0;
    public int m_testMountID = -1;
    /// <summary>
    /// Holds the mount id given at Initialize; SetLoseMount does not clear it.
    /// </summary>
    [HideInInspector]
    public int originMountId = -1;
    public int m_testPetID = -1;
    public int m_testWingId = -1;

    public float m_maxMountEnergyPoint = 100;
    [HideInInspector]
    public float m_currentMountEnergyPoint;

    // Tuning
    public float m_maxHp = 3;
    public float m_runSpeed = 10;
    public float m_jumpSpeed = 12;
    /// <summary>
    /// With m_jumpSpeed 12 and gravity 40 a jump peaks after 12/40 = 0.3 s at 12²/(2·40) = 1.8
    /// units and lands after 0.6 s.
    /// </summary>
    public float m_gravity = 40;
    /// <summary>
    /// Attack hits a sphere of m_attackRadius centred m_attackReach ahead along the player's
    /// forward.
    /// </summary>
    public float m_attackReach = 2;
    public float m_attackRadius = 2;
    public float m_attackDamage = 1;
    public float m_attackTime = 0.3f;

    private EquipmentController m_equipment;
    /// <summary>
    /// While above zero the attack state is kept, even on landing; reaching zero returns to jump or
    /// run.
    /// </summary>
    private float m_attackTimer;

    void Awake()
    {
        m_flags = new PlayerFlags(this);
        m_physics = new PlayerPhysics(this);
        m_stateMachine = new PlayerStateMachine(this);
    }

    public void Initialize()
    {
        m_flags.m_hp = m_maxHp;
        m_physics.m_originalMoveSpeed = m_runSpeed;
        m_physics.m_moveSpeed = m_runSpeed;
        // The jump lands back on this height; Jump takes it again from the current y on each
        // take-off.
        m_physics.m_groundY = transform.position.y;
        // Idle, so Update neither moves the player nor counts distance until running starts.
        m_stateMachine.SetNewStateForcely(ActionType.Idle);

        if (GameManager.instance != null)
        {
            m_testRoleID = GameManager.instance.m_playerID;
        }
        if (m_playerModelTran != null)
        {
            m_equipment = m_playerModelTran.GetComponent<EquipmentController>();
        }
        if (m_equipment != null)
        {
            m_equipment.SetShowAppropriateWing(m_testWingId);
            m_equipment.SetShowAppropriateWeapon(m_testRoleID);
        }

        originMountId = m_testMountID;
        if (m_testMountID >= 0)
        {
            if (MountDataMgr.instance != null)
            {
                m_maxMountEnergyPoint = MountDataMgr.instance.GetCurMountEnergy(m_testMountID);
            }
            SetRideMount(m_testMountID);
        }
        SetBornPet();
    }

    void Update()
    {
        float dt = Time.deltaTime;

        // Counts down a timed speed change; the frame it reaches zero restores the speed, and
        // being no longer above zero it is not restored again.
        if (m_flags.dragonAcceLastTime > 0)
        {
            m_flags.dragonAcceLastTime -= dt;
            if (m_flags.dragonAcceLastTime <= 0)
            {
                m_physics.SetRestoreSpeed();
            }
        }

        Vector3 pos = transform.position;
        bool running = m_stateMachine.IsRunning;
        if (running)
        {
            float step = m_physics.m_moveSpeed * dt;
            pos.z += step;
            m_flags.Distance += step;
        }

        if (m_physics.m_isInAir)
        {
            // Speed is updated before position: from 12 with gravity 40 and dt 0.02 the speed
            // becomes 11.2 and y rises 0.224.
            m_physics.m_verticalSpeed -= m_gravity * dt;
            pos.y += m_physics.m_verticalSpeed * dt;
            // Landing snaps to the ground height and resets the jump count, so both jumps are
            // available again.
            if (pos.y <= m_physics.m_groundY)
            {
                pos.y = m_physics.m_groundY;
                m_physics.m_isInAir = false;
                m_physics.m_jumpCount = 0;
                m_physics.m_verticalSpeed = 0;
                if (running && m_attackTimer <= 0)
                {
                    m_stateMachine.SetNewStateForcely(RunState);
                }
            }
        }
        transform.position = pos;

        if (m_attackTimer > 0)
        {
            m_attackTimer -= dt;
            if (m_attackTimer <= 0 && m_stateMachine.IsAttacking)
            {
                // Only if the state is still an attack, so a jump or death set meanwhile is left
                // alone.
                m_stateMachine.SetNewStateForcely(m_physics.m_isInAir ? JumpState : RunState);
            }
        }

        // A normal level is won by running its distance.
        if (running && !m_flags.isWin && UImgr.instance != null && UImgr.instance.currentLevelType == LevelType.Normal
            && GameManager.instance != null && m_flags.Distance >= GameManager.instance.m_testSuccessDistance)
        {
            m_flags.isWin = true;
            m_stateMachine.SetNewStateForcely(ActionType.Idle);
        }
    }

    private ActionType RunState { get { return m_mount != null ? ActionType.MountRun : ActionType.Run; } }
    private ActionType JumpState { get { return m_mount != null ? ActionType.MountJump : ActionType.Jump; } }

    public void Jump()
    {
        // Jumps only while running and alive, and not while GameManager blocks the jump button.
        if (!m_stateMachine.IsRunning || m_flags.m_hp <= 0)
            return;
        if (GameManager.instance != null && GameManager.instance.sheildJumpBtn)
            return;

        // First jump from the ground; a jump count of 1 allows exactly one more in the air, 2
        // allows none until landing.
        if (!m_physics.m_isInAir)
        {
            m_physics.m_groundY = transform.position.y;
            m_physics.m_isInAir = true;
            m_physics.m_jumpCount = 1;
            m_physics.m_verticalSpeed = m_jumpSpeed;
            m_stateMachine.SetNewStateForcely(JumpState);
        }
        else if (m_physics.m_jumpCount == 1)
        {
            // Double jump
            m_physics.m_jumpCount = 2;
            // The double jump sets the full take-off speed whatever the current fall speed.
            m_physics.m_verticalSpeed = m_jumpSpeed;
            m_stateMachine.SetNewStateForcely(m_mount != null ? ActionType.MountDJump : ActionType.DJump);
        }
    }

    public void Attack()
    {
        if (!m_stateMachine.IsRunning || m_flags.m_hp <= 0)
            return;

        // No cooldown: every call restarts the timer and deals damage again.
        m_attackTimer = m_attackTime;
        m_stateMachine.SetNewStateForcely(m_mount != null ? ActionType.MountAttack : ActionType.Attack);
        if (EneManager.Instance != null)
        {
            EneManager.Instance.ApplyDamage(transform.position + transform.forward * m_attackReach, m_attackRadius, m_attackDamage);
        }
    }

    /// <summary>
    /// Damage from an enemy. A mounted player's mount takes it while m_isMountHit.
    /// </summary>
    public void SetHurt(float damage)
    {
        if (m_flags.m_hp <= 0 || m_flags.m_isUltraMode || m_flags.isWin)
            return;

        // While mounted the player's hp is never touched: the mount takes the damage only when
        // m_isMountHit, otherwise the hit is ignored, and when its SetHurt returns true the mount
        // is removed.
        if (m_mount != null && m_flags.m_isEquipMount)
        {
            if (m_flags.m_isMountHit && m_mount.SetHurt(damage))
            {
                SetLoseMount();
            }
            return;
        }

        m_flags.m_hp -= damage;
        if (m_flags.m_hp <= 0)
        {
            // hp is clamped at zero: hp 1 hit for 2 becomes 0 and the state is Dead.
            m_flags.m_hp = 0;
            m_stateMachine.SetNewStateForcely(ActionType.Dead);
        }
    }

    public void TrialRoleHit(int roleId)
    {
        m_testRoleID = roleId;
        if (m_equipment != null)
        {
            m_equipment.SetShowAppropriateWeapon(roleId);
        }
    }

    public void SetShowNewWing()
    {
        if (m_equipment != null)
        {
            m_equipment.SetShowAppropriateWing(m_testWingId);
        }
    }

    /// <summary>
    /// Destroys the current pet first, since SetBornPet does nothing while one exists.
    /// </summary>
    public void SetShowNewPet()
    {
        if (currentPet != null)
        {
            Destroy(currentPet.gameObject);
            currentPet = null;
        }
        SetBornPet();
    }

    public void SetBornPet()
    {
        if (currentPet != null || m_testPetID < 0)
            return;

        // Pet id 2 loads "Pet/Pet2"; a missing prefab leaves no pet.
        GameObject prefab = Resources.Load("Pet/Pet" + m_testPetID) as GameObject;
        if (prefab == null)
            return;

        GameObject petObj = Instantiate(prefab);
        currentPet = petObj.GetComponent<Pet>();
        currentPet.m_owner = transform;
        petObj.transform.position = transform.position + currentPet.m_offset;
    }

    /// <summary>
    /// Puts the player on mount id (replacing the current one). Does nothing if no such prefab.
    /// </summary>
    public void SetRideMount(int id)
    {
        GameObject prefab = Resources.Load("Mount/Mount" + id) as GameObject;
        if (prefab == null)
            return;

        // The old mount is destroyed only after the model has been moved onto the new one, so the
        // model does not go with it.
        Mount old = m_mount;
        GameObject mountObj = Instantiate(prefab);
        mountObj.transform.SetParent(transform, false);
        mountObj.transform.localPosition = Vector3.zero;
        m_mount = mountObj.GetComponent<Mount>();

        if (m_playerModelTran != null)
        {
            // The model sits at the seat with zero local position and rotation, or at the mount's
            // root if it has no seat.
            m_playerModelTran.SetParent(m_mount.m_seat != null ? m_mount.m_seat : m_mount.transform, false);
            m_playerModelTran.localPosition = Vector3.zero;
            m_playerModelTran.localEulerAngles = Vector3.zero;
        }
        if (old != null)
        {
            Destroy(old.gameObject);
        }

        m_flags.m_isEquipMount = true;
        m_flags.m_isMountDestroy = false;
        m_flags.m_mountID = id;
        m_physics.SetRestoreSpeed();
        GameHelper.SetActiveSafely(mountAppearEffect, true);
    }

    private void SetLoseMount()
    {
        if (m_playerModelTran != null)
        {
            m_playerModelTran.SetParent(transform, false);
            m_playerModelTran.localPosition = Vector3.zero;
            m_playerModelTran.localEulerAngles = Vector3.zero;
        }
        Destroy(m_mount.gameObject);
        m_mount = null;
        m_flags.m_isEquipMount = false;
        m_flags.m_isMountDestroy = true;
        m_physics.ResetSpeedLoseMount();
        // RunState and JumpState now see no mount, so the unmounted state is chosen.
        if (m_stateMachine.IsRunning)
        {
            m_stateMachine.SetNewStateForcely(m_physics.m_isInAir ? JumpState : RunState);
        }
    }
}
