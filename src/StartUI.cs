/*
 * Drives the start scene's menus and in-game buttons: it switches panels, toggles background music
 * and effects, and enters levels through GameManager. Audio choices persist in PlayerPrefs under
 * bg_flag and bg_e_flag and are read once in Start. Moving between levels reloads scene 1.
 * RestartAgain and NextOne load it, then write a load_flag_to_what value and a level index in
 * load_flag. Start in the reloaded scene reads these to open the select panel or enter the stored
 * level, and deletes the keys after use. Most handlers play the button click clip first.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StartUI : Sigleton<StartUI>
{
    /// <summary>
    /// 开始界面
    /// </summary>
    [SerializeField] private GameObject panel;


    /// 选择界面
    [SerializeField] private GameObject selectPanel;

    /// <summary>
    /// 成就界面
    /// </summary>
    [SerializeField] private GameObject achievementPanel;

    [SerializeField] private GameObject winPanel;



    [SerializeField] private GameObject pausePanel;

    /// <summary>
    /// 设置面板
    /// </summary>
    [SerializeField] private GameObject settingPanel;

    /// <summary>
    /// Only Fade changes its alpha.
    /// </summary>
    private CanvasGroup mCanvasGroup;

    private AudioClip btnClickClip;

    /// <summary>
    /// 播放按钮音效
    /// </summary>
    private const string BTN_CLICK_CLIP_PATH = "btnclick";

    private AudioSource mAudioSource;

    /// <summary>
    /// 团队面板
    /// </summary>
    public GameObject teamPanel;

    /// <summary>
    /// 游戏中左上角暂停按钮
    /// </summary>
    public tk2dButton btnPasue;


    /// <summary>
    /// 加载标识
    /// </summary>
    public const string load_flag_to_what = "loadToWhat";
    /// <summary>
    /// 加载标识：返回选关界面
    /// </summary>
    public const string load_flag_to_select = "loadToSelect";
    /// <summary>
    /// 加载标识：开启下一关
    /// </summary>
    public const string load_flag_to_next = "loadToNext";
    /// <summary>
    /// 加载标识：再挑战
    /// </summary>
    public const string load_flag_to_again = "loadToAgain";
    /// <summary>
    /// PlayerPrefs key for the level index to enter after a reload. SetFlagToNext and
    /// SetFlagToAgain write it, and TurnToNextPanel and TurnToAgainPanel read and delete it.
    /// </summary>
    public const string load_flag = "loadToIndex";

    /// <summary>
    /// 背景音效精灵
    /// </summary>
    public Sprite sprite_sound_on;
    /// <summary>
    /// The sprite shown on btnSound is the only record of the music state; OnClickSoundBtn compares
    /// it against this pair.
    /// </summary>
    public Sprite sprite_sound_off;
    /// <summary>
    /// 音效精灵
    /// </summary>
    public Sprite effect_on;
    public Sprite effect_off;

    /// <summary>
    /// 背景音效按钮
    /// </summary>
    public Button btnSound;
    public Button btnEffect;


    /// <summary>
    /// Scene objects that Awake stretches or shifts for tall screens.
    /// </summary>
    public tk2dSprite gameBG;
    public tk2dSprite vine;
    public tk2dSprite gameBGz;

    public Transform pathRoot;

    public Transform topGroup;

    public Transform vineBottom;

    public Transform player;

    private void Awake()
    {
        // Both values are int, so the division truncates. 2340×1080 gives 2 and takes this branch,
        // while 1920×1080 gives 1 and keeps the default layout; any ratio from 2.0 up to below 3.0
        // matches.
        if (Screen.height / Screen.width == 2)
        {
            gameBG.scale = new Vector3(1, 1.13f, 1);
            var n = gameBGz.transform.localPosition;
            gameBGz.scale = new Vector3(1.020882f, 1.13f, 1);
            gameBGz.transform.localPosition = new Vector3(n.x, 0.59f, 0);
            topGroup.transform.localPosition = new Vector3(0, -1.8f, 0);
            // The vine, its bottom and the player all move up 0.6, so their positions relative to
            // one another stay the same.
            vine.transform.localPosition += new Vector3(0, 0.6f);
            vineBottom.localPosition += new Vector3(0, 0.6f);
            player.localPosition += new Vector3(0, 0.6f);
        }
    }

    private void Start()
    {
        mCanvasGroup = GetComponent<CanvasGroup>();
        btnClickClip = Resources.Load<AudioClip>(BTN_CLICK_CLIP_PATH);
        // Fetched before the redirect checks below, because TurnToSelectPanel and OnClickLv play
        // the click clip through it.
        mAudioSource = GetComponent<AudioSource>();

        // A missing key counts as on; only a stored 0 pauses the audio and shows the off sprite.
        if (PlayerPrefs.HasKey("bg_flag") && PlayerPrefs.GetInt("bg_flag") == 0)
        {
            Sigleton<GameManager>.Instance.OnAudioBGPause();
            btnSound.GetComponent<Image>().sprite = sprite_sound_off;
        }
        if (PlayerPrefs.HasKey("bg_e_flag") && PlayerPrefs.GetInt("bg_e_flag") == 0)
        {
            Sigleton<GameManager>.Instance.OnAudioEffectPause();
            btnEffect.GetComponent<Image>().sprite = effect_off;
        }

        // The three checks choose the screen to show after a reload, and each Turn* method deletes
        // the key so the redirect happens once. When none of the three values is stored, the start
        // panel stays shown.
        if (PlayerPrefs.GetString(load_flag_to_what) == load_flag_to_select)
        {
            TurnToSelectPanel();
        }
        if (PlayerPrefs.GetString(load_flag_to_what) == load_flag_to_next)
        {
            TurnToNextPanel();
        }
        if (PlayerPrefs.GetString(load_flag_to_what) == load_flag_to_again)
        {
            TurnToAgainPanel();
        }
        btnSound.onClick.AddListener(OnClickSoundBtn);
        btnEffect.onClick.AddListener(OnClickEffectBtn);
        // The pause button only plays the click here; its argument is ignored.
        btnPasue.ButtonPressedEvent += source => { PlayClickEffect(); };
    }

    private void OnClickSoundBtn()
    {
        PlayClickEffect();
        var img = btnSound.GetComponent<Image>();
        // The current sprite is the state: the on sprite pauses, the off sprite resumes, and the
        // sprite is then swapped. A sprite matching neither calls no audio method but becomes
        // sprite_sound_on.
        if (img.sprite == sprite_sound_on)
        {
            Sigleton<GameManager>.Instance.OnAudioBGPause();
        }
        if (img.sprite == sprite_sound_off)
        {
            Sigleton<GameManager>.Instance.OnAudioBGResume();
        }
        img.sprite = (img.sprite == sprite_sound_on) ? sprite_sound_off : sprite_sound_on;
    }

    private void OnClickEffectBtn()
    {
        PlayClickEffect();
        var img = btnEffect.GetComponent<Image>();
        // Same sprite-as-state toggle, for the effect channel.
        if (img.sprite == effect_on)
        {
            Sigleton<GameManager>.Instance.OnAudioEffectPause();
        }
        if (img.sprite == effect_off)
        {
            Sigleton<GameManager>.Instance.OnAudioEffectResume();
        }
        img.sprite = img.sprite == effect_on ? effect_off : effect_on;
    }

    /// <summary>
    /// 打开设置界面
    /// </summary>
    public void OpenSettingPanel()
    {
        PlayClickEffect();
        settingPanel.gameObject.SetActive(true);
    }
    /// <summary>
    /// 关闭设置界面
    /// </summary>
    public void CloseSettingPanel()
    {
        PlayClickEffect();
        settingPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// 点击开始按钮
    /// </summary>
    public void OnClickStartButton()
    {
        PlayClickEffect();
        panel.SetActive(false);
        selectPanel.SetActive(true);
        // SaveManager is initialised before its data is loaded.
        Sigleton<SaveManager>.Instance.Init();
        var curInfo = Sigleton<SaveManager>.Instance.Load();
        int maxStar = -1;
        for (int i = 0; i < curInfo.Count; i++)
        {
            // maxStar ends as the index field of the last entry with stars >= 0, or -1 if there is
            // none, and UnLock gets one more. For stars [3, 0, -1] with indexes 0, 1, 2, maxStar
            // is 1 and UnLock(2) is called.
            if (curInfo[i].stars >= 0) { maxStar = curInfo[i].index; }
        }
        Sigleton<SelectPanel>.Instance.UnLock(maxStar + 1);
        Sigleton<SelectHornorManager>.Instance.UpdateInfo();
    }

    /// <summary>
    /// 设置跳转到选关界面的标识
    /// </summary>
    public void SetFlagToSelect()
    {
        PlayerPrefs.SetString(load_flag_to_what, load_flag_to_select);
    }

    /// <summary>
    /// 设置跳转到下一关的标识
    /// </summary>
    public void SetFlagToNext()
    {
        PlayerPrefs.SetString(load_flag_to_what, load_flag_to_next);
        // Stores the next level's index for TurnToNextPanel after the reload; from level 2 it
        // stores 3.
        PlayerPrefs.SetInt(load_flag, Sigleton<GameManager>.Instance.currentIndex + 1);
    }

    /// <summary>
    /// 设置跳转再挑战的标识
    /// </summary>
    public void SetFlagToAgain()
    {
        PlayerPrefs.SetString(load_flag_to_what, load_flag_to_again);
        // Stores the current level's index so TurnToAgainPanel re-enters the same level.
        PlayerPrefs.SetInt(load_flag, Sigleton<GameManager>.Instance.currentIndex);
    }
    /// <summary>
    /// 来到了选关界面
    /// </summary>
    public void TurnToSelectPanel()
    {
        PlayClickEffect();
        panel.SetActive(false);
        selectPanel.SetActive(true);
        var curInfo = Sigleton<SaveManager>.Instance.Load();
        int maxStar = -1;
        for (int i = 0; i < curInfo.Count; i++)
        {
            // Here maxStar is the list position of the last entry with stars >= 0; if there is
            // none it stays -1 and UnLock(0) is called.
            if (curInfo[i].stars >= 0) { maxStar = i; }
        }
        Sigleton<SelectPanel>.Instance.UnLock(maxStar + 1);
        Sigleton<SelectHornorManager>.Instance.UpdateInfo();
        PlayerPrefs.DeleteKey(load_flag_to_what);
    }

    /// <summary>
    /// 来到了下一关
    /// </summary>
    public void TurnToNextPanel()
    {
        panel.SetActive(false);
        Debug.Log(PlayerPrefs.GetInt(load_flag));
        // PlayerPrefs.GetInt returns 0 when load_flag is missing, so level 0 would be entered in
        // that case.
        OnClickLv(PlayerPrefs.GetInt(load_flag));
        PlayerPrefs.DeleteKey(load_flag_to_what);
        PlayerPrefs.DeleteKey(load_flag);
    }

    /// <summary>
    /// 来到了再挑战界面
    /// </summary>
    public void TurnToAgainPanel()
    {
        panel.SetActive(false);
        OnClickLv(PlayerPrefs.GetInt(load_flag));
        PlayerPrefs.DeleteKey(load_flag_to_what);
        PlayerPrefs.DeleteKey(load_flag);
    }



    public void RestartAgain()
    {
        PlayClickEffect();
        // SceneManager.LoadScene completes in the next frame, so the flags written right after it
        // are already stored when the reloaded scene's Start reads them.
        TestLoad();
        SetFlagToAgain();
    }
    public void NextOne()
    {
        PlayClickEffect();
        TestLoad();
        SetFlagToNext();
    }

    /// <summary>
    /// 点击开始游戏按钮
    /// </summary>
    public void OnClickStartGameButton()
    {
        PlayClickEffect();
        selectPanel.SetActive(false);
    }


    /// <summary>
    /// 点击进入某一关
    /// </summary>
    /// <param name="index"></param>
    public void OnClickLv(int index)
    {
        PlayClickEffect();
        // Hides the select panel, then starts the level in GameManager and starts the background
        // music.
        OnClickStartGameButton();
        Sigleton<GameManager>.Instance.OnEnterGame(index);
        Sigleton<MusicController>.Instance.PlayBGM();
    }


    private void PlayClickEffect()
    {
        // PlayOneShot lets clicks in quick succession overlap rather than cut each other off.
        mAudioSource.PlayOneShot(btnClickClip);
    }



    private IEnumerator Fade()
    {
        // Each run lowers alpha by a single 0.01 step and then waits.
        mCanvasGroup.alpha -= 0.01f;
        yield return new WaitForSeconds(0.005f);
    }

    /// <summary>
    /// 退出游戏
    /// </summary>
    public void Exit()
    {
        Application.Quit();
    }

    /// <summary>
    /// 显示团队详细信息
    /// </summary>
    public void ShowTeamMember()
    {
        teamPanel.SetActive(true);
    }

    /// <summary>
    /// 打开成就面板
    /// </summary>
    public void ShowAchievementPanel()
    {
        PlayClickEffect();
        achievementPanel.SetActive(true);

        Sigleton<HornorManager>.Instance.UpdateInfo();
        // The star total is divided by 24.0 as a float, so 12 stars pass 0.5. GetStarsNumAndUpdate
        // runs before UpdateAchievePercent receives the result.
        Sigleton<AchieveManager>.Instance.UpdateAchievePercent(Sigleton<AchieveManager>.Instance.GetStarsNumAndUpdate() / 24.0f);

    }
    /// <summary>
    /// 从成就面板回到开始画面
    /// </summary>
    public void ReturnAchievementPanel()
    {
        PlayClickEffect();
        achievementPanel.SetActive(false);
    }

    public void ShowWinPanel()
    {
        winPanel.SetActive(true);
    }

    public void ReturnMain()
    {
        PlayClickEffect();
        selectPanel.SetActive(false);
        panel.SetActive(true);
    }

    public void TestLoad()
    {
        SceneManager.LoadScene(1);
    }

    /// <summary>
    /// 显示游戏暂停界面
    /// </summary>
    public void ShowPausePanel()
    {
        pausePanel.SetActive(true);
        // Shows the pause panel and tells GameManager to pause; HidePausePanel only hides the
        // panel.
        Sigleton<GameManager>.Instance.OnPauseClick();
    }
    /// <summary>
    /// 关闭游戏暂停界面
    /// </summary>
    public void HidePausePanel()
    {
        pausePanel.SetActive(false);
    }
}
