/*
 * Base for pooled objects: subclasses implement Active, RecycleSelf and ResetData, and Path
 * returns the resource path stored in resPath.
 */
using UnityEngine;

public abstract class RecycleAble : MonoBehaviour
{
	/// <summary>
	/// 是一个逻辑对象,不是物理对象
	/// </summary>
	public bool IsLogic = false;
	/// <summary>
	/// 池对象的资源路径
	/// </summary>
	public string resPath;
    public RecyType m_recyType;
	public abstract void Active();

	public abstract void RecycleSelf();

    public abstract void ResetData();

	public string Path { get { return resPath; } }

    public int m_NeedInitNum = 1;
}
