/*
 * A player's name, id, score and avatar texture. Only Picture can be set from outside; the score
 * changes through SetScore.
 */
using UnityEngine;

public class FBPlayerStats
{
	public string Name { get; private set; }
	public string Id { get; private set; }
	public int Score { get; private set; }
	public Texture2D Picture { get; set; }

	public FBPlayerStats(string name, string id, int score, Texture2D picture)
	{
		Name = name;
		Id = id;
		Score = score;
		Picture = picture;
	}

	public void SetScore(int score)
	{
		Score = score;
	}
}
