/*
 * Plain data holder for a summary: score, wave, counts per enemy type and post-death kills, each
 * defaulting to zero. dispose has an empty body.
 */
using UnityEngine;

public class SummaryStats
{
	//
	// FIELDS
	//
	
	// Stats
	public int mStatScore;
	public int mStatWave;
	public int mStatThug;
	public int mStatGunner;
	public int mStatTruck;
	public int mStatPostDeathKills;
	
	//
	// METHODS
	//
	
	public SummaryStats (int _score = 0, int _wave = 0, int _thugs = 0, int _gunners = 0, int _trucks = 0, int _postDeathKills = 0)
	{
		mStatScore = _score;
		mStatWave = _wave;
		mStatThug = _thugs;
		mStatGunner = _gunners;
		mStatTruck = _trucks;
		mStatPostDeathKills = _postDeathKills;
	}

	public void dispose ()
	{
		
	}
}
