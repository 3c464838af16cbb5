/*
 * Groups one synthetic category's projects into buckets indexed by priority and trims them to a
 * budget. AddPriorityData grows the bucket array as needed and appends each project to its bucket.
 * SetManager must be called first; without it IsProjectExcluded, GetSceneCount and
 * TrimLowPriorityScenes see no excluded scenes. TrimLowPriorityScenes nulls project entries in
 * place, and the buckets' GetNextProject later skips those entries.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class Menu3DWallCategoryPriorityData
{
  [HideInInspector]
  public string name;
  private RenderPlayerMenuData category;
  public RenderPlayerMenuSyntheticCategoryData syntheticCategory;
  public Menu3DWallScenePriorityData[] priorityData = new Menu3DWallScenePriorityData[0];
  /// <summary>
  /// Grid cells this category may fill; Menu3DWallSceneData sets it from the row count times
  /// categoryElementGap.
  /// </summary>
  public int usedElementCount;
  /// <summary>
  /// Columns reserved for the category; Menu3DWallSceneData.Create shrinks it to fit the scene
  /// count.
  /// </summary>
  public int categoryElementGap = 7;
  private Menu3DManager manager;

  /// <summary>
  /// Copies the given buckets element by element into a new array built here, so the result is a
  /// separate array from the caller's.
  /// </summary>
  public Menu3DWallCategoryPriorityData(RenderPlayerMenuSyntheticCategoryData _syntheticCategory,
    Menu3DWallScenePriorityData[] _priorityData)
  {
    name = _syntheticCategory.name;
    syntheticCategory = _syntheticCategory;
    priorityData = new Menu3DWallScenePriorityData[0];
    Menu3DWallScenePriorityData[] destinationArray;
    for (var index = 0; index < _priorityData.Length; ++index)
    {
      var priorityDatum = priorityData;
      destinationArray = new Menu3DWallScenePriorityData[1];
      destinationArray[0] = _priorityData[index];
      priorityData = (Menu3DWallScenePriorityData[]) RuntimeServices.AddArrays(
        typeof(Menu3DWallScenePriorityData), priorityDatum, destinationArray);
    }
  }

  public virtual void SetManager(Menu3DManager _manager)
  {
    manager = _manager;
  }

  /// <summary>
  /// Counts the non-excluded projects in the category's full project list, not in the buckets, so
  /// projects that CreatePriorityData left out still count. Returns 0 when syntheticCategory tests
  /// false.
  /// </summary>
  public virtual int GetSceneCount()
  {
    var index = default(int);
    var sceneCount = 0;
    int result;
    if (syntheticCategory)
    {
      index = 0;
      while (index < syntheticCategory.projects.Length)
      {
        if (!IsProjectExcluded(syntheticCategory.projects[index].id))
          sceneCount++;
        index++;
      }

      result = sceneCount;
    }
    else
    {
      result = 0;
    }

    return result;
  }

  /// <summary>
  /// Appends new buckets, each numbered with its index, until one exists at the project's priority,
  /// then appends the project to that bucket. Example: with no buckets, a priority of 2 creates
  /// buckets 0, 1 and 2 and puts the project in bucket 2.
  /// </summary>
  public virtual void AddPriorityData(RenderPlayerMenuProjectData project)
  {
    while (priorityData.Length <= project.priority)
    {
      var data = priorityData;
      var addedSlot = new Menu3DWallScenePriorityData[1];
      addedSlot[0] = new Menu3DWallScenePriorityData(priorityData.Length);
      priorityData = (Menu3DWallScenePriorityData[]) RuntimeServices.AddArrays(
        typeof(Menu3DWallScenePriorityData), data, addedSlot);
    }

    if (project.priority >= priorityData.Length)
      return;
    var slotProjects = priorityData[Mathf.FloorToInt(project.priority)].projects;
    var addedProject = new RenderPlayerMenuProjectData[1];
    addedProject[0] = project;
    priorityData[Mathf.FloorToInt(project.priority)].projects =
      (RenderPlayerMenuProjectData[]) RuntimeServices.AddArrays(typeof(RenderPlayerMenuProjectData), slotProjects,
        addedProject);
  }

  /// <summary>
  /// Matches the id against the manager's excluded scenes; without a manager nothing is excluded.
  /// </summary>
  public virtual bool IsProjectExcluded(string id)
  {
    var i = default(int);
    if (manager)
    {
      for (i = 0; i < manager.data.settings.excludedScenes.Length; ++i)
      {
        if (manager.data.settings.excludedScenes[i] == id)
          return true;
      }
    }

    return false;
  }

  /// <summary>
  /// Walks backwards from the highest bucket and its last entry, keeps the first
  /// remainingSceneCount non-excluded projects and sets every other entry to null. Example: buckets
  /// 0:[A], 1:[B, C], 2:[D] with a budget of 2 keep D and C and null B and A. Excluded entries are
  /// nulled and don't use up the budget.
  /// </summary>
  public virtual void TrimLowPriorityScenes(int remainingSceneCount)
  {
    var priorityIndex = default(int);
    var projectIndex = default(int);
    var excluded = default(bool);
    for (priorityIndex = priorityData.Length - 1; priorityIndex >= 0; --priorityIndex)
    {
      for (projectIndex = priorityData[priorityIndex].projects.Length - 1; projectIndex >= 0; --projectIndex)
      {
        excluded = IsProjectExcluded(priorityData[priorityIndex].projects[projectIndex].id);
        if (excluded || remainingSceneCount <= 0)
          priorityData[priorityIndex].projects[projectIndex] = null;
        if (!excluded)
          remainingSceneCount--;
      }
    }
  }
}
