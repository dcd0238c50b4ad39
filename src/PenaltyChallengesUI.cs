/*
 * Records a penalty series in a row of shot icons. Each result fills the next slot with a ball or
 * a red cross and adds to the goal or miss count. Reset, which also runs on enable, returns every
 * slot to the holder sprite and zeroes all counters.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PenaltyChallengesUI : MonoBehaviorSingleton<PenaltyChallengesUI>
{
	public Sprite ballHolder;

	public Sprite ball;

	public Sprite crossRed;

	public List<Image> shoots;

	private GameObject uiContainer;

	private int goalsNum;

	private int missesNum;

	private int shootNum;

	public void OnEnable()
	{
		Reset();
	}

	public void Reset()
	{
		shootNum = 0;
		for (int i = 0; i < shoots.Count; i++)
		{
			shoots[i].sprite = ballHolder;
		}
		goalsNum = 0;
		missesNum = 0;
	}

	public void SetGoalOrMissForTeam(TeamSide ts, bool wasGoal)
	{
		// Once every slot is filled, further results are dropped entirely. With 5 icons, a sixth
		// call changes neither the sprites nor the counts.
		if (shootNum != shoots.Count)
		{
			if (wasGoal)
			{
				shoots[shootNum].sprite = ball;
				goalsNum++;
			}
			else
			{
				shoots[shootNum].sprite = crossRed;
				missesNum++;
			}
			shootNum++;
		}
	}

	public int GetGoalsNum()
	{
		return goalsNum;
	}

	public int GetMissesNum()
	{
		return missesNum;
	}
}
