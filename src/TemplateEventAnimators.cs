/*
 * Applies configured parameter values, playback speed and layer weights to a set of Unity
 * Animators when the event starts, and eases float parameters over time. TemplateEventAnimators
 * owns a TemplateEventAnimatorsSettingsStruct that holds the animators, the parameter settings and
 * the layer settings. StartEventSpecific calls SetAnimator, which writes Int, Bool and Trigger
 * parameters at once and hands Float parameters to SetFloatValue. For a Float parameter, a
 * positive crossFade only records a start and a target. Each Update then advances it through
 * UpdateFloatValueInterpolation, which can hold it frozen by animator states, by transitions or by
 * other running cross-fades. Awake gathers the float interpolation data of every such event in the
 * scene so that these cross-fade checks can see one another.
 */
using System;

using Boo.Lang.Runtime;

using UnityEngine;


/// <summary>
/// One Animator parameter to set, by name and type, with the value used for that type. For Float
/// parameters it also owns the cross-fade state and the rules that pause it. id is rebuilt each
/// frame from name and the latest freeze message.
/// </summary>
[Serializable]
public class TemplateEventAnimatorsParameterSettingsStruct
{
	[HideInInspector]
	public string id;
	public string name;
	public TemplateEventAnimatorParameterType type;
	
	public float floatValue;
	public int intValue;
	public bool boolValue;
	
	public float crossFade;
	public TemplateEventAnimatorStateStruct[] freezeInState;
	public TemplateEventAnimatorCrossFadeStruct[] freezeInCrossFade;
	public TemplateEventAnimatorTransitionStruct[] freezeInTransition;
	public bool freezeInAllTransition;
	
	/// <summary>
	/// Interpolation state for this parameter. TemplateEventAnimators.SetAllFloatInterpolationData
	/// hands this same object to every other parameter in the scene through
	/// allFloatInterpolationData, so their cross-fade checks read it.
	/// </summary>
	private TemplateEventAnimatorFloatInterpolationData floatInterpolationData;
	private TemplateEventAnimatorFloatInterpolationData[] allFloatInterpolationData;
	
	/// <summary>
	/// Built anew by each UpdateFloatValueInterpolation call: a space, then any freeze reasons,
	/// then the value being set. UpdateDataId appends it to name.
	/// </summary>
	private string message;
	
	/// <summary>
	/// Copies only name, type, the three values and crossFade. id, message, the freeze lists and
	/// the interpolation data start empty or fresh, so a copy never shares interpolation state with
	/// its source.
	/// </summary>
	public TemplateEventAnimatorsParameterSettingsStruct(TemplateEventAnimatorsParameterSettingsStruct settings)
	{
		this.id = string.Empty;
		this.name = string.Empty;
		
		this.freezeInState = new TemplateEventAnimatorStateStruct[0];
		this.freezeInCrossFade = new TemplateEventAnimatorCrossFadeStruct[0];
		this.freezeInTransition = new TemplateEventAnimatorTransitionStruct[0];
		this.floatInterpolationData = new TemplateEventAnimatorFloatInterpolationData();
		this.allFloatInterpolationData = new TemplateEventAnimatorFloatInterpolationData[0];
		
		this.message = string.Empty;
		
		this.name = settings.name;
		this.type = settings.type;
		this.floatValue = settings.floatValue;
		this.intValue = settings.intValue;
		this.boolValue = settings.boolValue;
		this.crossFade = settings.crossFade;
	}
	
	public virtual void UpdateDataId()
	{
		this.id = this.name + this.message;
	}
	
	public virtual TemplateEventAnimatorFloatInterpolationData GetFloatInterpolationData()
	{
		if(this.floatInterpolationData == null)
			this.floatInterpolationData = new TemplateEventAnimatorFloatInterpolationData();
		
		return this.floatInterpolationData;
	}
	
