/*
 * Home scene held as a singleton, which places the player at the last recorded position or at the
 * "born" trigger, updates only the player each frame, and on release also frees home NPCs and the
 * player.
 */
using UnityEngine;

/// <summary>
/// Home场景
/// </summary>
public class HomeScene : CBaseScene
{
    public static HomeScene GetInst() { return SingletonObject<HomeScene>.GetInst(); }
    private Vector3 m_lastPlayerPosition;

    /// <summary>
    /// 获取玩家出生位置
    /// </summary>
    /// <returns></returns>
    public Vector3 GetBornPosition()
    {
        // Returns Vector3.zero when the trigger object or the "born" trigger is missing.
        GameObject bornObj = FindTrigger("born");
        if (null == bornObj)
        {
            return Vector3.zero;
        }
        Vector3 pos = bornObj.transform.position;
        return pos;
    }

    /// <summary>
    /// 记录人物的位置
    /// </summary>
    public void RecordPlayerPosition()
    {
        m_lastPlayerPosition = SingletonObject<CPlayer>.GetInst().GetPosition();
    }

    /// <summary>
    /// 重置上次的位置
    /// </summary>
    public void ResetLastPosition()
    {
        m_lastPlayerPosition = Vector3.zero;
    }

    /// <summary>
    /// 创建主角
    /// </summary>
    public void CreatePlayerMode()
    {
        CPlayer player = SingletonObject<CPlayer>.GetInst();
        int playerID = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.PlayerID;
        // Vector3.zero marks no recorded position, so a position recorded exactly at the origin
        // also falls back to the born point.
        if (m_lastPlayerPosition != Vector3.zero)
        {
            player.Init(m_lastPlayerPosition, Quaternion.identity, playerID);
        }
        else
        {
            player.Init(GetBornPosition(), Quaternion.identity, playerID);
        }
    }

    /// <summary>
    /// 主更新
    /// </summary>
    public override void Update()
    {
        // Replaces the base update, so the weather tick in CBaseScene.Update is not run here.
        SingletonObject<CPlayer>.GetInst().Update();
    }

    public override void Release()
    {
        base.Release();
        // Base cleanup runs first; NPCs and the player are then released with the Memory destroy
        // type.
        SingletonObject<CHomeNpc>.GetInst().ReleaseHomeNpc(eObjectDestroyType.Memory);
        SingletonObject<CPlayer>.GetInst().Release(eObjectDestroyType.Memory);
    }
}
