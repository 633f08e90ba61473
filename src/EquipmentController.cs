/*
 * Shows one equipment model at a time by index: each Set method walks a GameObject array and turns
 * on only the slot whose position equals the given id, hiding every other slot through
 * GameHelper.SetActiveSafely. A weapon id indexes two parallel arrays, allWeaponObjs and
 * kapoOtherHandWeapons, so one id switches both.
 */
using UnityEngine;
using DG.Tweening;
public class EquipmentController : MonoBehaviour
{
    //翅膀
    public GameObject[] allWingObjs;
    //宠物
    public GameObject[] allPetObjs;
    //武器
    public GameObject[] allWeaponObjs;
    public GameObject[] kapoOtherHandWeapons;

    //翅膀
    public void SetShowAppropriateWing(int wingid)
    {
        //只显示对应的翅膀
        for (int i = 0; i < allWingObjs.Length; i++)
        {
            // A wing id outside 0..Length-1, such as -1, matches no slot, so every wing ends up
            // hidden.
            if (i != wingid)
            {
                GameHelper.SetActiveSafely(allWingObjs[i], false);
            }
            else
            {
                GameHelper.SetActiveSafely(allWingObjs[i], true);
            }
        }
    }

    //武器
    public void SetShowAppropriateWeapon(int weaponid)
    {
        // A negative weapon id returns before either loop, so the weapons already shown stay as
        // they are, unlike the wing method.
        if (weaponid < 0)
        {
            return;
        }

        // 枪类武器
        for (int i = 0; i < allWeaponObjs.Length; i++)
        {
            if (i != weaponid)
            {
                GameHelper.SetActiveSafely(allWeaponObjs[i], false);
            }
            else
            {
                GameHelper.SetActiveSafely(allWeaponObjs[i], true);
            }
        }

        // An id at or beyond this array's length matches no entry, so all of its objects are
        // hidden.
        for (int j = 0; j < kapoOtherHandWeapons.Length; j++)
        {
            if (j != weaponid)
            {
                GameHelper.SetActiveSafely(kapoOtherHandWeapons[j], false);
            }
            else
            {
                GameHelper.SetActiveSafely(kapoOtherHandWeapons[j], true);
            }
        }
    }

    public void SetDisappearCurWeapon(int weaponid)
    {
        if (weaponid < 0)
        {
            return;
        }

        GameHelper.SetActiveSafely(allWeaponObjs[weaponid], false);

        for (int i = 0; i < kapoOtherHandWeapons.Length; i++)
        {
            if (i == weaponid)
            {
                GameHelper.SetActiveSafely(kapoOtherHandWeapons[weaponid], false);
            }
        }
    }
}
