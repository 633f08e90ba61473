/*
 * A pickup that, when a collider passing GetIsPlayer enters its trigger, plays a sound and credits
 * either one coin or m_scoreNum score, depending on m_bonusType. It then tweens toward the player
 * for 0.2 seconds and destroys itself. A separate magnet path, started by SetMoveToTargetPos, has
 * Update pull the coin toward the player every frame until it is within 1.2 units. SetBeginDown
 * instead drops it back toward the road height. Rotation runs only while a camera renders it,
 * through the visibility callbacks toggling isActive.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class Coin : RecycleAble
{
    public const string m_effectFile = "Effect/CoinCollectEffect";

    // Option
    public int m_scoreNum = 100;

    // type
    public BonusType m_bonusType;

    // Other
    private Tweener m_tween;
    /// <summary>
    /// Backs IsActive only; Update's rotation reads the separate isActive field below, which the
    /// visibility callbacks set.
    /// </summary>
    private bool m_isActive;

    private bool isActive = false;

	public float m_roateSpeed = 20;

    public bool IsActive
    {
        get { return this.m_isActive; }
        set { this.m_isActive = value; }
    }

    public bool beginMoveToPlayer;

    void OnTriggerEnter(Collider other)
    {
        if (!other.GetIsPlayer())
            return;

        if (m_bonusType == BonusType.Coin)
        {
            if (MusicMgr.instance != null)
            {
                MusicMgr.instance.SetPlayMusic(MusicMgr.instance.audioClipsFight[(int)MusicClipFight.SoundCoin], MusicType.Sound, false);
            }
            GameManager.instance.AddCoin(1);
            GameManager.instance.AddAchievemetnNum(AchievementType.ReceiveCoin);
        }
        else if (m_bonusType == BonusType.Star)
        {
            if (MusicMgr.instance != null)
            {
                MusicMgr.instance.SetPlayMusic(MusicMgr.instance.audioClipsFight[(int)MusicClipFight.SoundStar], MusicType.Sound, false);
            }
            GameManager.instance.AddScore(m_scoreNum);
            GameManager.instance.AddAchievemetnNum(AchievementType.ReceiveRedStar);
        }

        GameHelper.SetActiveSafely(GameManager.instance.Player.m_coinCollect, true);

        // The tween starts only when the magnet path is not already moving the coin. m_tween stays
        // non-null until completion, so a second trigger entry during the flight starts no second
        // tween.
        if (!beginMoveToPlayer)
        {
            if (m_tween == null)
            {
                // The end point is computed once, at tween start, as the player's position plus
                // (0, 1.2, 0.7), so the coin flies to where the player was rather than following
                // them.
                m_tween = transform.DOMove(GameManager.instance.Player.transform.position + new Vector3(0f, 1.2f, 0.7f), 0.2f)
                    .OnComplete(
                        () =>
                        {
                            m_tween = null;
                            RecycleSelf();
                        }
                    );
            }
        }
    }

    void Update()
    {
        if (isActive)
        {
            transform.Rotate(Vector3.up * Time.deltaTime * m_roateSpeed, Space.World);
        }

        if (beginMoveToPlayer)
        {
            // MoveTowards caps each step at 25 units per second, so at 60 fps the coin moves at
            // most about 0.42 units a frame toward a target that is re-read from the player every
            // frame.
            this.transform.position = Vector3.MoveTowards(
                transform.position, 
                GameManager.instance.Player.transform.position + new Vector3(0f, 1f, 0.5f), 
                25f * Time.deltaTime);

            // The distance is measured to the player's own position, not to the offset target. The
            // offset (0, 1, 0.5) has length about 1.118, so a coin that reaches the target is
            // already inside 1.2 and is recycled.
            float dis = Vector3.Distance(transform.position, GameManager.instance.Player.transform.position);
            if (dis <= 1.2f)
            {
                RecycleSelf();
            }
        }
        else if (isDown)
        {
            // 磁铁失效后落下
            downSpeed -= Time.deltaTime * 40f;
            // downSpeed starts at 10 and loses 40 per second, so the coin rises for about 0.25 s
            // and then falls ever faster.
            this.transform.Translate(Vector3.up * downSpeed * Time.deltaTime);
            // The fall stops once y is at or below the current road's start point plus 0.5.
            if (transform.position.y <= GroundManager.instance.m_preRoad.StartPoint.position.y + 0.5f)
            {
                isDown = false;
            }
        }
    }

    /// <summary>
    /// Repeated calls change nothing, and no code here clears the flag, so once set, Update keeps
    /// pulling the coin until it is recycled.
    /// </summary>
    public void SetMoveToTargetPos()
    {
        if (beginMoveToPlayer)
            return;

        beginMoveToPlayer = true;
    }

    #region Recy

    public override void Active()
    {
    }

    /// <summary>
    /// The coin is destroyed rather than pooled, which is why Active and ResetData have nothing to
    /// do.
    /// </summary>
    public override void RecycleSelf()
    {
        Object.Destroy(this.gameObject);
    }

    public override void ResetData()
    {
    }
    #endregion

    // 磁铁效果失效后往下落
    private bool isDown = false;

    private float downSpeed = 10f;

    public void SetBeginDown()
    {
        isDown = true;
    }

    void OnBecameVisible()
    {
        isActive = true;
    }

    void OnBecameInvisible()
    {
        isActive = false;
    }
}
