/// <summary>
/// Holds index queue data. Must be initialized of size QuizClickData.objects.
/// </summary>
[System.Serializable]
public class LogicQuizClickObjectQueueIndexData
{
    public int[] list;

    public LogicQuizClickObjectQueueIndexData()
    {
        // Starts empty rather than null, so a new entry holds no indexes.
        list = new int[0];
    }
}
