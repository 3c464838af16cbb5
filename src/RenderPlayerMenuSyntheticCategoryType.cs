/*
 * Serializable category kinds: None is 0, the named categories are 1 to 19, Menu is 20 and Custom
 * is 21.
 */
using System;


	[Serializable]

public enum RenderPlayerMenuSyntheticCategoryType {
	None,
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
	Zene,
	Menu,
	Custom
}
