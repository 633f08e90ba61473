using UnityEngine;

/// <summary>
/// The player's ActionType state; mirrored to the animator's StateI when there is one.
/// </summary>
public class PlayerStateMachine
{
    private PlayerControl m_player;
    private Animator m_animator;

    public ActionType m_curState = ActionType.Idle;

    public PlayerStateMachine(PlayerControl player)
    {
        m_player = player;
        m_animator = player.GetComponentInChildren<Animator>();
    }

    public void SetNewStateForcely(ActionType state)
    {
        // MotoReady brings out the equipped mount; MountRun brings it out if there is none.
        if (state == ActionType.MotoReady || (state == ActionType.MountRun && m_player.m_mount == null))
        {
            if (m_player.m_testMountID >= 0)
            {
                m_player.SetRideMount(m_player.m_testMountID);
            }
        }

        m_curState = state;
        if (m_animator != null)
        {
            m_animator.SetInteger(PlayerAnimatorString.StateI, (int)state);
        }
    }

    // States in which the player moves forward
    public bool IsRunning
    {
        get
        {
            switch (m_curState)
            {
                case ActionType.Run:
                case ActionType.Jump:
                case ActionType.DJump:
                case ActionType.Attack:
                case ActionType.MountRun:
                case ActionType.MountJump:
                case ActionType.MountDJump:
                case ActionType.MountAttack:
                    return true;
            }
            return false;
        }
    }

    public bool IsAttacking
    {
        get { return m_curState == ActionType.Attack || m_curState == ActionType.MountAttack; }
    }
}
