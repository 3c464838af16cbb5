using System;


	/// <summary>
	/// A metódushívás alapján megalapozott, és a metódusokból lekérdezhető értékek nevesítve,
	/// hogy tudjuk intelligens válaszaikat megalapozni.
	/// </summary>
[Serializable]

public enum LogicDragAndDropSelectionState {
	/// <summary>
	/// LogicDragAndDropSelectionState values are set from method calls and then queried back by
	/// other methods.
	/// </summary>
	None,
	Select,
	Deselect,
	Drag,
	ButtonDown
}
