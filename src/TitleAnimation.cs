/*
 * Shrinks to 0.8 scale and back forever, independent of Time.timeScale.
 */
using DG.Tweening;
using UnityEngine;
/// <summary>
/// 标题缩小，加缓动
/// </summary>
public class TitleAnimation : MonoBehaviour
{
    public Ease ease;
    void Start()
    {
        transform.DOScale(Vector3.one * 0.8f, 1.5f).SetUpdate(true).SetLoops(-1, LoopType.Yoyo).SetEase(ease);
    }

}
