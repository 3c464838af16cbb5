using System;
using UnityEngine;

/// <summary>
/// Base of the click quizzes (ChemGame fills it in): starting, stopping and ending a game, the
/// answer display, the cursor and the cameras. Restarting from the evaluation window resets and
/// starts the game again.
/// </summary>
[Serializable]
public class BasicQuizLogic : MonoBehaviour
{
	public virtual void Awake()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void OnGUI()
	{
	}

	public virtual void OnReady()
	{
	}

	public virtual void SetCursorAlpha(float alpha)
	{
	}

	public virtual float GetCursorAlpha()
	{
		return 0f;
	}

	public virtual bool CursorObjOnScreen()
	{
		return false;
	}

	public virtual void DoEndGame()
	{
	}

	public virtual void ResetGame()
	{
	}

	public virtual void StopGame()
	{
	}

	public virtual void StartGame()
	{
	}

	public virtual void ShowAnswer()
	{
	}

	public virtual void UpdateClickHandler()
	{
	}

	public virtual void RefreshMenu()
	{
	}

	public virtual void OnEvaluateRestartClicked()
	{
		ResetGame();
		StartGame();
	}

	public virtual void UpdateCameras()
	{
	}

	public virtual void Main()
	{
	}
}
