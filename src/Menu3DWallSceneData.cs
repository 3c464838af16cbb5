using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class Menu3DWallSceneData
{
  public RenderPlayerMenuSyntheticCategoryData[] syntheticCategories =
    new RenderPlayerMenuSyntheticCategoryData[0];

  public int minimumSceneCount = 24;
  public Menu3DWallCategoryPriorityData[] categoryPriorityData = new Menu3DWallCategoryPriorityData[0];
  public RenderPlayerMenuData[] dataRow = new RenderPlayerMenuData[0];
  public bool create = true;
  public bool createWall;
  public bool emptyReferences;
  public int fullColumnCount = 28;
  private Menu3DWall wall;
  private int categoryElementGap = 7;
  private Menu3DWallProjectExceptionSettings projectExceptionSettings;
  public int columnCount;
  public int minimumCategoryElementCount;
  public int maximumCategoryElementCount;
  public int elementRemainderCountBase;
  public int elementRemainderCount;
  public int sceneIndex;
  public int projectIndex;

  /// <summary>
  /// An empty categoryPriorityData means a first build. In that case element gaps are computed
  /// below. Otherwise existing categories only drop their priority lists before the rebuild.
  /// </summary>
  public virtual void Create()
  {
    var flag = categoryPriorityData.Length == 0;
    var num = default(int);
    if (wall != null && projectExceptionSettings == null)
      projectExceptionSettings =
        (Menu3DWallProjectExceptionSettings) ((GameObject) wall.gameObject).GetComponent(
          typeof(Menu3DWallProjectExceptionSettings));
    if (flag)
      categoryPriorityData = new Menu3DWallCategoryPriorityData[0];
    else
      for (num = 0; num < categoryPriorityData.Length; ++num)
        categoryPriorityData[num].priorityData = new Menu3DWallScenePriorityData[0];
    CreatePriorityData(syntheticCategories);
    sceneIndex = 0;
    projectIndex = 0;
    if (flag)
      for (num = 0; num < categoryPriorityData.Length; ++num)
      {
        categoryPriorityData[num].categoryElementGap = categoryElementGap;
        // Starts from 7 columns per category. The gap shrinks one column, meaning rows.Length
        // cells, at a time until the cells fit the scene count plus one header. For example, with
        // 3 rows and 10 scenes it goes 21→18→15→12, leaving a gap of 4.
        categoryPriorityData[num].usedElementCount = categoryElementGap * wall.rows.Length;
        while (categoryPriorityData[num].usedElementCount - wall.rows.Length - 1 >=
               categoryPriorityData[num].GetSceneCount())
        {
          categoryPriorityData[num].usedElementCount = categoryPriorityData[num].usedElementCount -
                                                       wall.rows.Length;
          --categoryPriorityData[num].categoryElementGap;
        }
      }

    if (syntheticCategories.Length > 1)
    {
      // With several categories, the wall width becomes the sum of their gaps.
      fullColumnCount = 0;
      for (num = 0; num < categoryPriorityData.Length; ++num)
        fullColumnCount += categoryPriorityData[num].categoryElementGap;
    }

    // dataRow holds the wall cells, with the row index varying fastest, so cell i is in row i %
    // rows.Length.
    dataRow = new RenderPlayerMenuData[fullColumnCount * wall.rows.Length];

    // With multiple categories, each one fills exactly its own cells, with one header. A single
    // category fills the whole wall and its header count is derived in CreateProjectRow.
    for (num = 0; num < categoryPriorityData.Length; ++num)
      if (categoryPriorityData.Length > 1)
      {
        categoryPriorityData[num].TrimLowPriorityScenes(categoryPriorityData[num].usedElementCount);
        CreateProjectRow(categoryPriorityData[num], categoryPriorityData[num].usedElementCount,
          categoryPriorityData[num].usedElementCount, 1);
      }
      else
      {
        CreateProjectRow(categoryPriorityData[num], categoryPriorityData[num].GetSceneCount(),
          fullColumnCount * wall.rows.Length, -1);
      }
  }

  /// <summary>
  /// Builds one entry per category. With several categories, a project is listed only under its
  /// main category, so it appears once. Exception projects are skipped.
  /// </summary>
  public virtual void CreatePriorityData(RenderPlayerMenuSyntheticCategoryData[] categories)
  {
    var num1 = default(int);
    for (num1 = 0; num1 < categories.Length; ++num1)
    {
      var _priorityData = new Menu3DWallScenePriorityData[0];
      var _category = new Menu3DWallCategoryPriorityData(categories[num1], _priorityData);
      if (wall)
        _category.SetManager(wall.GetManager());
      var num2 = default(int);
      for (num2 = 0; num2 < categories[num1].projects.Length; ++num2)
      {
        var flag = true;
        if (categories.Length > 1 &&
            categories[num1].projects[num2].mainSyntheticCategory != categories[num1])
          flag = false;
        if (!flag)
          continue;
        if (projectExceptionSettings == null ||
            !projectExceptionSettings.IsException(categories[num1].projects[num2]))
          _category.AddPriorityData(categories[num1].projects[num2]);
      }

      // Inspector label, for example "2 (5)" for priority 2 with 5 projects.
      for (num2 = 0; num2 < _category.priorityData.Length; ++num2)
        _category.priorityData[num2].name = _category.priorityData[num2].priority + " (" +
                                            _category.priorityData[num2].projects.Length + ")";
      var existing = Array.FindIndex(categoryPriorityData, c => c.syntheticCategory == categories[num1]);
      if (existing >= 0)
      {
        categoryPriorityData[existing].priorityData = _category.priorityData;
        continue;
      }

      var data = categoryPriorityData;
      var destinationArray = new Menu3DWallCategoryPriorityData[1];
      destinationArray[0] = _category;
      categoryPriorityData = (Menu3DWallCategoryPriorityData[]) RuntimeServices.AddArrays(
        typeof(Menu3DWallCategoryPriorityData), data, destinationArray);
    }
  }

  /// <summary>
  /// Writes category headers first, then fills empty or placeholder cells from projectIndex
  /// onwards. projectIndex carries over between categories, so they are laid out one after another.
  /// </summary>
  public virtual void CreateProjectRow(Menu3DWallCategoryPriorityData categoryPriorityData, int sceneCount,
    int elementCount, int categoryElementCount)
  {
    if (wall)
    {
      var num1 = default(int);
      var num2 = default(int);
      var length = wall.rows.Length;
      var num3 = default(int);
      var num4 = 0;
      // Headers are placed only when the category has at least minimumSceneCount scenes.
      if (sceneCount >= minimumSceneCount)
      {
        columnCount = Mathf.CeilToInt((sceneCount + 0) / (float) length);
        maximumCategoryElementCount = Mathf.FloorToInt(
          Mathf.Max(1f, Mathf.Floor((columnCount + 0) / (float) categoryPriorityData.categoryElementGap)));
        if (categoryElementCount == -1)
          categoryElementCount =
            Mathf.FloorToInt((sceneCount + 0) / (float) (categoryElementGap * length - 1));
        Debug.Log("CreateProjectRow - sceneCount - " + sceneCount + " - elementCount - " + elementCount +
                  " - categoryElementCount - " + categoryElementCount);
        // The first header is in the middle column of the category's span, one cell down, after
        // projectIndex. Further headers repeat every categoryElementGap columns.
        var num5 = Mathf.FloorToInt(categoryPriorityData.categoryElementGap * 0.5f) * length + 1 +
                   projectIndex;
        var num6 = categoryElementGap * length;
        for (num1 = 0; num1 < categoryElementCount; ++num1)
        {
          if (num5 < dataRow.Length)
            dataRow[num5] = categoryPriorityData.syntheticCategory;
          num5 += num6;
        }
      }

      for (num1 = 0; num1 < categoryPriorityData.priorityData.Length; ++num1)
        categoryPriorityData.priorityData[num1].ResetProjectIndex();
      for (num1 = 0; num1 < dataRow.Length; ++num1)
      {
        if (projectIndex < dataRow.Length)
        {
          num3 = projectIndex % length;
          // Rows 1 and 2 take the highest-priority projects; the other rows take the lowest.
          // Headers already placed are not overwritten.
          if (dataRow[projectIndex] == null || dataRow[projectIndex] == wall.GetManager().data.settings
                .elementDummy)
            if (num3 >= 1 && num3 <= 2)
              dataRow[projectIndex] = GetHighPriorityProject(categoryPriorityData, dataRow);
            else
              dataRow[projectIndex] = GetLowPriorityProject(categoryPriorityData, dataRow);
          projectIndex++;
          ++num4;
          // Stops after elementCount cells, including header cells that were skipped.
          if (num4 >= elementCount)
          {
            break;
          }
        }
      }
    }
    else
    {
      Debug.Log("no wall :*(");
    }
  }

  public virtual bool IsProjectExcluded(string id)
  {
    var num = default(int);
    if (wall && wall.GetManager())
    {
      for (num = 0; num < wall.GetManager().data.settings.excludedScenes.Length; ++num)
      {
        if (wall.GetManager().data.settings.excludedScenes[num] == id)
          return true;
      }
    }

    return false;
  }

  public virtual RenderPlayerMenuData GetHighPriorityProject(
    Menu3DWallCategoryPriorityData categoryPriorityData, RenderPlayerMenuData[] dataRow)
  {
    var num = default(int);
    RenderPlayerMenuProjectData renderPlayerMenuProjectData = null;
    // Searches from the highest priority index down. When every list is used up it returns the
    // placeholder project, or null with no wall or manager.
    for (num = categoryPriorityData.priorityData.Length - 1; num >= 0; --num)
    {
      renderPlayerMenuProjectData = categoryPriorityData.priorityData[num].GetNextProject();
      if (!renderPlayerMenuProjectData || IsProjectExcluded(renderPlayerMenuProjectData.id))
        continue;
      return renderPlayerMenuProjectData;
    }

    Debug.Log("no high project left - " + categoryPriorityData.name);
    return !wall || !wall.GetManager() ? null : wall.GetManager().data.settings.projectDummy;
  }

  public virtual RenderPlayerMenuData GetLowPriorityProject(
    Menu3DWallCategoryPriorityData categoryPriorityData, RenderPlayerMenuData[] dataRow)
  {
    var num = default(int);
    RenderPlayerMenuProjectData renderPlayerMenuProjectData = null;
    // Searches from the lowest priority index up.
    for (num = 0; num < categoryPriorityData.priorityData.Length; ++num)
    {
      renderPlayerMenuProjectData = categoryPriorityData.priorityData[num].GetNextProject();
      if (!renderPlayerMenuProjectData || IsProjectExcluded(renderPlayerMenuProjectData.id))
        continue;
      return renderPlayerMenuProjectData;
    }

    Debug.Log("no low project left - " + categoryPriorityData.name);
    return !wall || !wall.GetManager() ? null : wall.GetManager().data.settings.projectDummy;
  }

  public virtual void SetWall(Menu3DWall wall)
  {
    this.wall = wall;
  }
}
