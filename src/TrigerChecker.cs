/*
 * Ends the game when an object tagged Player enters this object's trigger or collides with it; the
 * invincible tag does not count. The BoxCollider2D is enabled on GameStart and disabled on
 * GameWin, so contact after a win does nothing.
 */
using UnityEngine;
/// <summary>
/// 调控游戏失败的挂载脚本，如果角色碰到挂载gameover的gameobject则输掉游戏
/// </summary>
public class TrigerChecker : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        Sigleton<GameManager>.Instance.GameWin += OnGameWin;
        Sigleton<GameManager>.Instance.GameStart += OnGameStart;
    }

    private void OnGameStart(int obj)
    {
        GetComponent<BoxCollider2D>().enabled = true;
    }

    private void OnGameWin()
    {
        GetComponent<BoxCollider2D>().enabled = false;
    }

    /// <summary>
    ///     游戏结束直接调用GameManager单例对象的OnGameOver
    /// </summary>
    /// <param name="collision"></param>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            Sigleton<GameManager>.Instance.OnGameOver();
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.transform.tag == "Player")
        {
            Sigleton<GameManager>.Instance.OnGameOver();
        }
    }
}
