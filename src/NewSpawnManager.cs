using System.Collections;
using UnityEngine;

/// <summary>
/// 角色眩晕
/// </summary>
public class NewSpawnManager : Sigleton<NewSpawnManager>
{
    public bool IsDizzy;

    /// <summary>
    /// A new hit restarts the count.
    /// </summary>
    public void DizzierLast(float seconds)
    {
        StopAllCoroutines();
        StartCoroutine(Dizzy(seconds));
    }

    private IEnumerator Dizzy(float seconds)
    {
        IsDizzy = true;
        yield return new WaitForSeconds(seconds);
        IsDizzy = false;
    }
}
