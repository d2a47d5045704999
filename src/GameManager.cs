using System;
using UnityEngine;

/// <summary>
/// 游戏流程：开始、结束、胜利、暂停与声音开关
/// </summary>
public class GameManager : Sigleton<GameManager>
{
    public event Action<int> GameStart;
    public event Action GameOver;
    public event Action GameRestart;
    public event Action GameWin;

    public bool IsPlaying;
    public int currentIndex;

    public void OnEnterGame(int index)
    {
        currentIndex = index;
        Time.timeScale = 1;
        IsPlaying = true;
        GameStart?.Invoke(index);
    }

    public void OnGameOver()
    {
        IsPlaying = false;
        GameOver?.Invoke();
    }

    /// <summary>
    /// Stars are the seconds left / 20, so 0 to 3.
    /// </summary>
    public void OnGameWin()
    {
        Sigleton<SaveManager>.Instance.Save(currentIndex, Sigleton<TickManager>.Instance.TimeSecond / 20);
        GameWin?.Invoke();
        Sigleton<StartUI>.Instance.ShowWinPanel();
    }

    public void OnPauseClick()
    {
        Time.timeScale = Time.timeScale == 0 ? 1 : 0;
    }

    public void OnAudioBGPause()
    {
        Mute(Sigleton<MusicController>.Instance, "bg_flag", true);
    }

    public void OnAudioBGResume()
    {
        Mute(Sigleton<MusicController>.Instance, "bg_flag", false);
    }

    public void OnAudioEffectPause()
    {
        Mute(Sigleton<StartUI>.Instance, "bg_e_flag", true);
    }

    public void OnAudioEffectResume()
    {
        Mute(Sigleton<StartUI>.Instance, "bg_e_flag", false);
    }

    /// <summary>
    /// The flag is 0 while muted, 1 otherwise; StartUI reads it at start.
    /// </summary>
    private static void Mute(Component owner, string flag, bool mute)
    {
        owner.GetComponent<AudioSource>().mute = mute;
        PlayerPrefs.SetInt(flag, mute ? 0 : 1);
    }
}
