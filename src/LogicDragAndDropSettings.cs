using UnityEngine;

/// <summary>
/// Logic drag and drop xml settings
/// </summary>
[System.Serializable]
public class LogicDragAndDropXMLSettings {
	/// <value>Title of window</value>
	public string attributeWindowTitle = "cim";
	/// <value>Item identifier</value>
	public string attributeItemId = "nolang_csontid";
	/// <value>Item name in inventory</value>
	public string attributeItemName = "csontnev";
	/// <value>Quiz question</value>
	public string attributeQuestion = "feladat";
	/// <value>Item label</value>
	public string attributeItemLabel = "csontnev";
}

/// <summary>
/// Logic drag and drop debug settings.
/// </summary>
[System.Serializable]
public class LogicDragAndDropDebugSettings {
	/// <value>Enable debugging logs</value>
	public bool log;
	/// <value>Cursor scaling</value>
	public float cursorScale = 0.5f;
}

/// <summary>
/// Logic drag and drop settings
/// </summary>
[System.Serializable]
public class LogicDragAndDropSettings {
	/// <value>Colorize the selection</value>
	public Color selectionColor = new Color(180f / 255, 50f / 255, 50f / 255, 1);
	/// <value>Selection effect speed</value>
	public float selectionSpeed = 5.0f;
	/// <value>Selection effect time between colorizations</value>
	public float selectionTimeGap = 0.5f;

	/// <value>Colorize the highlight</value>
	public Color highlightColor = new Color(50f / 255, 180f / 255, 50f / 255, 1);
	/// <value>Highlight effect speed</value>
	public float highlightSpeed = 2.5f;

	/// <value>Total count of inventory objetcs (for fast debugging)</value>
	public int itemCount = 10;

	/// <value>Global speed value for items until they rotate to their correct position</value>
	public float itemMoveSpeed = 10.0f;
	/// <value>Safe distance after a successful drop</value>
	public float itemCorrectDistance = 0.1f;
	/// <value>Pixel distance for drag operations</value>
	public int itemCorrectPixelDistance = 10;
	/// <value>If this is enabled, the click object is check after completing the drag operation</value>
	/// <value>If it is disabled, the feedback segment of the logic is called at the beginning of the drag</value>
	public bool itemCheckOnRelease;
	/// <value>Interval on popup items (-1 = nm)</value>
	public float itemsPopupOnStartInterval = 0.01f;

	/// <value>Move the camera while drop operation</value>
	public bool moveCamera = true;
	/// <value>Border size of the draggin bounding box</value>
	public int moveCameraBorderSize = 100;
	/// <value>Speed of the camera movement</value>
	public float moveCameraSpeed = 25.0f;
	/// <value>Damping of the camera movement</value>
	public float moveCameraDamping = 0.5f;
	/// <value>Collider object to use for dropping</value>
	public GameObject hitPlane;

	/// <value>Dragging camera borders settings</value>
	public DragAndDropBounds[] bounds = new DragAndDropBounds[0];

	/// <value>XML attributes to parse</value>
	public LogicDragAndDropXMLSettings xml = new LogicDragAndDropXMLSettings();
	
	/// <value>Debug settings</value>
	public LogicDragAndDropDebugSettings debug = new LogicDragAndDropDebugSettings();
}
