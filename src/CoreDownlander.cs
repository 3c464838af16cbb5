/*
 * Holds serializable records for a core entry and for the progress flags of loading it. CoreData
 * can be built empty, from explicit values, or as a field-by-field copy; CoreLoadingProccess
 * starts with every flag false and reports completion from its two test flags.
 */
using System;
using BralaVel;

[Serializable]
public class CoreData {
	public String id;
	public String url;
	public String countryCode;
	public String downloadURL;
	public String name_en;
	public bool experimental;

	public CoreData() {
		this.id = String.Empty;
		this.url = String.Empty;
		this.countryCode = String.Empty;
		this.downloadURL = String.Empty;
		this.name_en = String.Empty;
		this.experimental = false;
	}

	public CoreData(String id, String url, String countryCode, String downloadURL, String name_en, bool experimental) {
		this.id = id;
		this.url = url;
		this.countryCode = countryCode;
		this.downloadURL = downloadURL;
		this.name_en = name_en;
		this.experimental = experimental;
	}

	/// <summary>
	/// Copies each field from data, so a null argument throws when its first field is read.
	/// </summary>
	public CoreData(CoreData data) {
		this.id = data.id;
		this.url = data.url;
		this.countryCode = data.countryCode;
		this.downloadURL = data.downloadURL;
		this.name_en = data.name_en;
		this.experimental = data.experimental;
	}
}

[Serializable]
public class CoreLoadingProccess {
	public bool isDone;
	public bool euTested;
	public bool coreDataRecived;
	public bool coreDataTested;
	public bool configDataRecived;

	public CoreLoadingProccess() {
		this.isDone = false;
		this.euTested = false;
		this.coreDataRecived = false;
		this.coreDataTested = false;
		this.configDataRecived = false;
	}

	/// <summary>
	/// Sets isDone once euTested and coreDataTested are both true and never resets it here;
	/// otherwise returns whatever isDone already holds.
	/// </summary>
	public virtual bool IsDone() {
		if (euTested && coreDataTested) {
			BralaVel.Debug.Log("Core loading is done");
			isDone = true;
		}
		return isDone;
	}
}
