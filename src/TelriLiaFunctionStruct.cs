/*
 * Builds outgoing function messages that keep their arguments in public fields and derive several
 * forms from them at construction: a readable name, a JSON member fragment and, for the exercise
 * and lexicon types, a parameter array. The constructors assign every field first and only then
 * build these forms, because each builder reads the fields; building them earlier would capture
 * null values. The JSON is concatenated as one tab-indented named member rather than a whole
 * document.
 */
using UnityEngine;

[System.Serializable]
public class TelriLiaExerciseDropStruct : TelriLiaFunctionStruct {
    public string exerciseType;
    public string imageData;
    public string stateData;
    public string targetTool;

    public TelriLiaExerciseDropStruct (string _imageData, string _exerciseType, string _stateData, string _targetTool) {
        exerciseType = _exerciseType;
        imageData = _imageData;
        stateData = _stateData;
        targetTool = _targetTool;
        name = PrintFunction ();
        jsonData = CreateJson ();

        parameters = CreateParameters ();
    }

    /// <summary>
    /// The first entry names the function and the rest are key=value strings. When targetTool holds
    /// any text, the last entry is the fixed "targetTool=boardgame", whatever that text is. With
    /// null or empty it is left out, so the array has five or four entries.
    /// </summary>
    public virtual object[] CreateParameters () {
        if (!string.IsNullOrEmpty (targetTool) && targetTool != string.Empty) {
            return new string[] { "exerciseDrop", "imageData=" + imageData, "exerciseType=" + exerciseType, "stateData=" + stateData, "targetTool=boardgame" };
        } else {
            return new string[] { "exerciseDrop", "imageData=" + imageData, "exerciseType=" + exerciseType, "stateData=" + stateData };
        }
    }

    /// <summary>
    /// For exerciseType "quiz", imageData "a", stateData "b" and a null targetTool this gives
    /// "OnExerciseDrop - (exerciseType: quiz, imageData:a, stateData:b, targetTool:)", since
    /// concatenating null adds nothing.
    /// </summary>
    public override string PrintFunction () {
        base.PrintFunction ();
        string result = "OnExerciseDrop - ";
        result += "(exerciseType: " + exerciseType + ", imageData:" + imageData + ", stateData:" + stateData + ", targetTool:" + targetTool + ")";

        return result;
    }

    public virtual string CreateJson () {
        string result = string.Empty;

        string json_param_name = "OnExerciseDrop";
        string tab = "\t";
        string tab_2 = "\t\t";

        result += tab + "\"" + json_param_name + "\" : {" + "\n";
        result += tab_2 + "\"exerciseType\" : \"" + exerciseType + "\"," + "\n";
        result += tab_2 + "\"imageData\" : \"" + imageData + "\"," + "\n";
        result += tab_2 + "\"stateData\" : \"" + stateData + "\"," + "\n";
        // Unlike CreateParameters, a null or empty targetTool is not dropped here but written as
        // "feladatszerkeszto", so the JSON always carries a targetTool key.
        if (string.IsNullOrEmpty (targetTool) || targetTool == string.Empty) {
            result += tab_2 + "\"targetTool\" : \"" + "feladatszerkeszto" + "\"" + "\n";
        } else {
            result += tab_2 + "\"targetTool\" : \"" + targetTool + "\"" + "\n";
        }
        result += tab + "}" + "\n";

        return result;
    }
}

[System.Serializable]
public class TelriLiaLexiconItemOpenStruct : TelriLiaFunctionStruct {
    public string lexiconId;
    public string lang;

    public TelriLiaLexiconItemOpenStruct (string _lexiconId, string _lang) {
        lexiconId = _lexiconId;
        lang = _lang;
        name = PrintFunction ();
        jsonData = CreateJson ();
        parameters = CreateParameters ();
    }

    public virtual object[] CreateParameters () {
        // No leading function-name entry here: the array holds just the two key=value pairs.
        return new string[] { "lexiconId=" + lexiconId, "lang=" + lang };
    }

    public override string PrintFunction () {
        base.PrintFunction ();
        string result = "OnLexiconItemOpen - ";
        result += "(lexiconId: " + lexiconId + ", language:" + lang + ")";

        return result;
    }

    public virtual string CreateJson () {
        string result = string.Empty;

        // The JSON member is labelled UnityLexiconItemOpen while the readable name says
        // OnLexiconItemOpen, so the two forms of the same call differ.
        string json_param_name = "UnityLexiconItemOpen";
        string tab = "\t";
        string tab_2 = "\t\t";

        result += tab + "\"" + json_param_name + "\" : {" + "\n";
        result += tab_2 + "\"lexiconId\" : \"" + lexiconId + "\"," + "\n";
        result += tab_2 + "\"lang\" : \"" + lang + "\"" + "\n";
        result += tab + "}" + "\n";

        return result;
    }
}

[System.Serializable]
public class TelriLiaOpen3DStruct : TelriLiaFunctionStruct {
    public string id;

    /// <summary>
    /// Only name and jsonData are derived; parameters stays as the base class leaves it.
    /// </summary>
    public TelriLiaOpen3DStruct (string _id) {
        id = _id;
        name = PrintFunction ();
        jsonData = CreateJson ();
    }

    public override string PrintFunction () {
        base.PrintFunction ();
        string result = "OnOpen3D - " + id;
        return result;
    }

    public virtual string CreateJson () {
        string result = string.Empty;

        string json_param_name = "OnOpen3D";
        string tab = "\t";
        string tab_2 = "\t\t";

        result += tab + "\"" + json_param_name + "\" : {" + "\n";
        result += tab_2 + "\"id\" : \"" + id + "\"" + "\n";
        result += tab + "}" + "\n";

        return result;
    }
}
