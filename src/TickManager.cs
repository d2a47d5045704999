/*
 * Runs the 60 s level countdown shown on this object's text mesh. It starts the countdown on
 * GameStart, stops play on GameWin, and lets items add time up to the 60 s cap; each tick or
 * change also moves the BannerManager banner.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class TickManager : Sigleton<TickManager>
{
    private tk2dTextMesh txtMesh;
    public int TimeSecond = 60;

    void Awake()
    {
        txtMesh = GetComponent<tk2dTextMesh>();
        Sigleton<GameManager>.Instance.GameStart += OnGameStart;
        Sigleton<GameManager>.Instance.GameOver += OnGameOver;
        Sigleton<GameManager>.Instance.GameRestart += OnGameRestart;
        Sigleton<GameManager>.Instance.GameWin += OnGameWin;
    }

    private void OnGameWin()
    {
        Sigleton<GameManager>.Instance.IsPlaying = false;
    }

    private void OnGameStart(int index)
    {
        TimeSecond = 60;
        StopAllCoroutines();
        StartCoroutine(Timer());
    }

    private void OnGameRestart()
    {
    }

    private void OnGameOver()
    {
    }

    IEnumerator Timer()
    {
        while (Sigleton<GameManager>.Instance.IsPlaying)
        {
            // The text shows the value before it drops: from 60 it shows 60 down to 1. On the 61st
            // pass, with TimeSecond at 0, the game ends.
            if (TimeSecond - 1 < 0)
            {
                Sigleton<GameManager>.Instance.OnGameOver();
                yield break;
            }
            txtMesh.text = (TimeSecond--).ToString();
            Sigleton<BannerManager>.Instance.SowMoveLeft();
            yield return new WaitForSeconds(1);
        }
    }


    public void AddTime(int addDelta)
    {
        if (addDelta < 0)
        {
            return;
        }
        // Adding past the cap clamps to 60, so 57 + 5 gives 60. 50 + 5 gives 55 along with the
        // scale and green flash; the text updates on the next tick.
        if (addDelta + TimeSecond > 60)
        {
            TimeSecond = 60;
            Sigleton<BannerManager>.Instance.SowReset();
        }
        else
        {
            txtMesh.transform.DOScale(new Vector3(1.2f, 1.2f), 1.2f).OnComplete(() => { txtMesh.transform.localScale = Vector3.one; });
            DOTween.To(() => txtMesh.color, c => txtMesh.color = c, Color.green, 1.2f)
                .OnComplete(() =>
                {
                    txtMesh.color = Color.white;
                });
            TimeSecond += addDelta;
            Sigleton<BannerManager>.Instance.SowMoveRight(addDelta);
        }
    }
}