	/// <summary>
	/// Rebuilds the list one element at a time into a new array, so the caller may reuse its array.
	/// The elements are the same objects, including this parameter's own data, which the cross-fade
	/// check skips. A null argument throws on Length.
	/// </summary>
	public virtual void SetAllFloatInterpolationData(TemplateEventAnimatorFloatInterpolationData[] _allFloatInterpolationData)
	{
		int i = 0;
		
		this.allFloatInterpolationData = new TemplateEventAnimatorFloatInterpolationData[0];
		
		for(i = 0; i < _allFloatInterpolationData.Length; i++)
			this.allFloatInterpolationData = (TemplateEventAnimatorFloatInterpolationData[])RuntimeServices.AddArrays(typeof(TemplateEventAnimatorFloatInterpolationData), this.allFloatInterpolationData, new TemplateEventAnimatorFloatInterpolationData[]{_allFloatInterpolationData[i]});
	}
	
	public virtual void SetFloatValue(Animator[] animators)
	{
		int i = 0;
		
		for(i=0; i<animators.Length; i++)
			this.SetFloatValue(animators[i]);
	}
	
	/// <summary>
	/// With crossFade above zero nothing is written to the animator now; only the start time, end
	/// time and start value are recorded for UpdateFloatValueInterpolation. For example, at
	/// Time.time 10 with crossFade 0.5 and a current animator value of 1, the data runs from time
	/// 10 to 10.5 and from value 1 to floatValue. With several animators, each call overwrites the
	/// same data, so fromValue ends as the last animator's value.
	/// </summary>
	public virtual void SetFloatValue(Animator animator)
	{
		if(this.crossFade > 0)
		{
			if(this.floatInterpolationData == null)
				this.floatInterpolationData = new TemplateEventAnimatorFloatInterpolationData();
			
			this.floatInterpolationData.name = this.name;
			
			this.floatInterpolationData.timeStart = Time.time;
			this.floatInterpolationData.time = this.floatInterpolationData.timeStart;
			this.floatInterpolationData.timeEnd = this.floatInterpolationData.timeStart+this.crossFade;
			
			this.floatInterpolationData.fromValue = animator.GetFloat(this.name);
			this.floatInterpolationData.toValue = this.floatValue;
			this.floatInterpolationData.interpolatedValue = this.floatInterpolationData.fromValue;
			this.floatInterpolationData.frozen = false;
		}
		else
		{
			animator.SetFloat(this.name, this.floatValue);
		}
	}
	
	public virtual void UpdateFloatValueInterpolation(Animator[] animators)
	{
		int i = 0;
		
		for(i = 0; i < animators.Length; i++)
			this.UpdateFloatValueInterpolation(animators[i]);
	}
	
