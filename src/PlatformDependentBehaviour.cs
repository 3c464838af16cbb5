/*
 * Checks the running platform against the list on Awake and every Update. For each match it
 * enables, disables or destroys the listed behaviours and game objects, and optionally its own
 * game object. Enable and disable use the quality filter at the same index as the matched
 * platform, so qualityFilter needs at least as many entries as platforms. Both methods are virtual
 * for subclasses.
 */
using UnityEngine;

public class PlatformDependentBehaviour : MonoBehaviour {
	
	public RuntimePlatform[] platforms = new RuntimePlatform[0];
	
	public GameObject[] affectedGameObjects = new GameObject[1];
	
	public Behaviour[] affectedBehaviours = new Behaviour[1];
	
	public PlatformDependentBehaviourEffect effect = PlatformDependentBehaviourEffect.disable;
	
	/// <summary>
	/// Parallel to platforms: entry i is consulted when platforms[i] matches.
	/// </summary>
	public PlatformDependentBehaviourQuality[] qualityFilter;
	
	public bool isThisGameObjectAffected=true;
	
	void Awake () {
		DoBehaving();
	}
	
	void Update () {
		DoBehaving();
	}
	
	public virtual void DoBehaving(){
	
		for(var i = 0;i < platforms.Length;i++){
			if(Application.platform == platforms[i]){
		
				foreach(Behaviour _behaviour in affectedBehaviours){
					if (_behaviour){
						switch(this.effect){
						case PlatformDependentBehaviourEffect.enable:
							// With enable, a behaviour stays on only while the quality level
							// matches; disable inverts that result.
							_behaviour.enabled = IsQualityMatch(qualityFilter[i]);
						break;
						case PlatformDependentBehaviourEffect.disable:
							_behaviour.enabled = !IsQualityMatch(qualityFilter[i]);
						break;
						case PlatformDependentBehaviourEffect.destroy:
							// Destroy ignores the quality filter.
							DestroyImmediate(_behaviour);
						break;
						}
					}
				}
				
				GameObject[] tempAffectedGameObjects = affectedGameObjects;
				if (isThisGameObjectAffected){
					// A widened copy lets the own game object be handled without changing the
					// serialized affectedGameObjects array.
					tempAffectedGameObjects = new GameObject[affectedGameObjects.Length + 1];
					affectedGameObjects.CopyTo(tempAffectedGameObjects, 0);
					tempAffectedGameObjects[affectedGameObjects.Length] = this.gameObject;
				}
				
				foreach(GameObject _gameObject in tempAffectedGameObjects){
					if (_gameObject){
						switch(this.effect){
						case PlatformDependentBehaviourEffect.enable:
							_gameObject.SetActive(IsQualityMatch(qualityFilter[i]));
						break;
						case PlatformDependentBehaviourEffect.disable:
							_gameObject.SetActive(!IsQualityMatch(qualityFilter[i]));
						break;
						case PlatformDependentBehaviourEffect.destroy:
							// With destroy and isThisGameObjectAffected set, this component's own
							// game object is destroyed as well.
							DestroyImmediate(_gameObject);
						break;
						}
					}
				}
			}
		}
	
	}
	
	public virtual bool IsQualityMatch(PlatformDependentBehaviourQuality q){
		var qualityMatch = true;
		// Only quality levels 1, 3 and 5 are checked; for example, mediumAndHigh is true at level
		// 3 or 5 and false at 4. Any enum value not listed here always matches.
		switch(q){
			case PlatformDependentBehaviourQuality.mediumAndHigh:
			qualityMatch = QualitySettings.GetQualityLevel()==5||QualitySettings.GetQualityLevel()==3;
			break;
			case PlatformDependentBehaviourQuality.mediumAndLow:
			qualityMatch = QualitySettings.GetQualityLevel()==1||QualitySettings.GetQualityLevel()==3;
			break;
			case PlatformDependentBehaviourQuality.medium:
			qualityMatch = QualitySettings.GetQualityLevel()==3;
			break;
			case PlatformDependentBehaviourQuality.high:
			qualityMatch = QualitySettings.GetQualityLevel()==5;
			break;
			case PlatformDependentBehaviourQuality.low:
			qualityMatch = QualitySettings.GetQualityLevel()==1;
			break;
		}
		return qualityMatch;
	}
}
