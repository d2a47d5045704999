using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 成就界面的星星总数与进度条
/// </summary>
public class AchieveManager : Sigleton<AchieveManager>
{
    public tk2dTextMesh starsText;
    public Image percentBar;

    /// <summary>
    /// Sums the stars of the cleared levels and shows them out of 24.
    /// </summary>
    public int GetStarsNumAndUpdate()
    {
        var sum = 0;
        foreach (var info in Sigleton<SaveManager>.Instance.Load())
        {
            if (info.stars >= 0) sum += info.stars;
        }
        starsText.text = sum + "/24";
        return sum;
    }

    public void UpdateAchievePercent(float percent)
    {
        percentBar.fillAmount = percent;
    }
}
