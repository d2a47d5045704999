using UnityEngine;

/// <summary>
/// 角色身上的特效
/// </summary>
public class PlayerWear : MonoBehaviour
{
    public tk2dSpriteAnimator effectAnimator;

    public void PlayThunderEffect()
    {
        effectAnimator.Play("thunder");
    }

    public void PlayMoneyEffect()
    {
        effectAnimator.Play("money");
    }
}
