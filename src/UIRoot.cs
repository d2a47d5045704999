/*
 * Shows the game-over panel on GameManager.GameOver with the remaining seconds, and shows the next
 * button when a later level is unlocked.
 */
#region

using UnityEngine;

#endregion

/// <summary>
/// 调度游戏界面的UI脚本管理
/// </summary>
public class UIRoot : Sigleton<UIRoot>
{
	/// <summary>
	/// 游戏结束时的重启按钮
	/// </summary>
	public tk2dButton btnGameOver;

	/// <summary>
	/// 游戏结束的界面
	/// </summary>
	public GameObject gameOverPanel;


	public AnimationCurve ac;

	/// <summary>
	/// 结束时显示剩余时间
	/// </summary>
	public tk2dTextMesh finalResultTextMesh;

	/// <summary>
	/// 下一关按钮
	/// </summary>
	public GameObject nextBtn;

	private void Awake()
	{
		Sigleton<GameManager>.Instance.GameStart += OnGameStart;
		Sigleton<GameManager>.Instance.GameOver += OnGameOver;
		Sigleton<GameManager>.Instance.GameRestart += OnGameRestart;
	}

	// Use this for initialization
	private void Start()
	{
	}

	private void OnGameStart(int index)
	{
	}

	[ContextMenu("GameOver")]
	private void OnGameOver()
	{
		gameOverPanel.SetActive(true);
		btnGameOver.gameObject.SetActive(true);

		var curInfo = Sigleton<SaveManager>.Instance.Load();
		int maxStar = -1;
		for (int i = 0; i < curInfo.Count; i++)
		{
			if (curInfo[i].stars >= 0) { maxStar = i; }
		}
		nextBtn.SetActive(false);
		// maxStar is the position of the last saved entry with stars >= 0. For stars [3, 2, -1],
		// maxStar is 1, so level 0 shows the next button and level 1 does not.
		if (Sigleton<GameManager>.Instance.currentIndex < maxStar)
		{
			nextBtn.SetActive(true);
		}
		finalResultTextMesh.text = Sigleton<TickManager>.Instance.TimeSecond.ToString();
	}

    private void OnGameRestart()
	{
	}
}
