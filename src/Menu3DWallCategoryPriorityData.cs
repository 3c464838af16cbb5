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
  public int usedElementCount;
  public int categoryElementGap = 7;
  private Menu3DManager manager;

  /// <summary>
  /// Copies the given entries into a new array owned by this category.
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
  /// Counts the category's projects that are not excluded. Without a synthetic category it returns
  /// 0.
  /// </summary>
  public virtual int GetSceneCount()
  {
    var num = default(int);
    var num2 = 0;
    int result;
    if (syntheticCategory)
    {
      num = 0;
      while (num < syntheticCategory.projects.Length)
      {
        if (!IsProjectExcluded(syntheticCategory.projects[num].id))
          num2++;
        num++;
      }

      result = num2;
    }
    else
    {
      result = 0;
    }

    return result;
  }

  /// <summary>
  /// Grows priorityData so that index project.priority exists. Each new slot is numbered by its
  /// index, so priorityData[p].priority == p.
  /// </summary>
  public virtual void AddPriorityData(RenderPlayerMenuProjectData project)
  {
    while (priorityData.Length <= project.priority)
    {
      var data = priorityData;
      var destinationArray = new Menu3DWallScenePriorityData[1];
      destinationArray[0] = new Menu3DWallScenePriorityData(priorityData.Length);
      priorityData = (Menu3DWallScenePriorityData[]) RuntimeServices.AddArrays(
        typeof(Menu3DWallScenePriorityData), data, destinationArray);
    }

    if (project.priority >= priorityData.Length)
      return;
    var data2 = priorityData[Mathf.FloorToInt(project.priority)].projects;
    var destinationArray2 = new RenderPlayerMenuProjectData[1];
    destinationArray2[0] = project;
    priorityData[Mathf.FloorToInt(project.priority)].projects =
      (RenderPlayerMenuProjectData[]) RuntimeServices.AddArrays(typeof(RenderPlayerMenuProjectData), data2,
        destinationArray2);
  }

  public virtual bool IsProjectExcluded(string id)
  {
    var num = default(int);
    // Without a manager, nothing counts as excluded.
    if (manager)
    {
      for (num = 0; num < manager.data.settings.excludedScenes.Length; ++num)
      {
        if (manager.data.settings.excludedScenes[num] == id)
          return true;
      }
    }

    return false;
  }

  /// <summary>
  /// Walks from the highest priority down and from the last project to the first. The first
  /// remainingSceneCount non-excluded projects are kept; excluded projects and all later ones are
  /// nulled in place.
  /// </summary>
  public virtual void TrimLowPriorityScenes(int remainingSceneCount)
  {
    var num1 = default(int);
    var num2 = default(int);
    var flag = default(bool);
    for (num1 = priorityData.Length - 1; num1 >= 0; --num1)
    {
      for (num2 = priorityData[num1].projects.Length - 1; num2 >= 0; --num2)
      {
        flag = IsProjectExcluded(priorityData[num1].projects[num2].id);
        if (flag || remainingSceneCount <= 0)
          priorityData[num1].projects[num2] = null;
        if (!flag)
          remainingSceneCount--;
      }
    }
  }
}
