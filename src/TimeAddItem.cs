/*
 * Adds addValue seconds to the TickManager countdown when an object tagged Player or invincible
 * touches the item, by trigger or by collision, then deactivates it. The trigger path also plays
 * PlayerWear's money effect.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 时间道具，增加游戏剩余时间
/// </summary>
public class TimeAddItem : ItemBase
{
    public int addValue = 5;

    void OnCollisionEnter2D(Collision2D c)
    {
        if (c.transform.tag == "Player" || c.transform.tag == "invincible")
        {
            Sigleton<TickManager>.Instance.AddTime(addValue);
            Recycle();
        }
    }

    protected override void OnTriggerEnter2D(Collider2D c)
    {
        if (c.tag == "Player" || c.tag == "invincible")
        {
            c.GetComponentInParent<PlayerWear>().PlayMoneyEffect();
            Sigleton<TickManager>.Instance.AddTime(addValue);
            Recycle();
        }
    }

    protected override void Recycle()
    {
        this.gameObject.SetActive(false);
    }
}
