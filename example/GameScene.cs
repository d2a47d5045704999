// The game scene, build index 1, built in code as the editor's scene and prefabs would hold it.
// Sounds and art are blank placeholders: named clips and sprites with nothing in them.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class GameScene
{
    public const string PlayerCollider = "PlayerCollider";

    public static void Build()
    {
        Prefab("Prefabs/GreenHatEnemy", false);
        var spHat = Prefab("Prefabs/GreenHatSpEnemy", true);
        spHat.AddComponent<TrailRenderer>();
        spHat.AddComponent<Twinkle>();
        var glow = Add<tk2dSprite>("GreenHatLighting");
        glow.color = new Color(1, 1, 1, 0);
        Resources.Register("Prefabs/GreenHatLighting", glow.gameObject);
        Resources.Register("btnclick", new AudioClip { name = "btnclick" });

        var gizmos = Add<GizmosHelper>("GizmosHelper");
        gizmos.RowPosList = new[] { -3.34f, -1.67f, 0, 1.67f, 3.34f }.ToList();
        gizmos.deltaYoffset = 1.5f;
        Add<SpawnManager>("SpawnManager", null, 0, 6).jsonAsset =
            new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Coordinates.json")));
        var music = Add<AudioSource>("MusicController");
        music.clip = new AudioClip { name = "bgm" };
        music.gameObject.AddComponent<MusicController>();

        var gameBG = Add<tk2dSprite>("GameBG");
        var gameBGz = Add<tk2dSprite>("GameBGz", null, 0, 0.4f);
        var topGroup = Make("TopGroup", null, 0, -2.4f).transform;
        var timer = Add<tk2dTextMesh>("Timer", topGroup, 0, 7);
        timer.text = "60";
        timer.gameObject.AddComponent<TickManager>();
        Add<BannerManager>("Banner", topGroup, 0, 6.4f);
        var btnPause = Add<tk2dButton>("btnPause", topGroup, -4, 7);
        var thunder = Add<ThunderManager>("ThunderManager", topGroup, 0, 5);
        var face = Add<tk2dSprite>("Face", thunder.transform);
        face.SetSprite(1);
        Set(thunder, "laowang", face);
        Set(thunder, "thunderAnimator", Add<tk2dSpriteAnimator>("Bolt", thunder.transform, 0, 0, false));

        var vine = Add<tk2dSprite>("VineController", null, 0, -6);
        var levels = new Transform[8];
        for (var i = 0; i < levels.Length; i++)
        {
            levels[i] = Make("Level" + i, vine.transform, 0, 1.52f * i).transform;
            Make("Decoration", levels[i]);
        }
        vine.gameObject.AddComponent<VineController>().mLevelArray = levels;
        var vineBottom = Make("VineBottom", null, 0, -7.5f).transform;
        var player = Add<PlayerWear>("Player", null, 0, -4.5f);
        Add<BoxCollider2D>(PlayerCollider, player.transform).gameObject.tag = "Player";
        player.effectAnimator = Add<tk2dSpriteAnimator>("Effect", player.transform);
        Item<TimeAddItem>(2);
        Item<ThunderItem>(-2);

        var uiRoot = Add<UIRoot>("UIRoot");
        uiRoot.gameOverPanel = Make("GameOverPanel", uiRoot.transform, 0, 0, false);
        var gameOver = uiRoot.gameOverPanel.transform;
        uiRoot.finalResultTextMesh = Add<tk2dTextMesh>("FinalResult", gameOver, 0, 1);
        uiRoot.btnGameOver = Add<tk2dButton>("btnGameOver", gameOver, -1, -2, false);
        uiRoot.nextBtn = Make("btnNext", gameOver, 1, -2, false);

        // Made last, so its Start (which may enter a level) runs after the others'.
        var ui = Make("StartUI");
        ui.AddComponent<AudioSource>();
        var startUI = ui.AddComponent<StartUI>();
        var panel = Make("Panel", ui.transform);
        Set(startUI, "panel", panel);
        Make("Title", panel.transform, 0, 4).AddComponent<TitleAnimation>();

        var select = Panel(startUI, "selectPanel", "SelectPanel");
        var locks = new GameObject[8];
        var stars = new Transform[8];
        for (var i = 0; i < 8; i++)
        {
            var level = Make("Lv" + i, select.transform, i % 4 * 2 - 3, 2 - i / 4 * 3).transform;
            locks[i] = Make("Lock", level);
            stars[i] = Make("Stars", level, 0, -1).transform;
            for (var j = 0; j < 3; j++) Make("Star", stars[i], j - 1, 0, false);
        }
        select.AddComponent<SelectPanel>().locks = locks;
        select.AddComponent<SelectHornorManager>().starGroups = stars;

        var achievement = Panel(startUI, "achievementPanel", "AchievementPanel");
        achievement.AddComponent<HornorManager>().honors = Enumerable.Range(0, 8)
            .Select(i => Make("Honor" + i, achievement.transform, i % 4 * 2 - 3, 2 - i / 4 * 3, false)).ToArray();
        var achieve = achievement.AddComponent<AchieveManager>();
        achieve.starsText = Add<tk2dTextMesh>("StarsNum", achievement.transform, 0, -3);
        achieve.percentBar = Add<Image>("Bar", achievement.transform, 0, -4);

        var setting = Panel(startUI, "settingPanel", "SettingPanel");
        startUI.sprite_sound_on = new Sprite { name = "sound_on" };
        startUI.sprite_sound_off = new Sprite { name = "sound_off" };
        startUI.effect_on = new Sprite { name = "effect_on" };
        startUI.effect_off = new Sprite { name = "effect_off" };
        startUI.btnSound = Switch("btnSound", setting.transform, -1, startUI.sprite_sound_on);
        startUI.btnEffect = Switch("btnEffect", setting.transform, 1, startUI.effect_on);
        Panel(startUI, "winPanel", "WinPanel");
        Panel(startUI, "pausePanel", "PausePanel");
        startUI.teamPanel = Make("TeamPanel", ui.transform, 0, 0, false);
        startUI.btnPasue = btnPause;
        startUI.gameBG = gameBG;
        startUI.gameBGz = gameBGz;
        startUI.vine = vine;
        startUI.topGroup = topGroup;
        startUI.vineBottom = vineBottom;
        startUI.player = player.transform;
    }

    private static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y);
        go.SetActive(active);
        return go;
    }

    private static T Add<T>(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
        where T : Component, new()
    {
        return Make(name, parent, x, y, active).AddComponent<T>();
    }

    /// <summary>
    /// What the inspector sets on a serialized private field.
    /// </summary>
    private static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    private static GameObject Panel(StartUI startUI, string field, string name)
    {
        var panel = Make(name, startUI.transform, 0, 0, false);
        Set(startUI, field, panel);
        return panel;
    }

    private static GameObject Prefab(string path, bool isSp)
    {
        var go = Make(Path.GetFileName(path));
        go.AddComponent<tk2dSprite>();
        go.AddComponent<GreenHatItem>().isSp = isSp;
        go.AddComponent<BoxCollider2D>().isTrigger = true;
        go.AddComponent<TrigerChecker>();
        Resources.Register(path, go);
        return go;
    }

    private static void Item<T>(float x) where T : ItemBase, new()
    {
        var go = Make(typeof(T).Name, null, x, 2);
        go.AddComponent<BoxCollider2D>().isTrigger = true;
        go.AddComponent<T>();
    }

    private static Button Switch(string name, Transform parent, float x, Sprite sprite)
    {
        var button = Add<Button>(name, parent, x);
        button.gameObject.AddComponent<Image>().sprite = sprite;
        return button;
    }
}
