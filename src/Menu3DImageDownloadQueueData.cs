/*
 * A download queue entry with two forms: a project with a scroll position, or a preview with a
 * rail segment index. Each constructor sets only its own pair and leaves the other two at null or
 * 0.
 */
using UnityEngine;

[System.Serializable]
public class Menu3DImageDownloadQueueData
{
    public Menu3DImagePreview preview;
    public float railSegmentIndex;
    public RenderPlayerMenuProjectData projectData;
    public float scrollPosition;

    public Menu3DImageDownloadQueueData(RenderPlayerMenuProjectData projectData, float scrollPosition)
    {
        this.projectData = projectData;
        this.scrollPosition = scrollPosition;
    }

    public Menu3DImageDownloadQueueData(Menu3DImagePreview preview, float railSegmentIndex)
    {
        this.preview = preview;
        this.railSegmentIndex = railSegmentIndex;
    }
}
