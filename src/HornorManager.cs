using UnityEngine;

/// <summary>
/// 成就界面上每一关的荣誉
/// </summary>
public class HornorManager : Sigleton<HornorManager>
{
    public GameObject[] honors;

    /// <summary>
    /// A level's honor shows once it is cleared.
    /// </summary>
    public void UpdateInfo()
    {
        foreach (var info in Sigleton<SaveManager>.Instance.Load())
        {
            honors[info.index].SetActive(info.stars >= 0);
        }
    }
}
