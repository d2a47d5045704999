/*
 * Adds a GreenHatLighting child at this object's origin in Awake. StartTwinkle matches the child's
 * sorting order to this sprite and fades its alpha to 1 and back every 0.5 s, forever. StopTwinkle
 * kills that tween and leaves the child fully transparent.
 */
using UnityEngine;

public class Twinkle : MonoBehaviour
{
    tk2dSprite sprite;
    const string GREEN_HAT_LIGHTING_PATH = "Prefabs/GreenHatLighting";

    void Awake()
    {
        var go = Instantiate(Resources.Load<GameObject>(GREEN_HAT_LIGHTING_PATH));
        go.transform.parent = transform;
        go.transform.localPosition = Vector3.zero;
        sprite = go.GetComponent<tk2dSprite>();
    }

    DG.Tweening.Tween twinkleTween;
    [ContextMenu("Start")]
    public void StartTwinkle()
    {
        sprite.SortingOrder = transform.GetComponent<tk2dSprite>().SortingOrder;
        twinkleTween = DG.Tweening.DOTween.ToAlpha(() => sprite.color, x => sprite.color = x, 1, 0.5f).SetLoops(-1, DG.Tweening.LoopType.Yoyo);
    }

    [ContextMenu("Stop")]
    public void StopTwinkle()
    {
        twinkleTween.Kill();
        sprite.color = new Color(1, 1, 1, 0);
    }
}
