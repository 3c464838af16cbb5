/*
 * Editor tool that runs its two loads from inspector toggles checked in Update. LoadSounds copies
 * soundProto once per line of szoHangok, names each copy after the line's first field, points its
 * ExternalAudio at that name under "szavak/", and collects the names in soundNames.
 * LoadWordLetters reads semicolon-separated lines of wordsToMultiLanguage and builds one CSV row
 * per word: the word, its letters padded to a shared column count, and a flag for whether its
 * third field matches a loaded sound name. It writes the rows to a UTF-8 file under the data path.
 * Run LoadSounds first, since the flags depend on soundNames.
 */
using UnityEngine;
using System;
using Boo.Lang;
using System.IO;
using System.Text;

[System.Serializable]
[ExecuteInEditMode]
public class MultiLanguageLoaderAlphabet : MonoBehaviour {

	public bool executeSoundLoad;

	public GameObject soundProto;
	public TextAsset szoHangok;
	
	private String[] szoHangokSplits = new String[0];
	private String[] szoHangNameSplits = new String[0];
	
	private ExternalAudio extAudioComponent;

	public bool executeWordLetterLoad;

	public TextAsset wordsToMultiLanguage;
	public String[] soundNames = new String[0];
	public String[] wordTranslates = new String[0];
	public String[] wordSplits = new String[0];
	public String[] tempWordString = new String[0];
	private String allWordStrings = String.Empty;

	private bool equalSoundName = false;

	public virtual void Start() {
	}
	
	public virtual void Update() {
		if(executeSoundLoad) {
			// Each toggle is cleared before the load, so a load runs once per toggle.
			executeSoundLoad = false;
			LoadSounds();
		}

		if(executeWordLetterLoad) {
			executeWordLetterLoad = false;
			LoadWordLetters();
		}
	}
	
	public virtual void LoadWordLetters() {
		int i;
		int j;
		int k;
		int m;
		int n;
		int p;

		int maxWordLength = 0;

		allWordStrings = String.Empty;

		// Blank lines are dropped; every remaining line needs at least three ';' fields.
		wordTranslates = wordsToMultiLanguage.text.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
		tempWordString = new String[wordTranslates.Length];

		for(n = 0; n < wordTranslates.Length; n++) {
			wordSplits = wordTranslates[n].Split(';');

			if(wordSplits[1].Length - 1 > maxWordLength) {
				maxWordLength = wordSplits[1].Length - 1;
			}
		}

		for(i = 0; i < wordTranslates.Length; i++) {
			equalSoundName = false;

			wordSplits = wordTranslates[i].Split(';');

			// The slot starts null, and += on null yields just the appended text.
			tempWordString[i] += wordSplits[1];
			tempWordString[i] += ";1";

			tempWordString[i] = tempWordString[i].Replace("\n", String.Empty);
			tempWordString[i] = tempWordString[i].Replace("\r", String.Empty);

			for(j = 0; j < wordSplits[1].Length; j++) {
				tempWordString[i] += ";" + wordSplits[1].Substring(j, 1);
			}

			// Padding example: the longest word has 5 letters (maxWordLength 4) and the word is
			// "CAT". The row becomes "CAT;1;C;A;T" plus 4 - 2 = 2 extra ';', so every row has the
			// same number of columns.
			for(p = 0; p < maxWordLength - (wordSplits[1].Length - 1); p++) {
				tempWordString[i] += ";";
			}

			tempWordString[i] = tempWordString[i].Replace("\n", String.Empty);
			tempWordString[i] = tempWordString[i].Replace("\r", String.Empty);

			for(k = 0; k < soundNames.Length; k++) {
				// The match ignores case and line breaks in the third field; soundNames were
				// stripped of line breaks in LoadSounds.
				if(wordSplits[2].ToUpper().Replace("\n", String.Empty).Replace("\r", String.Empty).Equals((soundNames[k]).ToUpper())) {
					equalSoundName = true;
					break;
				}
			}

			if(equalSoundName) {
				tempWordString[i] += ";1\n";
			} else {
				tempWordString[i] += ";0\n";
			}
		}

		for(m = 0; m < tempWordString.Length; m++) {
			allWordStrings += tempWordString[m];
		}

		
		// Create a UTF-8 encoding
		UTF8Encoding utf8 = new UTF8Encoding();
		
		// Create a StreamWriter for writing the file
		StreamWriter writer = new System.IO.StreamWriter("" + Application.dataPath + "/HtmlData/data/szavak_angol_jav.csv", false, utf8);
		
		//Write the Text to the File
		writer.Write("" + allWordStrings);
		
		//Close the StreamWrite for this Instance
		writer.Close();
	}

	public virtual void LoadSounds() {
		int i;

		Debug.Log("hangok betöltése elkezdődött");

		soundNames = new String[0];
		szoHangokSplits = szoHangok.text.Split('\n');

		for(i = 0; i < szoHangokSplits.Length; i++) {
			szoHangNameSplits = szoHangokSplits[i].Replace("\r", String.Empty).Split(';');

			GameObject currentSound = GameObject.Instantiate(soundProto) as GameObject;
			currentSound.transform.parent = soundProto.transform.parent;
			currentSound.transform.position = Vector3.zero;
			currentSound.transform.localScale = soundProto.transform.localScale;

			// Carriage returns are removed before the split, so the name can match in SettingUp
			// and the file name resolves.
			currentSound.name = szoHangNameSplits[0];

			extAudioComponent = currentSound.GetComponent<ExternalAudio>();

			// The component is added only when the prototype copy lacks one.
			if(!extAudioComponent) {
				extAudioComponent = currentSound.AddComponent<ExternalAudio>();
			}

			// Audio file paths are built as "szavak/" plus the first field of the line.
			extAudioComponent.fileName = "szavak/" + szoHangNameSplits[0];

			System.Array.Resize(ref soundNames, soundNames.Length + 1);
			soundNames[soundNames.Length - 1] = "" + szoHangNameSplits[0].Replace("\n", String.Empty).Replace("\r", String.Empty);
		}

		Debug.Log("hangok betöltése befejeződött");
	}
}
