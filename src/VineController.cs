/*
 * Moves the vine up or down in 1.52 steps and grows each level's decorations as it climbs. Init
 * hides the children of every mLevelArray entry. GrowUp raises the vine and, when the move
 * finishes, scales up the children of level index; an index past 7 calls GameManager.OnGameWin
 * instead. CutDown steps the vine and the index back down.
 */
using DG.Tweening;
using UnityEngine;

public class VineController : Sigleton<VineController>
{
    private tk2dSprite sprite;
    public Transform[] mLevelArray;
    /// <summary>
    /// Next level to grow; it advances when GrowUp's tween completes and drops in CutDown.
    /// </summary>
    int index;


    void Start()
    {
        sprite = GetComponent<tk2dSprite>();
        Init();
        Sigleton<GameManager>.Instance.GameStart += OnGameStart;
        Sigleton<GameManager>.Instance.GameOver += OnGameOver;
        Sigleton<GameManager>.Instance.GameRestart += OnGameRestart;
        Sigleton<GameManager>.Instance.GameWin += OnGameWin;
    }

    void Init()
    {
        foreach (var item in mLevelArray)
        {
            if (item.childCount == 0)
            {
                continue;
            }
            for (int i = 0; i < item.childCount; i++)
            {
                item.GetChild(i).localScale = Vector2.zero;
            }
        }
    }

    private void LevelsGrowUp(int index)
    {
        // mLevelArray needs entries 0 to 7. Starting from index 0, the ninth completed GrowUp
        // passes 8 and wins.
        if (index > 7)
        {
            print("WIN");
            Sigleton<GameManager>.Instance.OnGameWin();
            return;
        }
        if (mLevelArray[index].childCount == 0)
        {
            return;
        }
        Transform tran = mLevelArray[index];
        for (int i = 0; i < tran.childCount; i++)
        {
            // Each child scales from zero to full size over 1 s after a 0.2 s delay.
            tran.GetChild(i).DOScale(Vector2.one, 1f).SetDelay(0.2f);
        }
    }


    [ContextMenu("GrowUp")]
    public void GrowUp()
    {
        // Post-increment: the finished move grows the current index and then advances it.
        transform.DOLocalMoveY(transform.localPosition.y + 1.52f, 1.0f).OnComplete(() => { LevelsGrowUp(index++); });
    }

    [ContextMenu("CutDown")]
    public void CutDown()
    {
        // -6 is the bottom set by Reset. At or below it, or at index 0, neither the position nor
        // the index moves.
        if (sprite.transform.localPosition.y <= -6 || index <= 0)
        {
            return;
        }
        index--;
        transform.DOLocalMoveY(transform.localPosition.y - 1.52f, 1.0f);

    }

    /// <summary>
    /// Unity also calls Reset in the editor when the component is added or reset.
    /// </summary>
    public void Reset()
    {
        transform.localPosition = new Vector3(transform.localPosition.x, -6f, transform.localPosition.z);
    }

    private void OnGameStart(int index)
    {
    }

    private void OnGameOver()
    {

    }

    private void OnGameRestart()
    {
    }

    private void OnGameWin()
    {
    }

}
