using UnityEngine;

/// <summary>
/// 道具基类
/// </summary>
public abstract class ItemBase : MonoBehaviour
{
    protected abstract void OnTriggerEnter2D(Collider2D c);

    protected abstract void Recycle();
}
