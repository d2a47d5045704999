/*
 * Plays the thunder strike as a timed coroutine. The animator object slides to local y -1.62 while
 * playing "thunder", the laowang sprite changes after 0.2 s, and the animator hides 1.2 s later.
 * After another 4 s, the sprite and the animator's y are restored. Each PlayThunderHit starts its
 * own coroutine, so hits close together run overlapping sequences.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;


/// <summary>
/// 老王闪电脸的管理器
/// </summary>
public class ThunderManager : Sigleton<ThunderManager>
{
    /// <summary>
    /// 老王脸
    /// </summary>
    [SerializeField]
    private tk2dSprite laowang;
    /// <summary>
    /// 闪电
    /// </summary>
    [SerializeField]
    private tk2dSpriteAnimator thunderAnimator;

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// 播放闪电砸脸效果
    /// </summary>
    public void PlayThunderHit()
    {
        StartCoroutine(PlayThunderHitAni());
    }

    public IEnumerator PlayThunderHitAni()
    {
        thunderAnimator.gameObject.SetActive(true);
        thunderAnimator.transform.DOLocalMoveY(-1.62f, 0.15f);
        thunderAnimator.Play("thunder");
        yield return new WaitForSeconds(0.2f);
        laowang.SetSprite(43);

        yield return new WaitForSeconds(1.2f);
        thunderAnimator.Stop();
        thunderAnimator.gameObject.SetActive(false);
        yield return new WaitForSeconds(4);
        laowang.SetSprite(1);
        var old = thunderAnimator.transform.localPosition;
        // Putting y back to 0 gives the next strike's tween the same starting point.
        thunderAnimator.transform.localPosition = new Vector3(old.x, 0, old.z);
    }

}
