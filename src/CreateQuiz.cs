/*
 * A MonoBehaviour component that does nothing; its only method, Main, is empty.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using LitJson;

[System.Serializable]
public class CreateQuiz : MonoBehaviour {
    public void Main() {
    }
}