	/// <summary>
	/// Decides whether the cross-fade is paused this frame, then advances it and writes the result
	/// to the animator. The checks run in this order: any layer in transition, listed states,
	/// listed transitions, then earlier cross-fades. When the state and transition checks find a
	/// match, they set frozen either way, so a later match can clear an earlier freeze. The first
	/// and last checks can only set it.
	/// </summary>
	public virtual void UpdateFloatValueInterpolation(Animator animator)
	{
		int i = 0;
		int l = 0;
		
		// Reset on every call so message holds only this frame's reasons.
		this.message = " ";
		if(this.floatInterpolationData != null)
		{
			this.floatInterpolationData.frozen = false;
			
			if(this.freezeInAllTransition == true)
			{
				for(l = 0; l < animator.layerCount; l++)
				{
					if(animator.IsInTransition(l) == true)
					{
						this.floatInterpolationData.frozen = true;
						
						break;
					}
				}
			}
			
			TemplateEventAnimatorCrossFadeFreezeType freezeTime = default(TemplateEventAnimatorCrossFadeFreezeType);
			TemplateEventAnimatorCrossFadeFreezeType freezeProgress = default(TemplateEventAnimatorCrossFadeFreezeType);
		
			if(this.freezeInState.Length > 0)
			{
				for(i = 0; i < this.freezeInState.Length; i++)
				{
					for(l = 0; l < animator.layerCount; l++)
					{
						AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(l);
						if(state.IsName(this.freezeInState[i].name) == true)
						{
							// normalizedTime counts whole loops, so %1 keeps only the progress
							// within the current loop. For example, normalizedTime 2.25 on a 4
							// second state gives progress 0.25 and time 1 second.
							freezeTime = this.freezeInState[i].IsFrozenByTime(((state.normalizedTime%1)*state.length));
							freezeProgress = this.freezeInState[i].IsFrozenByProgress((state.normalizedTime%1));
							
							// A state freezes when either range test reports InsideRange, or when
							// both report Any.
							if(freezeTime == TemplateEventAnimatorCrossFadeFreezeType.InsideRange ||
								freezeProgress == TemplateEventAnimatorCrossFadeFreezeType.InsideRange)
								this.floatInterpolationData.frozen = true;
							else if(freezeTime == TemplateEventAnimatorCrossFadeFreezeType.Any &&
								freezeProgress == TemplateEventAnimatorCrossFadeFreezeType.Any)
								this.floatInterpolationData.frozen = true;
							else
								this.floatInterpolationData.frozen = false;
							
							break;
						}
					}
					// Only a freeze stops the search; an entry that matched and unfroze lets the
					// later entries be tested.
					if(this.floatInterpolationData.frozen == true)
					{
						this.message += "frozen by STATE: "+this.freezeInState[i].name+" ";
						break;
					}
				}
			}
			
			if(this.freezeInTransition.Length > 0)
			{
				for(i = 0; i < this.freezeInTransition.Length; i++)
				{
					for(l = 0; l < animator.layerCount; l++)
					{
						AnimatorTransitionInfo transition = animator.GetAnimatorTransitionInfo(l);
						if(transition.IsName(this.freezeInTransition[i].name) == true)
						{
							freezeProgress = this.freezeInTransition[i].IsFrozenByProgress(transition.normalizedTime);
							
							if(freezeProgress == TemplateEventAnimatorCrossFadeFreezeType.InsideRange ||
								freezeProgress == TemplateEventAnimatorCrossFadeFreezeType.Any)
								this.floatInterpolationData.frozen = true;
							else
								this.floatInterpolationData.frozen = false;
							
							break;
						}
					}
					if(this.floatInterpolationData.frozen == true)
					{
						this.message += "frozen by Transition: "+this.freezeInTransition[i].name+" ";
						break;
					}
				}
			}
			
			// A non-empty list turns this check on: any other data still in progress that started
			// earlier than this one freezes it.
			if(this.freezeInCrossFade.Length > 0)
			{
				for(i = 0; i < this.freezeInCrossFade.Length; i++)
				{
					if(this.allFloatInterpolationData != null)
					{
						for(l = 0; l < this.allFloatInterpolationData.Length; l++)
						{
							if(this.allFloatInterpolationData[l] != this.floatInterpolationData)
							{
								if(this.allFloatInterpolationData[l].IsInProgress() == true)
								{
									if(this.allFloatInterpolationData[l].timeStart < this.floatInterpolationData.timeStart)
									{
										this.message += "frozen by CrossFade: "+this.allFloatInterpolationData[l].parentName+"."+this.allFloatInterpolationData[l].name+" ";
										this.floatInterpolationData.frozen = true;
										
										// When both drive the same parameter name, this cross-fade
										// will start from the earlier one's target.
										if(this.allFloatInterpolationData[l].name == this.floatInterpolationData.name)
											this.floatInterpolationData.fromValue = this.allFloatInterpolationData[l].toValue;
										
										break;
									}
								}
							}
						}
					}
					if(this.floatInterpolationData.frozen == true)
					{
						break;
					}
				}
			}
			
			// Only when the data's Update reports true is the interpolated value written to the
			// animator and the step logged in message.
			if(this.floatInterpolationData.Update() == true)
			{
				this.message += "setting: "+animator.name+" ("+this.floatInterpolationData.GetInterpolation()+")";
				animator.SetFloat(this.name, this.floatInterpolationData.interpolatedValue);
			}
		}
	}
}

/// <summary>
/// One Animator layer, found by name, whose weight SetWeight applies. UpdateInterpolation can also
/// ease the weight between stored values.
/// </summary>
[Serializable]
public class TemplateEventAnimatorsLayerSettingsStruct
{
	[HideInInspector]
	public string id;
	public string name;
	public float weight;
	public float crossFade;
	public string syncWithParameter;
	
