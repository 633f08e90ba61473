/*
 * An enemy that spins about the world X axis while any camera sees it. After the base hit
 * handling, once hp is zero or below, it plays a death sound and spawns a one-second pooled
 * explosion at its position.
 */
using UnityEngine;

public class Gear : NormalEnemyController 
{
    public string m_explodeEffect = "Effect/Eenmy/Gear/GearExplode";

    public float rotateSpeed = 200;

    public override void OnHit(float damage,bool isSkillHit)
    {
        base.OnHit(damage,isSkillHit);

        // This check runs after base.OnHit, so m_hp already includes this hit's damage.
        if (m_hp <= 0)  
        {
            MusicMgr.instance.SetPlayMusic(MusicMgr.instance.audioClipsFight[(int)MusicClipFight.SoundGearDeath], MusicType.Sound, false);
            PoolManager.Instance.SetEffectPosAndTime(m_explodeEffect, this.transform.position, 1f);
        }
    }

	void Update()
	{
		if (isActive)
		{
			transform.Rotate(Vector3.right * Time.deltaTime * rotateSpeed, Space.World);
		}
	}
	
	private bool isActive = false;
	
	void OnBecameVisible()
	{
		isActive = true;
	}
	
	void OnBecameInvisible()
	{
		isActive = false;
	}
}
