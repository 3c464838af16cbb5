/*
 * Collects, for a TemplateEvent, the cameras and quiz translation ids it leads to, and tests
 * whether a camera draws a layer. Both collectors walk linkedEvents recursively and merge each
 * child's result into a growing array with RuntimeServices.AddArrays. Awake caches the scene's
 * TemplateEventManager and AnimationLayerChange. IsLayerRendered reads the cached
 * AnimationLayerChange, so it can only take the phase-mask path after Awake has run.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class LanguageElementConnections : MonoBehaviour
{
	private TemplateEventManager templateManager;
	private AnimationLayerChange animationLayerChange;

	/// <summary>
	/// Each lookup runs only while the field is still null, so a value already set is kept. If the
	/// scene has no such object, the field stays null.
	/// </summary>
	public virtual void Awake()
	{
		if (templateManager == null)
		{
			templateManager = (TemplateEventManager)FindObjectOfType(typeof(TemplateEventManager));
		}
		if (animationLayerChange == null)
		{
			animationLayerChange = (AnimationLayerChange) FindObjectOfType(typeof(AnimationLayerChange));
		}
	}

	/// <summary>
	/// Walks a tree of events depth-first. A TemplateEventCaseGlobalState adds the results of every
	/// event in its isEnabled, isDisabled, projectId, language and template-manager case lists, and
	/// then linkedEvents are added. The event's own TemplateEventCamera target is used only when
	/// nothing was gathered, so a parent with camera-bearing children reports theirs and not its
	/// own. Duplicates are kept, and recursion ends only if no event can reach itself through these
	/// lists.
	/// </summary>
	public virtual Camera[] GetCamerasByButton(TemplateEvent _event)
	{
		Camera[] cameras = new Camera[0];
		int i = 0;
		int j = 0;
		if (_event.GetComponent(typeof(TemplateEventCaseGlobalState)) != null)
		{
			TemplateEventCaseGlobalState templateEventCaseGlobalState = (TemplateEventCaseGlobalState)_event.GetComponent(typeof(TemplateEventCaseGlobalState));
			for (i = 0; i < templateEventCaseGlobalState.isEnabled.Length; i++)
			{
				cameras = (Camera[])RuntimeServices.AddArrays(typeof(Camera), cameras, GetCamerasByButton(templateEventCaseGlobalState.isEnabled[i]));
			}
			for (i = 0; i < templateEventCaseGlobalState.isDisabled.Length; i++)
			{
				cameras = (Camera[])RuntimeServices.AddArrays(typeof(Camera), cameras, GetCamerasByButton(templateEventCaseGlobalState.isDisabled[i]));
			}
			for (i = 0; i < templateEventCaseGlobalState.projectIdGlobalState.Length; i++)
			{
				for (j = 0; j < templateEventCaseGlobalState.projectIdGlobalState[i].events.Length; j++)
				{
					cameras = (Camera[])RuntimeServices.AddArrays(typeof(Camera), cameras, GetCamerasByButton(templateEventCaseGlobalState.projectIdGlobalState[i].events[j]));
				}
			}
			for (i = 0; i < templateEventCaseGlobalState.languageGlobalState.Length; i++)
			{
				for (j = 0; j < templateEventCaseGlobalState.languageGlobalState[i].events.Length; j++)
				{
					cameras = (Camera[])RuntimeServices.AddArrays(typeof(Camera), cameras, GetCamerasByButton(templateEventCaseGlobalState.languageGlobalState[i].events[j]));
				}
			}
			for (i = 0; i < templateEventCaseGlobalState.templateManagerGlobalState.caseEvent.Length; i++)
			{
				for (j = 0; j < templateEventCaseGlobalState.templateManagerGlobalState.caseEvent[i].events.Length; j++)
				{
					cameras = (Camera[])RuntimeServices.AddArrays(typeof(Camera), cameras, GetCamerasByButton(templateEventCaseGlobalState.templateManagerGlobalState.caseEvent[i].events[j]));
				}
			}
		}
		for (i = 0; i < _event.linkedEvents.Length; i++)
		{
		    cameras = (Camera[]) RuntimeServices.AddArrays(typeof(Camera), cameras, GetCamerasByButton(_event.linkedEvents[i]));
		}
		if (cameras.Length == 0 && _event.GetComponent(typeof(TemplateEventCamera)) != null && ((TemplateEventCamera)_event.GetComponent(typeof(TemplateEventCamera))).cameraTo != null)
		{
			cameras = (Camera[])RuntimeServices.AddArrays(typeof(Camera), cameras, new Camera[1]{((TemplateEventCamera)_event.GetComponent(typeof(TemplateEventCamera))).cameraTo});
		}
		return cameras;
	}

	/// <summary>
	/// Ids come first from the event's TemplateEventLogicControl and then from linkedEvents
	/// recursively. StartQueue reads the logic at the LogicControl's current logicIndex,
	/// StartLogicByIndex reads the event's own logicIndex, and StartLogicByReference reads the
	/// referenced logic. Any other action type contributes nothing from this event.
	/// </summary>
	public virtual string[] GetQuizIdsByButton(TemplateEvent _event)
	{
		string[] quizIds = new string[0];
		int i = 0;
		int j = 0;
		LogicControl logicControl = null;
		TemplateEventLogicControl templateEventLogicControl = null;
		string[] childIds = null;
		if (_event.GetComponent(typeof(TemplateEventLogicControl)) != null)
		{
			templateEventLogicControl = (TemplateEventLogicControl)_event.GetComponent(typeof(TemplateEventLogicControl));
			logicControl = templateEventLogicControl.GetLogicControl();
			if (templateEventLogicControl.actionType == TemplateEventLogicActionType.StartQueue)
			{
				quizIds = logicControl.logics[logicControl.logicIndex].GetQuizItemTranslationIds();
			}
			else if (templateEventLogicControl.actionType == TemplateEventLogicActionType.StartLogicByIndex)
			{
				quizIds = logicControl.logics[templateEventLogicControl.logicIndex].GetQuizItemTranslationIds();
			}
			else if (templateEventLogicControl.actionType == TemplateEventLogicActionType.StartSpecificQueue)
			{
				// gameQueue is split on ','. Parts that kUtils.StringEmpty reports as empty are
				// skipped, and an index already present is not added again, so "1,3,1," gives
				// indices 1 and 3. A non-numeric part makes int.Parse throw.
				string[] queueParts = templateEventLogicControl.gameQueue.Split(","[0]);
				int[] queueIndices = new int[0];
				for (i = 0; i < queueParts.Length; i++)
				{
					if (!kUtils.StringEmpty(queueParts[i]) && !kUtils.IsIntInArray(int.Parse(queueParts[i]), queueIndices))
					{
						queueIndices = (int[])RuntimeServices.AddArrays(typeof(int), queueIndices, new int[1]{int.Parse(queueParts[i])});
					}
				}
				for (i = 0; i < queueIndices.Length; i++)
				{
					childIds = logicControl.logics[queueIndices[i]].GetQuizItemTranslationIds();
					for (j = 0; j < childIds.Length; j++)
					{
						if (!kUtils.IsStringInArray(childIds[j], quizIds, false))
						{
							quizIds = (string[])RuntimeServices.AddArrays(typeof(string), quizIds, new string[1]{childIds[j]});
						}
					}
				}
			}
			else if (templateEventLogicControl.actionType == TemplateEventLogicActionType.StartLogicByReference)
			{
				quizIds = templateEventLogicControl.logicReference.GetQuizItemTranslationIds();
			}
		}
		// Linked events' ids are appended after this event's own ids with the same duplicate
		// check, so a list assigned by the branches above is extended, not replaced.
		for (i = 0; i < _event.linkedEvents.Length; i++)
		{
			childIds = GetQuizIdsByButton(_event.linkedEvents[i]);
			for (j = 0; j < childIds.Length; j++)
			{
				if (!kUtils.IsStringInArray(childIds[j], quizIds, false))
				{
					quizIds = (string[])RuntimeServices.AddArrays(typeof(string), quizIds, new string[1]{childIds[j]});
				}
			}
		}
		return quizIds;
	}

	/// <summary>
	/// For the camera driven by the cached AnimationLayerChange, the mask is the OR of every
	/// phase's layerMask, so a layer counts if any phase shows it. Any other camera is tested
	/// against its own cullingMask. Only the low five bits of the layer are used: layer 9 tests bit
	/// 512, and layer 33 wraps to layer 1. With no phases the mask stays 0 and the result is false.
	/// </summary>
	public virtual bool IsLayerRendered(Camera _camera, int _layer)
	{
		bool result = false;
		int i = 0;
		int mask = 0;
		if (animationLayerChange != null && animationLayerChange.animatedCamera != null && animationLayerChange.animatedCamera.camera == _camera)
		{
			for (i = 0; i < animationLayerChange.phases.Length; i++)
			{
				if (i == 0)
				{
					mask = animationLayerChange.phases[i].layerMask;
				}
				else
				{
					mask |= animationLayerChange.phases[i].layerMask.value;
				}
			}
	        result = (mask & (1 << (_layer & 0x1F))) != 0;
		}
		else
		{
	        result = (_camera.cullingMask & (1 << (_layer & 0x1F))) != 0;
		}
		return result;
	}
}
