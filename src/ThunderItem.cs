/*
 * Reacts when an object tagged Player or invincible touches the item, by trigger or by collision.
 * It calls ThunderManager.PlayThunderHit and NewSpawnManager.DizzierLast(5f), then deactivates
 * itself.
 */
using UnityEngine;
/// <summary>
/// 闪电道具，击中角色时播放闪电效果并使角色眩晕
/// </summary>
public class ThunderItem : ItemBase
{

    // Use this for initialization
    void Start()
    {

    }

    protected override void OnTriggerEnter2D(Collider2D c)
    {
        if (c.tag == "Player" || c.tag == "invincible")
        {
            // Only the trigger path plays the PlayerWear effect, which it finds on the collider's
            // parent chain.
            c.GetComponentInParent<PlayerWear>().PlayThunderEffect();
            Sigleton<ThunderManager>.Instance.PlayThunderHit();
            Sigleton<NewSpawnManager>.Instance.DizzierLast(5f);
            Recycle();
        }
    }

    void OnCollisionEnter2D(Collision2D c)
    {
        if (c.transform.tag == "Player" || c.transform.tag == "invincible")
        {
            Sigleton<NewSpawnManager>.Instance.DizzierLast(5f);
            Sigleton<ThunderManager>.Instance.PlayThunderHit();
            Recycle();
        }
    }

    protected override void Recycle()
    {
        this.gameObject.SetActive(false);

    }
}
