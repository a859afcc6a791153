/*
 * Shows the game's total score with digits grouped in threes by a configurable separator. It
 * refreshes at start and on each score-change event while enabled.
 */
using UnityEngine;
using System;

public class HUDScore : MonoBehaviour 
{
	[SerializeField]
	private UILabel scoreLabel;


	/*	spec params	*/
	
	[SerializeField]
	private string kSeparator = " ";
	
	/*	mono behaviour	*/
	
	private void Start()
	{
		OnScoreCountChaged(null, null);
	}

	private void OnEnable()
	{
		Game.ScoreCountChaged += OnScoreCountChaged;
	}

	private void OnDisable()
	{
		Game.ScoreCountChaged -= OnScoreCountChaged;
	}

	private void OnScoreCountChaged(object sender, EventArgs e)
	{
		scoreLabel.text = HUDTools.CreateDigitLabel(Game.Instance.totalScore, 3, kSeparator);
	}
}
