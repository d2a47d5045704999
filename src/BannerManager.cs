using UnityEngine;

/// <summary>
/// 随倒计时移动的横幅，一秒一步
/// </summary>
public class BannerManager : Sigleton<BannerManager>
{
    public float step = 0.1f;
    private Vector3 startPosition;

    private void Awake()
    {
        startPosition = transform.localPosition;
    }

    public void SowMoveLeft()
    {
        Move(-1);
    }

    public void SowMoveRight(int steps)
    {
        Move(steps);
    }

    public void SowReset()
    {
        transform.localPosition = startPosition;
    }

    private void Move(int steps)
    {
        transform.localPosition += new Vector3(step * steps, 0);
    }
}