	/// <summary>
	/// Cached by GetIndex once useIndex is true.
	/// </summary>
	private int layerIndex;
	private float weightFrom;
	private float weightTo;
	private float weightTimeStart;
	private float weightTimeEnd;
	private bool useIndex;
	
	private string message;
	
	public TemplateEventAnimatorsLayerSettingsStruct(TemplateEventAnimatorsLayerSettingsStruct settings)
	{
		this.id = string.Empty;
		this.name = string.Empty;
		this.syncWithParameter = string.Empty;
		this.message = string.Empty;
		
		this.name = settings.name;
		this.weight = settings.weight;
		this.crossFade = settings.crossFade;
	}
	
	public virtual void UpdateDataId()
	{
		this.id = this.name + this.message;
	}
	
	public virtual void SetWeight(Animator animator)
	{
		animator.SetLayerWeight(this.GetIndex(animator), this.weight);
	}
	
	/// <summary>
	/// Looks the layer up by name on the first call only, then caches the result for all later
	/// calls and all animators. If the name is empty or not found, layerIndex keeps its previous
	/// value (0 by default) and the lookup is not retried. Because the cache belongs to this
	/// settings object, animators with different layer orders all use the index found on the first
	/// one.
	/// </summary>
	public virtual int GetIndex(Animator animator)
	{
		int i = 0;
		
		if(this.useIndex == false)
		{
			int h = -1;
			string layerName = string.Empty;
			if(this.name != string.Empty)
			{
				for(i = 0; i < animator.layerCount; i++)
				{
					layerName = animator.GetLayerName(i);
					if(layerName == this.name)
					{
						h = i;
						break;
					}
				}
			}
			
			if(h >= 0 && h < animator.layerCount)
				this.layerIndex = h;
			
			this.useIndex = true;
		}
		
		return this.layerIndex;
	}
	
	public virtual void UpdateInterpolation()
	{
		// Easing runs only once both times are above zero. Mathf.Lerp clamps its factor to 0..1:
		// from 0 to 1 between times 2 and 4, the weight is 0.5 at time 3 and stays 1 after time 4.
		// The new weight reaches the animator only through SetWeight.
		if(this.weightTimeStart > 0 && this.weightTimeEnd > 0)
		{
			this.weight = Mathf.Lerp(
				this.weightFrom,
				this.weightTo,
				((Time.time-this.weightTimeStart)/(this.weightTimeEnd-this.weightTimeStart))
			);
		}
	}
}

/// <summary>
/// The whole configuration of one event: the target animators, an optional speed, and the parameter
/// and layer lists.
/// </summary>
[Serializable]
public class TemplateEventAnimatorsSettingsStruct
{
	public Animator[] animators;
	public bool setSpeed;
	public float speed;
	public float crossFade;
	
	public TemplateEventAnimatorsParameterSettingsStruct[] parameters;
	public TemplateEventAnimatorsLayerSettingsStruct[] layers;
	
	/// <summary>
	/// Set once the three arrays have been allocated, so that the constructors do not replace them
	/// again.
	/// </summary>
	bool bio;
	
	public TemplateEventAnimatorsSettingsStruct()
	{
		if(this.bio == true)
			return;
		
		this.animators = new Animator[0];
		this.parameters = new TemplateEventAnimatorsParameterSettingsStruct[0];
		this.layers = new TemplateEventAnimatorsLayerSettingsStruct[0];
		
		this.bio = true;
	}
	
