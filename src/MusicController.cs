using UnityEngine;

/// <summary>
/// 背景音乐
/// </summary>
public class MusicController : Sigleton<MusicController>
{
    public void PlayBGM()
    {
        GetComponent<AudioSource>().Play();
    }
}
