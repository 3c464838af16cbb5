/*
 * One priority level's projects, with a read cursor that GetNextProject moves past empty entries.
 */
using System;
using UnityEngine;

[Serializable]
public class Menu3DWallScenePriorityData
{
  [HideInInspector]
  public string name;
  public int priority;
  public RenderPlayerMenuProjectData[] projects = new RenderPlayerMenuProjectData[0];
  private int projectIndex;

  public Menu3DWallScenePriorityData(int priority)
  {
    this.priority = priority;
  }

  /// <summary>
  /// Returns the next entry that tests true, skipping null slots such as those
  /// TrimLowPriorityScenes leaves, or null when the list runs out. Example: [null, A] from cursor 0
  /// returns A and leaves the cursor at 2.
  /// </summary>
  public virtual RenderPlayerMenuProjectData GetNextProject()
  {
    RenderPlayerMenuProjectData result = null;
    while (!(result) && projectIndex < projects.Length)
    {
      result = projects[projectIndex];
      projectIndex++;
    }

    return result;
  }

  public virtual int GetProjectIndex()
  {
    return projectIndex;
  }

  public virtual void ResetProjectIndex()
  {
    projectIndex = 0;
  }

  public virtual void IncrementProjectIndex()
  {
    ++projectIndex;
  }
}