	/// <summary>
	/// The animators array is shared with the source. Parameters and layers are copied one element
	/// at a time through their copy constructors. settings.parameters and settings.layers must not
	/// be null.
	/// </summary>
	public TemplateEventAnimatorsSettingsStruct(TemplateEventAnimatorsSettingsStruct settings)
	{
		if(this.bio == false)
		{
			this.animators = new Animator[0];
			this.parameters = new TemplateEventAnimatorsParameterSettingsStruct[0];
			this.layers = new TemplateEventAnimatorsLayerSettingsStruct[0];
			
			this.bio = true;
		}
		
		int i = 0;
		
		this.animators = settings.animators;
		this.setSpeed = settings.setSpeed;
		this.speed = settings.speed;
		this.crossFade = settings.crossFade;
		
		this.parameters = new TemplateEventAnimatorsParameterSettingsStruct[settings.parameters.Length];
		for(i = 0; i < this.parameters.Length; i++)
			this.parameters[i] = new TemplateEventAnimatorsParameterSettingsStruct(settings.parameters[i]);
		
		this.layers = new TemplateEventAnimatorsLayerSettingsStruct[settings.layers.Length];
		for(i = 0; i < this.layers.Length; i++)
			this.layers[i] = new TemplateEventAnimatorsLayerSettingsStruct(settings.layers[i]);
	}
}

/// <summary>
/// Scene component that applies its settings when the event starts and advances float cross-fades
/// and ids every frame.
/// </summary>
[Serializable]
[ExecuteInEditMode]
public class TemplateEventAnimators : ProgressEvent
{
	public TemplateEventAnimatorsSettingsStruct settings;
	
	public TemplateEventAnimators()
	{
		this.settings = new TemplateEventAnimatorsSettingsStruct();
	}
	
	override public void Awake()
	{
		base.Awake ();
		
		this.color = new Color(0f, 1f, 0.75f, 1f);
		
		this.SetAllFloatInterpolationData();
	}
	
	override public void Start()
	{
		base.Start();
	}
	
	/// <summary>
	/// Collects the interpolation data of every parameter, of any type, on every
	/// TemplateEventAnimators found in the scene. Each piece of data is tagged with its game
	/// object's name as parentName and with an id of the form parent.name. Every parameter then
	/// receives the full list. Each instance's Awake repeats this, so the most recent rebuild
	/// covers every event found at that moment.
	/// </summary>
	override public void SetAllFloatInterpolationData()
	{
		TemplateEventAnimators[] events = (TemplateEventAnimators[])GameObject.FindObjectsOfType(typeof(TemplateEventAnimators));
		TemplateEventAnimatorFloatInterpolationData[] _allFloatInterpolationData = new TemplateEventAnimatorFloatInterpolationData[0];
		
		int i = 0;
		int l = 0;
		TemplateEventAnimatorFloatInterpolationData floatInterpolationData = null;
		for(i = 0; i < events.Length; i++)
		{
			for(l = 0; l < events[i].settings.parameters.Length; l++)
			{
				floatInterpolationData = events[i].settings.parameters[l].GetFloatInterpolationData();
				floatInterpolationData.parentName = events[i].name;
				floatInterpolationData.id = floatInterpolationData.parentName+"."+floatInterpolationData.name;
				_allFloatInterpolationData = (TemplateEventAnimatorFloatInterpolationData[])RuntimeServices.AddArrays(typeof(TemplateEventAnimatorFloatInterpolationData), _allFloatInterpolationData, new TemplateEventAnimatorFloatInterpolationData[]{floatInterpolationData});
			}
		}
		
		for(i = 0; i < events.Length; i++)
		{
			for(l = 0; l < events[i].settings.parameters.Length; l++)
			{
				events[i].settings.parameters[l].SetAllFloatInterpolationData(_allFloatInterpolationData);
			}
		}
	}
	
