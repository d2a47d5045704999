using UnityEngine;

/// <summary>
/// 选关界面
/// </summary>
public class SelectPanel : Sigleton<SelectPanel>
{
    /// <summary>
    /// 每一关的锁
    /// </summary>
    public GameObject[] locks;

    /// <summary>
    /// Levels 0 to n are open; the others show their lock.
    /// </summary>
    public void UnLock(int n)
    {
        for (var i = 0; i < locks.Length; i++)
        {
            locks[i].SetActive(i > n);
        }
    }
}
