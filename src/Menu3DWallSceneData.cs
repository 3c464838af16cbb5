/*
 * Lays out the projects of its synthetic categories in dataRow, a grid stored column by column
 * with wall.rows.Length cells per column, so a cell's row is its index modulo that count. Create
 * rebuilds each category's priority buckets through CreatePriorityData and sizes each category's
 * columns on the first build. It then calls CreateProjectRow per category, which places header
 * cells and fills the free cells with projects. SetWall must be called before Create, which reads
 * wall.rows. projectIndex is shared across those calls, so each category continues where the
 * previous one stopped.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class Menu3DWallSceneData
{
  public RenderPlayerMenuSyntheticCategoryData[] syntheticCategories =
    new RenderPlayerMenuSyntheticCategoryData[0];

  /// <summary>
  /// Categories with fewer scenes than this get no header cells.
  /// </summary>
  public int minimumSceneCount = 24;
  public Menu3DWallCategoryPriorityData[] categoryPriorityData = new Menu3DWallCategoryPriorityData[0];
  public RenderPlayerMenuData[] dataRow = new RenderPlayerMenuData[0];
  public bool create = true;
  public bool createWall;
  public bool emptyReferences;
  /// <summary>
  /// Grid width in columns; when there are several categories it is replaced by the sum of their
  /// gaps.
  /// </summary>
  public int fullColumnCount = 28;
  private Menu3DWall wall;
  /// <summary>
  /// Base column gap; CreateProjectRow also uses it for header spacing and for the single-category
  /// header count.
  /// </summary>
  private int categoryElementGap = 7;
  private Menu3DWallProjectExceptionSettings projectExceptionSettings;
  public int columnCount;
  public int minimumCategoryElementCount;
  public int maximumCategoryElementCount;
  public int elementRemainderCountBase;
  public int elementRemainderCount;
  /// <summary>
  /// Next grid cell to fill; Create resets it and CreateProjectRow advances it.
  /// </summary>
  public int sceneIndex;
  public int projectIndex;

  public virtual void Create()
  {
    // A first build also computes each category's column gap; later builds keep the gaps and only
    // refresh the buckets.
    var firstBuild = categoryPriorityData.Length == 0;
    var categoryIndex = default(int);
    if (wall != null && projectExceptionSettings == null)
      projectExceptionSettings =
        (Menu3DWallProjectExceptionSettings) wall.gameObject.GetComponent(
          typeof(Menu3DWallProjectExceptionSettings));
    if (firstBuild)
      categoryPriorityData = new Menu3DWallCategoryPriorityData[0];
    else
      for (categoryIndex = 0; categoryIndex < categoryPriorityData.Length; ++categoryIndex)
        categoryPriorityData[categoryIndex].priorityData = new Menu3DWallScenePriorityData[0];
    // Categories that already exist had their buckets cleared above and get them refilled here,
    // matched by synthetic category, so their gaps and element counts are kept.
    CreatePriorityData(syntheticCategories);
    sceneIndex = 0;
    projectIndex = 0;
    if (firstBuild)
      for (categoryIndex = 0; categoryIndex < categoryPriorityData.Length; ++categoryIndex)
      {
        categoryPriorityData[categoryIndex].categoryElementGap = categoryElementGap;
        categoryPriorityData[categoryIndex].usedElementCount = categoryElementGap * wall.rows.Length;
        // Starts at 7 columns and removes one column at a time while the remainder would still
        // hold the scene count plus a spare cell. Example: with 4 rows and 10 scenes, 28 cells
        // shrink to 24, 20, 16 and 12, then stop because 12 - 4 - 1 = 7 is below 10; the gap ends
        // at 3.
        while (categoryPriorityData[categoryIndex].usedElementCount - wall.rows.Length - 1 >=
               categoryPriorityData[categoryIndex].GetSceneCount())
        {
          categoryPriorityData[categoryIndex].usedElementCount = categoryPriorityData[categoryIndex].usedElementCount -
                                                       wall.rows.Length;
          --categoryPriorityData[categoryIndex].categoryElementGap;
        }
      }

    // With several categories the grid is exactly as wide as their gaps combined.
    if (syntheticCategories.Length > 1)
    {
      fullColumnCount = 0;
      for (categoryIndex = 0; categoryIndex < categoryPriorityData.Length; ++categoryIndex)
        fullColumnCount += categoryPriorityData[categoryIndex].categoryElementGap;
    }

    // A new grid of empty cells, which CreateProjectRow treats as free.
    dataRow = new RenderPlayerMenuData[fullColumnCount * wall.rows.Length];

    // With several categories, each one is trimmed to its budget and fills exactly that many cells
    // with one header. A single category fills from its whole scene count across the grid, and
    // CreateProjectRow works out its header count.
    for (categoryIndex = 0; categoryIndex < categoryPriorityData.Length; ++categoryIndex)
      if (categoryPriorityData.Length > 1)
      {
        categoryPriorityData[categoryIndex].TrimLowPriorityScenes(categoryPriorityData[categoryIndex].usedElementCount);
        CreateProjectRow(categoryPriorityData[categoryIndex], categoryPriorityData[categoryIndex].usedElementCount,
          categoryPriorityData[categoryIndex].usedElementCount, 1);
      }
      else
      {
        CreateProjectRow(categoryPriorityData[categoryIndex], categoryPriorityData[categoryIndex].GetSceneCount(),
          fullColumnCount * wall.rows.Length, -1);
      }
  }

  /// <summary>
  /// Builds one bucket set per category. With several categories a project is bucketed only under
  /// its main synthetic category, so it appears once on the wall. Projects flagged by the wall's
  /// exception settings are left out.
  /// </summary>
  public virtual void CreatePriorityData(RenderPlayerMenuSyntheticCategoryData[] categories)
  {
    var categoryIndex = default(int);
    for (categoryIndex = 0; categoryIndex < categories.Length; ++categoryIndex)
    {
      var _priorityData = new Menu3DWallScenePriorityData[0];
      var _category = new Menu3DWallCategoryPriorityData(categories[categoryIndex], _priorityData);
      if (wall)
        _category.SetManager(wall.GetManager());
      var itemIndex = default(int);
      for (itemIndex = 0; itemIndex < categories[categoryIndex].projects.Length; ++itemIndex)
      {
        var isMainCategory = true;
        if (categories.Length > 1 &&
            categories[categoryIndex].projects[itemIndex].mainSyntheticCategory != categories[categoryIndex])
          isMainCategory = false;
        if (!isMainCategory)
          continue;
        if (projectExceptionSettings == null ||
            !projectExceptionSettings.IsException(categories[categoryIndex].projects[itemIndex]))
          _category.AddPriorityData(categories[categoryIndex].projects[itemIndex]);
      }

      // Bucket labels give the priority, then the count, for example "2 (5)" for five projects at
      // priority 2.
      for (itemIndex = 0; itemIndex < _category.priorityData.Length; ++itemIndex)
        _category.priorityData[itemIndex].name = _category.priorityData[itemIndex].priority + " (" +
                                            _category.priorityData[itemIndex].projects.Length + ")";
      // A category that is already known only gets its new buckets and keeps the gap and element
      // count from the first build; new categories are appended.
      var existing = Array.FindIndex(categoryPriorityData, c => c.syntheticCategory == categories[categoryIndex]);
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
  /// Writes header cells first, then fills cells starting at projectIndex until elementCount cells
  /// have been passed. Without a wall it only logs.
  /// </summary>
  public virtual void CreateProjectRow(Menu3DWallCategoryPriorityData categoryPriorityData, int sceneCount,
    int elementCount, int categoryElementCount)
  {
    if (wall)
    {
      var i = default(int);
      var length = wall.rows.Length;
      var row = default(int);
      var filledCount = 0;
      if (sceneCount >= minimumSceneCount)
      {
        // Example with 4 rows and 60 scenes: 15 columns. For a single category the header count is
        // 60 / (7 × 4 − 1) ≈ 2.2, floored to 2.
        columnCount = Mathf.CeilToInt((sceneCount + 0) / (float) length);
        maximumCategoryElementCount = Mathf.FloorToInt(
          Mathf.Max(1f, Mathf.Floor((columnCount + 0) / (float) categoryPriorityData.categoryElementGap)));
        if (categoryElementCount == -1)
          categoryElementCount =
            Mathf.FloorToInt((sceneCount + 0) / (float) (categoryElementGap * length - 1));
        Debug.Log("CreateProjectRow - sceneCount - " + sceneCount + " - elementCount - " + elementCount +
                  " - categoryElementCount - " + categoryElementCount);
        // The first header goes in the category's middle column at row 1: with a gap of 7 and 4
        // rows it is cell 3 × 4 + 1 = 13 past projectIndex. Later headers follow every
        // categoryElementGap × rows cells, using this class's gap field. Headers that would land
        // past the end of the grid are dropped.
        var headerCell = Mathf.FloorToInt(categoryPriorityData.categoryElementGap * 0.5f) * length + 1 +
                   projectIndex;
        var headerStride = categoryElementGap * length;
        for (i = 0; i < categoryElementCount; ++i)
        {
          if (headerCell < dataRow.Length)
            dataRow[headerCell] = categoryPriorityData.syntheticCategory;
          headerCell += headerStride;
        }
      }

      // The cursors restart, so each fill reads every bucket from its first project.
      for (i = 0; i < categoryPriorityData.priorityData.Length; ++i)
        categoryPriorityData.priorityData[i].ResetProjectIndex();
      for (i = 0; i < dataRow.Length; ++i)
      {
        if (projectIndex < dataRow.Length)
        {
          row = projectIndex % length;
          // Only empty or dummy cells are filled, so headers stay. Rows 1 and 2 take projects from
          // the highest buckets, and the other rows from the lowest.
          if (dataRow[projectIndex] == null || dataRow[projectIndex] == wall.GetManager().data.settings
                .elementDummy)
            if (row >= 1 && row <= 2)
              dataRow[projectIndex] = GetHighPriorityProject(categoryPriorityData, dataRow);
            else
              dataRow[projectIndex] = GetLowPriorityProject(categoryPriorityData, dataRow);
          projectIndex++;
          // Skipped header cells also count toward elementCount, so a category occupies exactly
          // that many cells.
          ++filledCount;
          if (filledCount >= elementCount)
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

  /// <summary>
  /// Same id check as the category class, reading the excluded scenes through the wall's manager.
  /// </summary>
  public virtual bool IsProjectExcluded(string id)
  {
    var excludedIndex = default(int);
    if (wall && wall.GetManager())
    {
      for (excludedIndex = 0; excludedIndex < wall.GetManager().data.settings.excludedScenes.Length; ++excludedIndex)
      {
        if (wall.GetManager().data.settings.excludedScenes[excludedIndex] == id)
          return true;
      }
    }

    return false;
  }

  /// <summary>
  /// Walks buckets from the highest index down and returns the next project of the first bucket
  /// that yields a non-excluded one. Taking a project advances that bucket's cursor, so an excluded
  /// project is used up and the search moves to the next bucket down. When nothing is left it
  /// returns the manager's projectDummy, or null when there is no wall or manager.
  /// </summary>
  public virtual RenderPlayerMenuData GetHighPriorityProject(
    Menu3DWallCategoryPriorityData categoryPriorityData, RenderPlayerMenuData[] dataRow)
  {
    var priorityIndex = default(int);
    RenderPlayerMenuProjectData renderPlayerMenuProjectData = null;
    for (priorityIndex = categoryPriorityData.priorityData.Length - 1; priorityIndex >= 0; --priorityIndex)
    {
      renderPlayerMenuProjectData = categoryPriorityData.priorityData[priorityIndex].GetNextProject();
      if (!renderPlayerMenuProjectData || IsProjectExcluded(renderPlayerMenuProjectData.id))
        continue;
      return renderPlayerMenuProjectData;
    }

    Debug.Log("no high project left - " + categoryPriorityData.name);
    return !wall || !wall.GetManager() ? null : wall.GetManager().data.settings.projectDummy;
  }

  /// <summary>
  /// Mirror of GetHighPriorityProject that walks buckets from the lowest index up.
  /// </summary>
  public virtual RenderPlayerMenuData GetLowPriorityProject(
    Menu3DWallCategoryPriorityData categoryPriorityData, RenderPlayerMenuData[] dataRow)
  {
    var priorityIndex = default(int);
    RenderPlayerMenuProjectData renderPlayerMenuProjectData = null;
    for (priorityIndex = 0; priorityIndex < categoryPriorityData.priorityData.Length; ++priorityIndex)
    {
      renderPlayerMenuProjectData = categoryPriorityData.priorityData[priorityIndex].GetNextProject();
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
