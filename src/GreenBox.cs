/*
 * A breakable box enemy. Any trigger contact from the player or from the PlayerSkill layer calls
 * OnHit with its whole hp. Each OnHit plays a sound, spawns a one-second pooled explosion and
 * records an achievement; when the follow camera and fight panel are active, it also sends the
 * box's screen position to the fight UI and adds two coins. In the boss setup, Start shrinks the
 * box to zero scale, and OnBecameVisible either restores the saved scale or, while the transform
 * state holds, deactivates the box.
 */
using UnityEngine;

public class GreenBox : NormalEnemyController
{
    public string m_effectFileName = "Effect/GreenBoxExplode";
    private Vector3 originScale;

    public override void Start()
    {
		//生物不存储爆炸特效清零
		m_effectFileName = "Effect/GreenBoxExplode";

        // The scale is saved before the boss check may zero it, so OnBecameVisible can restore it.
        originScale = transform.localScale;

        //seft boom is damage for player
        selfIsDamageToPlayer = false;

        // boss战环节
        if (GameManager.instance.endlessModeDifficulty == EndlessModeDifficulty.Boss && BossDataMgr.instance.currentBossType == BossType.GayBoss || GameManager.instance.isInGayBossTransformstate)
        {
            // This branch is reached when the difficulty is Boss with the matching boss type, or
            // whenever the transform state is set regardless of difficulty, because && binds
            // before ||.
            transform.localScale = Vector3.zero;

            if (gameObject.GetComponent<MeshRenderer>() == null)
            {
                gameObject.AddComponent<MeshRenderer>();
            }
        }
    }

    void OnBecameVisible()
    {
        if (GameManager.instance.isInGayBossTransformstate)
        {
            GameHelper.SetActiveSafely(gameObject, false);
        }
        else
        {
            transform.localScale = originScale;
        }
    }

    public override void OnHit(float damage, bool isSkillHit)
    {
        base.OnHit(damage, isSkillHit);
        // The count is recorded on every OnHit call, not only on the killing one.
        GameManager.instance.AddAchievemetnNum(AchievementType.DestroyGreenBox);
        if (MusicMgr.instance != null)
        {
            MusicMgr.instance.SetPlayMusic(MusicMgr.instance.audioClipsFight[(int)MusicClipFight.SoundGreenBox], MusicType.Sound, false);
        }

        // The effect is fetched from the pool by asset path and placed at the box. SetTime(1f)
        // makes EffectRecy return it to the pool after one second.
        GameObject tempObj = PoolManager.Instance.GetItemByAssetPath(m_effectFileName);
        EffectRecy temp = tempObj.GetComponent<EffectRecy>();
        tempObj.transform.position = transform.position;
        temp.SetTime(1f);

        Vector3 screenPos = Vector3.zero;

        // 屏幕看到的boss1的模型大小（为什么要有这个因为箱子太小打野，飘字太大了）
        if (GameManager.instance.m_mainCameraFollow.gameObject.activeSelf)
        {
            // Camera.main projects the box to pixel coordinates, with z holding its distance from
            // the camera.
            screenPos = Camera.main.WorldToScreenPoint(transform.position);

            if (UImgr.instance != null && FightUIPanelMgr.instance != null && FightUIPanelMgr.instance.gameObject.activeSelf)
            {
                FightUIPanelMgr.instance.SetAttachGreenBox(screenPos);
                // Coins are granted only inside this branch, so a box broken while the follow
                // camera or fight panel is inactive gives none.
                GameManager.instance.AddCoin(2);
            }
        }
    }

	public override void OnTriggerEnter(Collider other)
	{
		if (!other.GetIsPlayer() && other.gameObject.layer != LayerMask.NameToLayer("PlayerSkill"))
		{
			return;
		}
		
		// The damage passed equals the current hp, so a single contact is sized to the box's
		// remaining health.
		OnHit(m_hp,false);	
	}
}
