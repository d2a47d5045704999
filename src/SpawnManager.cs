/*
 * Spawns falling enemies for a level from a JSON table of coordinate groups and reuses them
 * through two list-based pools. Awake subscribes StartGame to GameManager.GameStart and parses the
 * JSON, and Start builds the column and row offset tables that the coordinates index into.
 * StartGame loads the prefabs, makes fresh pools and starts two coroutines. StartSpawn places one
 * random pattern of the current group every 1.3 s and moves to the next group every 20 s, up to
 * group 2. StartSpawnRandom drops a single Sp enemy at a random column every 0.7 to 1 s, while
 * AddSpeed raises the speed of later regular enemies in 0.5 steps up to a cap tied to the group.
 */
using JetBrains.Annotations;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
///     每一个游戏关卡对应一个SpawnManager实例
/// </summary>
public class SpawnManager : Sigleton<SpawnManager>
{
    /// <summary>
    /// 敌人预设
    /// </summary>
    private GameObject enemyPrefab;
    /// <summary>
    /// 敌人预设路径
    /// </summary>
    private const string enemyPath = "Prefabs/GreenHatEnemy";
    /// <summary>
    /// 特殊敌人预设
    /// </summary>
    private GameObject enemySpPrefab;
    /// <summary>
    /// 敌人特殊预设路径
    /// </summary>
    private const string enemySpPath = "Prefabs/GreenHatSpEnemy";
    /// <summary>
    /// 缓冲池
    /// </summary>
    [SerializeField] private List<GameObject> EnemyList;
    /// <summary>
    /// 缓冲池
    /// </summary>
    private List<GameObject> EnemySpList;
    /// <summary>
    /// 左边界
    /// </summary>
    private const float leftEdge = -4.17f;
    /// <summary>
    /// 右边界
    /// </summary>
    private const float rightEdge = 4.17f;
    /// <summary>
    /// 属落初速度
    /// </summary>
    private const float start_speed = 12f;

    /// <summary>
    /// Time the current group began; StartSpawn compares it with now to decide when to switch
    /// groups after 20 s.
    /// </summary>
    private DateTime startTime;


    /// <summary>
    /// x轴坐标偏移量列表
    /// </summary>
    private float[] xoffsets;
    /// <summary>
    /// y轴坐标偏移量列表
    /// </summary>
    private float[] yoffsets;

    /// <summary>
    /// Extra fall speed added to start_speed for each regular enemy, grown by 0.5 per AddSpeed
    /// call.
    /// </summary>
    private float speedDelta;
    /// <summary>
    /// 生成yoffset列表的间隔时间
    /// </summary>
    private float spawnSpanTime = 1.3f;
    /// <summary>
    /// 敌人出生坐标配置Json
    /// </summary>
    public TextAsset jsonAsset;
    /// <summary>
    /// The outer list holds groups, the middle list the patterns of a group, and the inner list the
    /// coordinates of one pattern; each Coordinate's x indexes xoffsets and its y indexes yoffsets.
    /// </summary>
    private List<List<List<Coordinate>>> CoordinateGroupList;
    /// <summary>
    /// Stays -1 until StartGame runs; after that it is the group StartSpawn uses, from 0 to 2.
    /// </summary>
    private int currentGroupIndex = -1;


    private void Awake()
    {
        //开始游戏
        Sigleton<GameManager>.Instance.GameStart += StartGame;
        //解析json，初始化坐标组
        ParseCoordinateGroups();
    }

    // Use this for initialization
    private void Start()
    {
        // Column positions come from GizmosHelper, so a Coordinate x must be below
        // RowPosList.Count.
        xoffsets = Sigleton<GizmosHelper>.Instance.RowPosList.ToArray();
        var positivePlusYoffset = Sigleton<GizmosHelper>.Instance.deltaYoffset;
        // Six rows at 0 to 5 times deltaYoffset, so a Coordinate y must be 0 to 5; with
        // deltaYoffset 1.5, y = 2 places the enemy at local y 3.
        yoffsets = new[]
        {
            0,
            positivePlusYoffset,
            positivePlusYoffset*2,
            positivePlusYoffset*3,
            positivePlusYoffset*4,
            positivePlusYoffset*5
        };
    }

    private void StartGame(int index)
    {
        enemyPrefab = Resources.Load<GameObject>(enemyPath);
        enemySpPrefab = Resources.Load<GameObject>(enemySpPath);

        EnemyList = new List<GameObject>();
        EnemySpList = new List<GameObject>();
        startTime = DateTime.Now;
        //开启常规批次的协程生成控制器
        StartCoroutine(StartSpawn(0));
        //开启特殊批次的协程生成控制器
        StartCoroutine(StartSpawnRandom());
        // Set before InvokeRepeating so that AddSpeed's first stop target is 2 * (0 + 1) = 2,
        // reached after four calls at 0, 5, 10 and 15 s.
        currentGroupIndex = 0;
        InvokeRepeating("AddSpeed", 0, 5);
    }

    /// <summary>
    /// 解析Json，生成坐标组列表
    /// </summary>
    private void ParseCoordinateGroups()
    {
        CoordinateGroupList =
            JsonConvert.DeserializeObject<List<List<List<Coordinate>>>>(jsonAsset.text);
    }

    /// <summary>
    /// Debug helper that prints one line per pattern, with each coordinate's text followed by a
    /// comma.
    /// </summary>
    private void PrintList(List<List<Coordinate>> group)
    {
        for (var i = 0; i < group.Count; i++)
        {
            var sb = new StringBuilder();
            foreach (var coordinate in group[i])
            {
                sb.Append(coordinate + ",");
            }
            print(sb);
        }
    }

