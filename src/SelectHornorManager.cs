using UnityEngine;

/// <summary>
/// 选关界面上每一关的星星
/// </summary>
public class SelectHornorManager : Sigleton<SelectHornorManager>
{
    /// <summary>
    /// One per level; its children are the star marks.
    /// </summary>
    public Transform[] starGroups;

    public void UpdateInfo()
    {
        foreach (var info in Sigleton<SaveManager>.Instance.Load())
        {
            var group = starGroups[info.index];
            for (var j = 0; j < group.childCount; j++)
            {
                group.GetChild(j).gameObject.SetActive(j < info.stars);
            }
        }
    }
}
