using System;


	/// <summary>
	/// Lehetséges menü 3D kategória típusok.
	/// </summary>
[Serializable]

public enum Menu3DCategoryType {
	/// <summary>
	/// Menu3DCategoryType has the same category names as RenderPlayerMenuSyntheticCategoryType but
	/// no leading None, so its numeric values are one lower. Converting between the two by value
	/// needs that offset.
	/// </summary>
	Muveszetek,
	Oskor,
	Okor,
	Kozepkor,
	Ujkor,
	Modernkor,
	Technika,
	Kozlekedes,
	Gazdasag,
	Foldrajz,
	Termeszetismeret,
	Elovilag,
	Ember,
	KemiaSzerves,
	KemiaSzervetlen,
	KemiaAltalanos,
	Fizika,
	Matematika,
	Zene
}