	/// <summary>
	/// Rebuilds the game object's name from id, and builds a details string of entries separated by
	/// '|'. For example, one animator Hero and a Float parameter Speed set to 2 with crossFade 0.5
	/// give: |Hero|Speed (Float) &lt;- 2 |    crossFade length: 0.5. A Trigger parameter adds only
	/// its name and type.
	/// </summary>
	override public void SetName()
	{
		int i = 0;

		this.gameObject.name = "[Animator] ";
		if(this.id != string.Empty)
			this.gameObject.name += " "+this.id;
		
		this.details = string.Empty;
		
		for(i=0; i<this.settings.animators.Length; i++)
		{
			this.details += "|";
			this.details += this.settings.animators[i].name;
		}
		
		if(this.settings.parameters.Length > 0)
		{
			this.details += "|";
			for(i=0; i<this.settings.parameters.Length; i++)
			{
				this.details += this.settings.parameters[i].name;
				this.details += " ("+this.settings.parameters[i].type.ToString()+")";
				
				switch(this.settings.parameters[i].type)
				{
					case TemplateEventAnimatorParameterType.Float:
						this.details += " <- "+this.settings.parameters[i].floatValue+" ";
						if(this.settings.parameters[i].crossFade > 0)
							this.details += "|    crossFade length: "+this.settings.parameters[i].crossFade+"";
						break;
					case TemplateEventAnimatorParameterType.Int:
						this.details += " <- "+this.settings.parameters[i].intValue+" ";
						break;
					case TemplateEventAnimatorParameterType.Bool:
						this.details += " <- "+((this.settings.parameters[i].boolValue == false)?"false":"true")+" ";
						break;
				}
				if(i < this.settings.parameters.Length-1)
					this.details += "|";
			}
		}
		
		if(this.settings.layers.Length > 0)
		{
			this.details += "|";
			for(i=0; i<this.settings.layers.Length; i++)
			{
				this.details += this.settings.layers[i].name;
				this.details += " weight: "+this.settings.layers[i].weight+"";
				if(this.settings.layers[i].crossFade > 0)
					this.details += "|    crossFade length: "+this.settings.layers[i].crossFade+"";
				
				if(i < this.settings.layers.Length-1)
					this.details += "|";
			}
		}
	}
	
	/// <summary>
	/// Interpolation runs before UpdateDataId so that each id includes this frame's freeze message.
	/// </summary>
	override public void Update()
	{
		base.Update();

		this.UpdateSettingsInterpolation();
		this.UpdateDataId();
	}
	
	override public void UpdateDataId()
	{
		int i = 0;
		
		for(i = 0; i < this.settings.parameters.Length; i++)
			this.settings.parameters[i].UpdateDataId();
		for(i = 0; i < this.settings.layers.Length; i++)
			this.settings.layers[i].UpdateDataId();
	}
	
	/// <summary>
	/// For each animator, speed is set first, then every parameter, then every layer weight. Float
	/// parameters go through SetFloatValue and may only start a cross-fade; Int, Bool and Trigger
	/// values are written at once.
	/// </summary>
	override public void SetAnimator()
	{
		int i = 0;
		int l = 0;
		
		for(i = 0; i < this.settings.animators.Length; i++)
		{
			if(this.settings.setSpeed == true)
				this.settings.animators[i].speed = this.settings.speed;
			
			for(l = 0; l < this.settings.parameters.Length; l++)
			{
				switch(this.settings.parameters[l].type)
				{
					case TemplateEventAnimatorParameterType.Float:
						this.settings.parameters[l].SetFloatValue(this.settings.animators[i]);
						break;
					case TemplateEventAnimatorParameterType.Int:
						this.settings.animators[i].SetInteger(this.settings.parameters[l].name, this.settings.parameters[l].intValue);
						break;
					case TemplateEventAnimatorParameterType.Bool:
						this.settings.animators[i].SetBool(this.settings.parameters[l].name, this.settings.parameters[l].boolValue);
						break;
					case TemplateEventAnimatorParameterType.Trigger:
						this.settings.animators[i].SetTrigger(this.settings.parameters[l].name);
						break;
				}
			}
			
			for(l = 0; l < this.settings.layers.Length; l++)
			{
				this.settings.layers[l].SetWeight(this.settings.animators[i]);
			}
		}
	}
	
	override public void UpdateSettingsInterpolation()
	{
		int i = 0;
		
		for(i = 0; i < this.settings.parameters.Length; i++)
			this.settings.parameters[i].UpdateFloatValueInterpolation(this.settings.animators);
		
		for(i = 0; i < this.settings.layers.Length; i++)
			this.settings.layers[i].UpdateInterpolation();
	}
	
	override public void StartEvent(params object[] @params)
	{
		base.StartEvent(@params);
	}
	
	/// <summary>
	/// Registers the start before applying the settings.
	/// </summary>
	override public void StartEventSpecific(params object[] param)
	{
		this.RegisterEventStart();
		
		this.SetAnimator();
	}
	
	override public void Main()
	{
	}
}
