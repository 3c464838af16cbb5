/*
 * Serializable quiz entry whose question, answer options, correct answer and translation id start
 * empty rather than null.
 */
using UnityEngine;

[System.Serializable]
public class QuizItem {
	public string question;
	public string[] answers;
	public string correctAnswer;
	public string translationId;

	public QuizItem () {
		question = string.Empty;
		answers = new string[0];
		correctAnswer = string.Empty;
		translationId = string.Empty;
	}
}
