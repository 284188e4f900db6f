/*
 * Shows the score as "score / destScore" with group separators on two SpriteText fields, and sets
 * the stage's changeMission flag only while the score is non-zero.
 */
using UnityEngine;

public class MissionScore : MonoBehaviour
{
	[SerializeField] private SpriteText _score;
	[SerializeField] private SpriteText _destScore;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void SetMissionScore(int score,int destScore)
	{
		if(score != 0)
		{
			StageControl.instance._stage.changeMission = true;
		}
		else
		{
			StageControl.instance._stage.changeMission = false;
		}
		_score.Text = string.Format("{0}",score.ToString("n0"));
		_destScore.Text = "/ " + string.Format("{0}",destScore.ToString("n0"));
	}
}
