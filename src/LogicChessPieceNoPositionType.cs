using System;


	/// <summary>
	/// Helyzet nélküli bábu farm típusok, és azok 'nincs ilyen bábu' helyzet
	/// vesztes helyének megkülönböztető enumerációja.
	/// </summary>
[Serializable]

public enum LogicChessPieceNoPositionType {
	/// <summary>
	/// LogicChessPieceNoPositionType tells apart the base farm for unplaced pieces from the
	/// knocked-out area.
	/// </summary>
	Base,
	KnockOut,
}