    private void AddSpeed()
    {
        speedDelta += 0.5f;
        // The cap climbs by 2 per group. Group 0 stops at 2.0, group 1 continues from 2.0 and
        // stops at 4.0, and group 2 stops at 6.0, so each group gets four 0.5 steps. Sums of 0.5
        // are exact in float, which lets the equality match.
        if (speedDelta == 2 * (currentGroupIndex + 1))
        {
            CancelInvoke("AddSpeed");
        }
    }

    /// <summary>
    /// Loops while GameManager.IsPlaying. Each pass spawns every coordinate of one random pattern
    /// from group groupId at the current speed, then waits spawnSpanTime.
    /// </summary>
    private IEnumerator StartSpawn(int groupId)
    {
        while (Sigleton<GameManager>.Instance.IsPlaying)
        {
            var group = CoordinateGroupList[groupId];
            // Integer Random.Range excludes the upper bound, so index runs from 0 to group.Count -
            // 1.
            var index = Random.Range(0, group.Count);
            for (var i = 0; i < group[index].Count; i++)
            {
                var xoffset = xoffsets[group[index][i].x];
                var yoffset = yoffsets[group[index][i].y];
                var go = Spawn();
                go.transform.localPosition = new Vector3(xoffset, yoffset, 0);
                // A reused GameObject keeps its transform and sprite state from its earlier use,
                // so rotation and color are set back here.
                go.transform.localEulerAngles = Vector3.zero;
                go.GetComponent<tk2dSprite>().color = Color.white;
                // Speed is fixed at spawn as 12 + speedDelta, for example 13.5 after three
                // AddSpeed calls.
                go.GetComponent<GreenHatItem>().moveSpeed = start_speed + speedDelta;
                go.SetActive(true);
            }
            yield return new WaitForSeconds(spawnSpanTime);
            var ts = DateTime.Now - startTime;

            // Switches only away from groups 0 and 1, so group 2 runs until play ends.
            // StopAllCoroutines also ends the random spawner, which is restarted next to the new
            // group, and startTime restarts the 20 s count.
            if (ts.TotalSeconds >= 20 && currentGroupIndex + 1 <= 2)
            {
                StopAllCoroutines();
                StartCoroutine(StartSpawnRandom());

                // Pre-increment: the new coroutine gets the next group, and currentGroupIndex
                // already holds that group when AddSpeed restarts.
                StartCoroutine(StartSpawn(++currentGroupIndex));
                InvokeRepeating("AddSpeed", 0, 5);
                startTime = DateTime.Now;
            }
        }
    }

    private IEnumerator StartSpawnRandom()
    {
        while (Sigleton<GameManager>.Instance.IsPlaying)
        {
            // The loop body runs once, so each pass spawns one Sp enemy.
            for (var j = 0; j < 1; j++)
            {
                var go = SpawnSp();
                var xoffset = xoffsets[Random.Range(0, xoffsets.Length)];

                go.transform.localPosition = new Vector3(xoffset, 0, 0);
                // Sp enemies use a fixed speed of 30 that ignores speedDelta, and they start at
                // row 0.
                go.GetComponent<GreenHatItem>().moveSpeed = 30;
                go.GetComponent<GreenHatItem>().ResetTrailer();
                go.SetActive(true);
            }
            yield return new WaitForSeconds(Random.Range(0.7f, 1f));
        }
    }

    private void Update()
    {
    }

    /// <summary>
    ///     先看对象池有没有，没有则instantiate，有则取出
    /// </summary>
    /// <returns></returns>
    private GameObject Spawn()
    {
        GameObject go = null;
        // Takes the last pooled object and first instantiates one into the pool if it is empty, so
        // the pool works as a stack. The object comes back parented to this manager at its local
        // origin, still inactive if it was pooled that way.
        if (EnemyList.Count <= 0)
        {
            go = Instantiate(enemyPrefab);
            EnemyList.Add(go);
        }
        go = EnemyList[EnemyList.Count - 1];
        EnemyList.Remove(go);
        go.transform.parent = transform;
        go.transform.localPosition = Vector3.zero;
        return go;
    }

    private GameObject SpawnSp()
    {
        GameObject go = null;
        if (EnemySpList.Count <= 0)
        {
            // Same stack-style reuse as Spawn, but over the Sp pool.
            go = Instantiate(enemySpPrefab);
            EnemySpList.Add(go);
        }
        go = EnemySpList[EnemySpList.Count - 1];
        EnemySpList.Remove(go);
        go.transform.parent = transform;
        go.transform.localPosition = Vector3.zero;
        return go;
    }

    /// <summary>
    ///     取消绿帽子调用
    /// </summary>
    /// <param name="greenHat"></param>
    public void UnSpawn([NotNull] GreenHatItem greenHat)
    {
        if (greenHat == null) throw new ArgumentNullException("greenHat");
        // Returns a regular enemy to the pool and hides it; Spawn hands out the most recently
        // returned one first.
        EnemyList.Add(greenHat.gameObject);
        greenHat.gameObject.SetActive(false);
    }

    public void UnSpawnSp([NotNull] GreenHatItem greenHat)
    {
        if (greenHat == null) throw new ArgumentNullException("greenHat");
        // Sp counterpart of UnSpawn; an object returned here is reused only by SpawnSp.
        EnemySpList.Add(greenHat.gameObject);
        greenHat.gameObject.SetActive(false);
    }
}
