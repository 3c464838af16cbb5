using System;
using UnityEngine;

/// <summary>
/// This component holds scores of the game
/// </summary>
[Serializable]
public class Scores
{
    public int current;
    public int maxQuestion;
    public float scoreRight;
    public float scoreWrong;

    /// <summary>
    /// Increases score points for right answer
    /// </summary>
    public virtual void IncreaseRight()
    {
        scoreRight++;
    }

    /// <summary>
    /// Increases score points for wrong answer
    /// </summary>
    public virtual void IncreaseWrong()
    {
        scoreWrong++;
    }

    /// <summary>
    /// Resets score points
    /// </summary>
    public virtual void ResetScores()
    {
        current = 0;
        maxQuestion = 0;
        scoreRight = 0;
        scoreWrong = 0;
    }

    /// <summary>
    /// Returns score percent
    /// </summary>
    public virtual float GetScorePercent()
    {
        float score;
        // Rounds up: 1 right and 2 wrong gives 100 / 3 * 1 = 33.3, reported as 34. With no answers
        // counted it gives 0 instead of dividing by zero.
        if ((scoreRight + scoreWrong) > 0)
            score = Mathf.Ceil(100 / (scoreRight + scoreWrong) * scoreRight);
        else 
            score = 0;
        // Caps float error that Ceil could lift past 100.
        if(score > 100)
            score = 100;
        return score; 
    }
}
