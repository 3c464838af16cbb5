/*
 * Serializable data holders for a critter game: ranges for each difficulty, an editor flag,
 * game-wide settings holding an array of difficulties, and the runtime state of each critter. They
 * hold no logic. Constructors only set defaults, and any field not set there keeps the C# default
 * of zero, false or null.
 */
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[System.Serializable]
public class CritterGameDifficultyClass
{
	public float waitTimeMin;
	public float waitTimeMax;
	public int maximumCritterCount;
	
	public float stayTimeMin;
	public float stayTimeMax;
	public int stayCycleMin;
	public int stayCycleMax;
	
	public float moveSpeedUpMin;
	public float moveSpeedUpMax;
	
	public float moveSpeedIdleMin;
	public float moveSpeedIdleMax;
	
	public float moveSpeedDownMin;
	public float moveSpeedDownMax;
	
	public float colliderSize;
	
	public CritterGameDifficultyClass ()
	{
		// stayTimeMin and stayTimeMax are not set here, so both start at 0, while the stay cycle
		// bounds start at 5 and 10.
		waitTimeMin = 1f;
		waitTimeMax = 5f;
		maximumCritterCount = 1;
		
		stayCycleMin = 5;
		stayCycleMax = 10;
		
		moveSpeedUpMin = 1f;
		moveSpeedUpMax = 1f;

		moveSpeedIdleMin = 1f;
		moveSpeedIdleMax = 1f;
		
		moveSpeedDownMin = 1f;
		moveSpeedDownMax = 2f;

		colliderSize = 1f;
	}
}

[System.Serializable]
public class CritterEditorClass
{
	public bool updateData;
	public CritterEditorClass ()
	{
	}
}

[System.Serializable]
public class CritterGameSettingsClass
{
	public float animationUpEndTime;
	public float animationIdleEndTime;
	public float animationDownEndTime;
	
	public float gameTime;
	
	public float gameLength;
	
	public bool setDifficultyByTime;
	public int currentDifficulty;
	
	public CritterGameDifficultyClass[] difficulty;
	
	public float difficultyChangeLerpSpeed;
	
	public float difficultySettingsLerpSpeed;

	public float colliderSize;

	public bool updateSettings;

	public CritterGameSettingsClass ()
	{
		animationUpEndTime = 0.4854369f;
		animationIdleEndTime = 1.721683f;
		animationDownEndTime = 2f;

		gameLength = 60f;
		
		// The array starts empty, so loops over it run zero times, and indexing it, even with
		// currentDifficulty at its default 0, needs at least one entry added first.
		difficulty = new CritterGameDifficultyClass[0];

		difficultyChangeLerpSpeed = 1f;
		
		difficultySettingsLerpSpeed = 1f;
		
		colliderSize = 1f;
	}
}

[System.Serializable]
public class CritterDataClass
{
	public Collider[] colliders;
	public Animation animation;
	
	public bool catched;
	
	public float stayTime;
	public float stayBeginTime;
	public int stayCycle;
	
	public float moveSpeedUp;
	public float moveSpeedIdle;
	public float moveSpeedDown;
	
	public bool startAnim;
	
	public bool animationUp;
	public bool animationIdle;
	public bool animationDown;
	
	public bool stopAnim;
	
	public CritterDataClass ()
	{
		// catched and the animation flags start false, and stayTime and stayBeginTime start at 0.
		stayCycle = 1;
		moveSpeedUp = 1f;
		moveSpeedIdle = 1f;
		moveSpeedDown = 1f;
	}
}
