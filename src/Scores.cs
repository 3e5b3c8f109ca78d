/*
 * Serializable holder for the player's wave and survival scores.
 */
using System;

[Serializable]
public class Scores
{
	public int waves;
	public int survival;

	public static Scores instance = new Scores();
}
