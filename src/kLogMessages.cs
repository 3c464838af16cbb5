/*
 * Holds the Hungarian log texts the program reports, as public static strings on a kAsset
 * component. They are grouped by prefix into warnings (WRN_), errors (ERR_) and one success notice
 * (LOG_). Most are complete sentences, and some are fragments meant to have other text joined on.
 * Others are built during type initialization by joining a shared base with a specific tail
 * through RuntimeServices.op_Addition. The fields are static and not readonly, so any code can
 * replace a text, but a joined text keeps the base value it was built from.
 */
#pragma warning disable 109
using System;
using Boo.Lang.Runtime;
using UnityEngine;
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Static/LogMessages")]
public class kLogMessages : kAsset
{
	/// <summary>
	/// Base sentence for the three WRN_OLD_*_FOUND texts. It must stay declared above them because
	/// static initializers run in textual order, and a later declaration would not yet be set when
	/// they are built.
	/// </summary>
	[NonSerialized]
	public static string WRN_OLD_STUFF_FOUND = "A jelenet egy vagy több elavult scriptet tartalmaz.";

	/// <summary>
	/// The result is the base sentence followed by a parenthesized list of the outdated script
	/// types; the three derived texts differ only in that tail.
	/// </summary>
	[NonSerialized]
	public static string WRN_OLD_TEXTS_FOUND = RuntimeServices.op_Addition(WRN_OLD_STUFF_FOUND, " (Text, Tex3D vagy Line, illetve ezek globális beállításai)");

	[NonSerialized]
	public static string WRN_OLD_PLAYERS_FOUND = RuntimeServices.op_Addition(WRN_OLD_STUFF_FOUND, " (AnimationPlayer, SoundPlayer vagy ezek listás változata)");

	[NonSerialized]
	public static string WRN_OLD_CAMERAS_FOUND = RuntimeServices.op_Addition(WRN_OLD_STUFF_FOUND, " (CameraControl, ClickWalkArrow)");

	[NonSerialized]
	public static string WRN_RUNS_WITHOUT_EXTERNAL_DATA = "A jelenet külső adatok beolvasása nélkül fut, emiatt egyes funkciók nem, vagy csak korlátozottan használhatók.";

	/// <summary>
	/// The four missing-setting errors each name the setting key in parentheses (baseUrl, category,
	/// subcategory, projectName), so a logged text points straight at the key to fill in.
	/// </summary>
	[NonSerialized]
	public static string ERR_DATA_MISSING_BASEURL = "A kiindulási URL (baseUrl) nincs megadva.";

	[NonSerialized]
	public static string ERR_DATA_MISSING_CATEGORY = "A főkategória neve (category) nincs megadva.";

	[NonSerialized]
	public static string ERR_DATA_MISSING_SUBCATEGORY = "Az alkategória neve (subcategory) nincs megadva.";

	[NonSerialized]
	public static string ERR_DATA_MISSING_PROJECTNAME = "A projektnév (projectName) nincs megadva.";

	/// <summary>
	/// The load, format and missing-key groups cover the same four configuration files (service,
	/// service_lang, dbinit, dbinit_lang). A file added to only one group has no matching text in
	/// the other two cases.
	/// </summary>
	[NonSerialized]
	public static string ERR_DATA_LOADERROR_SERVICE = "A 'service' konfigurációs fájl beolvasása nem sikerült.";

	[NonSerialized]
	public static string ERR_DATA_LOADERROR_SERVICE_LANG = "A 'service_lang' konfigurációs fájl beolvasása nem sikerült.";

	[NonSerialized]
	public static string ERR_DATA_LOADERROR_DBINIT = "A 'dbinit' konfigurációs fájl beolvasása nem sikerült.";

	[NonSerialized]
	public static string ERR_DATA_LOADERROR_DBINIT_LANG = "A 'dbinit_lang' konfigurációs fájl beolvasása nem sikerült.";

	/// <summary>
	/// Only a warning, because the text itself states that data.xml need not exist; a parse failure
	/// of that file is reported as an error instead.
	/// </summary>
	[NonSerialized]
	public static string WRN_DATA_LOADERROR_DATA_XML = "A 'data.xml' fájl beolvasása nem sikerült (ez nem feltétlenül hiba, nem muszáj léteznie).";

	/// <summary>
	/// A failed config xml load is also only a warning, not one of the ERR_DATA_LOADERROR texts.
	/// </summary>
	[NonSerialized]
	public static string WRN_DATA_LOADERROR_CONFIG_XML = "A config xml betöltése sikertelen.";

	[NonSerialized]
	public static string ERR_DATA_FORMATERROR_SERVICE = "Hibás adatformátum. A 'service' konfigurációs fájl elemzése nem sikerült.";

	[NonSerialized]
	public static string ERR_DATA_FORMATERROR_SERVICE_LANG = "Hibás adatformátum. A 'service_lang' konfigurációs fájl elemzése nem sikerült.";

	[NonSerialized]
	public static string ERR_DATA_FORMATERROR_DBINIT = "Hibás adatformátum. A 'dbinit' konfigurációs fájl elemzése nem sikerült.";

	[NonSerialized]
	public static string ERR_DATA_FORMATERROR_DBINIT_LANG = "Hibás adatformátum. A 'dbinit_lang' konfigurációs fájl elemzése nem sikerült.";

	[NonSerialized]
	public static string ERR_DATA_FORMATERROR_DATA_XML = "Hibás adatformátum. A 'data.xml' fájl elemzése nem sikerült.";

	/// <summary>
	/// Ends with a colon and a space so the missing key can be appended; the file-specific
	/// missing-key texts below are complete sentences with no key slot.
	/// </summary>
	[NonSerialized]
	public static string ERR_DATA_MISSINGKEY = "Nem létező kulcs: ";

	/// <summary>
	/// These four name their files with the .txt extension, while the load and format groups above
	/// use the bare file names.
	/// </summary>
	[NonSerialized]
	public static string ERR_DATA_MISSINGKEY_SERVICE = "Nem létező kulcsra hivatkozás a 'service.txt' fájlban.";

	[NonSerialized]
	public static string ERR_DATA_MISSINGKEY_SERVICE_LANG = "Nem létező kulcsra hivatkozás a 'service_lang.txt' fájlban.";

	[NonSerialized]
	public static string ERR_DATA_MISSINGKEY_DBINIT = "Nem létező kulcsra hivatkozás a 'dbinit.txt' fájlban.";

	[NonSerialized]
	public static string ERR_DATA_MISSINGKEY_DBINIT_LANG = "Nem létező kulcsra hivatkozás a 'dbinit_lang.txt' fájlban.";

	[NonSerialized]
	public static string ERR_DATA_MISSINGATTR_DATA_XML = "Nem létező attribútumra hivatkozás a 'data.xml' fájlban.";

	/// <summary>
	/// No-connection and load-timeout errors are generic and name no particular file.
	/// </summary>
	[NonSerialized]
	public static string ERR_DATA_NO_INTERNET_CONNECTION = "Nincs internetkapcsolat.";

	[NonSerialized]
	public static string ERR_DATA_LOADTIMEOUT = "Időtúllépés az inicializáló fájlok betöltésekor.";

	/// <summary>
	/// Large, small and icon flag texture failures are warnings, so a missing flag image is not
	/// treated as an error.
	/// </summary>
	[NonSerialized]
	public static string WRN_FLAG_LARGE_LOADERROR = "A zászló textúra beolvasása nem sikerült.";

	[NonSerialized]
	public static string WRN_FLAG_SMALL_LOADERROR = "A zászló kisméretű textúrájának beolvasása nem sikerült.";

	[NonSerialized]
	public static string WRN_FLAG_ICON_LOADERROR = "A zászló ikonjának beolvasása nem sikerült.";

	/// <summary>
	/// The only LOG_ text, reporting that the data files were read successfully.
	/// </summary>
	[NonSerialized]
	public static string LOG_DATA_LOAD_SUCCESS = "Az adatfájlok beolvasása sikeres.";

	/// <summary>
	/// These text warnings mirror the data sources above: a missing key points to dbinit_lang.txt
	/// and a missing node or attribute to data.xml.
	/// </summary>
	[NonSerialized]
	public static string WRN_TEXT_DATA_MISSINGKEY = "A szöveghez tartozó kulcs nem található meg a 'dbinit_lang.txt' fájlban.";

	[NonSerialized]
	public static string WRN_TEXT_DATA_MISSINGATTR = "A szöveghez tartozó node és/vagy attribútum nem található meg a 'data.xml' fájlban.";

	[NonSerialized]
	public static string ERR_EXTERNAL_LOADERROR = "A külső fájl beolvasása nem sikerült.";

	[NonSerialized]
	public static string ERR_EXTERNAL_LOADTIMEOUT = "A külső fájl beolvasása időtúllépés miatt nem sikerült.";

	/// <summary>
	/// Reports a file id that is already in the list because it was loaded earlier, so a repeated
	/// id is refused rather than loaded twice.
	/// </summary>
	[NonSerialized]
	public static string ERR_EXTERNAL_FILEID_EXISTS = "A fájl id-je már szerepel a listában, korábban betöltésre került.";

	[NonSerialized]
	public static string ERR_SKIN_LOADERROR = "A skin beolvasása nem sikerült.";

	/// <summary>
	/// Covers both a malformed skin file and one built for a different platform, so the text alone
	/// does not say which occurred.
	/// </summary>
	[NonSerialized]
	public static string ERR_SKIN_FORMATERROR = "Hibás adatformátum. A skin fájl szerkezete nem megfelelő vagy nem az aktuális platformhoz készült.";

	[NonSerialized]
	public static string ERR_SKIN_SETTINGSERROR = "A skinhez tartozó konfigurációs fájl (Settings.txt) elemzése nem sikerült.";

	/// <summary>
	/// References missing vs. replacements missing: the first means no Atlas or Font reference
	/// objects are attached, the second that those objects lack their Atlas or Font setting.
	/// </summary>
	[NonSerialized]
	public static string ERR_SKIN_MISSING_REFERENCES = "Nincsenek csatolva az Atlas és/vagy Font referenciaobjektumok.";

	[NonSerialized]
	public static string ERR_SKIN_MISSING_REPLACEMENTS = "Hiányzó Atlas és/vagy Font beállítás a referenciaobjektumokon.";

	[NonSerialized]
	public static string ERR_SKIN_DATA_FORMATERROR = "Hiba a skin beállításait tartalmazó fájlban. A 'Data' fájl elemzése nem sikerült.";

	[NonSerialized]
	public static string ERR_CAM_NOTARGET = "Nincs csatolva target objektum. Az ilyen típusú kameráknak kötelező megadni targetet, anélkül nem működik.";

	/// <summary>
	/// Starts with a space and no subject, so it reads as a sentence only after a camera name is
	/// placed in front of it.
	/// </summary>
	[NonSerialized]
	public static string ERR_CAM_TARGET_POSITION = " kameránál a target pozíciója ugyanaz, mint a kamera pozíciója. Különböző pozíciójú targetet kell megadni a hibamentes működéshez!";

	[NonSerialized]
	public static string ERR_CAM_FPS_NOCONTROLLER = "A kamerára nincs csatolva CharacterController komponens. A FirstPerson típusú kamerának kötelező megadni egy controllert, anélkül nem működik.";

	/// <summary>
	/// Duplicate camera names are only a warning, while an empty list or null entries below are
	/// errors.
	/// </summary>
	[NonSerialized]
	public static string WRN_CAMERAS_DUPLICATED_NAMES = "A kameralistában egy vagy több kamera neve azonos. Célszerű egyedileg elnevezni őket.";

	[NonSerialized]
	public static string ERR_CAMERAS_EMPTY = "A kameralista üres, egy kamera sincs rácsatolva.";

	[NonSerialized]
	public static string ERR_CAMERAS_MISSING = "A kameralistára egy vagy több kamera nincs felcsatolva, értékük null. Pótold a hiányzó kamerákat vagy töröld a listából a szükségtelen elemeket.";

	/// <summary>
	/// Nine zoom warnings in three sets (distance, field of view, orthographic size). Each set
	/// covers a minimum above the current value, a maximum below it, and a minimum not below the
	/// maximum.
	/// </summary>
	[NonSerialized]
	public static string WRN_ZOOM_MINIMUM_DISTANCE = "A kamerazoom minimális távolsága nagyobb mint az aktuális távolság.";

	[NonSerialized]
	public static string WRN_ZOOM_MAXIMUM_DISTANCE = "A kamerazoom maximális távolsága kisebb mint az aktuális távolság.";

	[NonSerialized]
	public static string WRN_ZOOM_MAX_GREATER_THAN_MIN = "A kamerazoom minmumértékének kisebbnek kell lennie a maximumnál.";

	[NonSerialized]
	public static string WRN_ZOOM_FOV_MINIMUM_DISTANCE = "Az látószöges kamerazoom minimális értéke nagyobb mint az aktuális látószög.";

	[NonSerialized]
	public static string WRN_ZOOM_FOV_MAXIMUM_DISTANCE = "Az látószöges kamerazoom maximális távolsága kisebb mint az aktuális látószög.";

	[NonSerialized]
	public static string WRN_ZOOM_FOV_MAX_GREATER_THAN_MIN = "Az látószöges kamerazoom minmumértékének kisebbnek kell lennie a maximumnál.";

	[NonSerialized]
	public static string WRN_ZOOM_ORTHO_MINIMUM_DISTANCE = "Az ortografikus kamerazoom minimális értéke nagyobb mint az aktuális kiterjedés.";

	[NonSerialized]
	public static string WRN_ZOOM_ORTHO_MAXIMUM_DISTANCE = "Az ortografikus kamerazoom maximális távolsága kisebb mint az aktuális kiterjedés.";

	[NonSerialized]
	public static string WRN_ZOOM_ORTHO_MAX_GREATER_THAN_MIN = "Az ortografikus kamerazoom minmumértékének kisebbnek kell lennie a maximumnál.";

	/// <summary>
	/// A fragment with a leading space, appended to every *_CREATE_FAILED text below. Like the base
	/// sentence above, it must stay declared before all of them.
	/// </summary>
	[NonSerialized]
	public static string ERR_MISSING_PREFAB = " Talán hiányzik a prefab?";

	/// <summary>
	/// Each create-failed text is a fixed sentence naming the object that could not be created,
	/// followed by the missing-prefab hint; the full text is therefore that sentence plus
	/// ERR_MISSING_PREFAB.
	/// </summary>
	[NonSerialized]
	public static string ERR_ARROW_CREATE_FAILED = RuntimeServices.op_Addition("Az Fps Click Arrow objektum létrehozása nem sikerült.", ERR_MISSING_PREFAB);

	[NonSerialized]
	public static string ERR_JOYSTICK_CREATE_FAILED = RuntimeServices.op_Addition("A Virtual Joystick objektum létrehozása nem sikerült.", ERR_MISSING_PREFAB);

	[NonSerialized]
	public static string ERR_FADER_CREATE_FAILED = RuntimeServices.op_Addition("A Camera Fader objektum létrehozása nem sikerült.", ERR_MISSING_PREFAB);

	[NonSerialized]
	public static string ERR_LINESYMBOL_CREATE_FAILED = RuntimeServices.op_Addition("A jelölővonal szimbólumának létrehozása nem sikerült.", ERR_MISSING_PREFAB);

	/// <summary>
	/// The 2D texts name the Unity component they expect (GUIText or GUITexture) in parentheses,
	/// while the 3D texts below name none.
	/// </summary>
	[NonSerialized]
	public static string ERR_TEXT2D_TEXT_CREATE_FAILED = RuntimeServices.op_Addition("A 2D-s feliratobjektum (GUIText) létrehozása nem sikerült.", ERR_MISSING_PREFAB);

	[NonSerialized]
	public static string ERR_TEXT2D_BACKGROUND_CREATE_FAILED = RuntimeServices.op_Addition("A 2D-s felirat háttérobjektum (GUITexture) létrehozása nem sikerült.", ERR_MISSING_PREFAB);

	[NonSerialized]
	public static string ERR_TEXT2D_FLAG_CREATE_FAILED = RuntimeServices.op_Addition("A 2D-s zászló objektum (GUITexture) létrehozása nem sikerült.", ERR_MISSING_PREFAB);

	[NonSerialized]
	public static string ERR_TEXT2D_HINT_CREATE_FAILED = RuntimeServices.op_Addition("A 2D-s hint objektum (GUITexture) létrehozása nem sikerült.", ERR_MISSING_PREFAB);

	[NonSerialized]
	public static string ERR_TEXT2D_SELECTION_CREATE_FAILED = RuntimeServices.op_Addition("A 2D-s feliratot kijelölő objektum (GUITexture) létrehozása nem sikerült.", ERR_MISSING_PREFAB);

	[NonSerialized]
	public static string ERR_TEXT3D_FLAG_CREATE_FAILED = RuntimeServices.op_Addition("A 3D-s zászló objektum létrehozása nem sikerült.", ERR_MISSING_PREFAB);

	[NonSerialized]
	public static string ERR_TEXT3D_HINT_CREATE_FAILED = RuntimeServices.op_Addition("A 3D-s hint objektum létrehozása nem sikerült.", ERR_MISSING_PREFAB);

	[NonSerialized]
	public static string ERR_TITLE_TEXT_CREATE_FAILED = RuntimeServices.op_Addition("A címfelirat-objektum (GUIText) létrehozása nem sikerült.", ERR_MISSING_PREFAB);

	[NonSerialized]
	public static string ERR_TITLE_SHADOW_CREATE_FAILED = RuntimeServices.op_Addition("A címfelirat-árnyékobjektum (GUIText) létrehozása nem sikerült.", ERR_MISSING_PREFAB);

	[NonSerialized]
	public static string ERR_TITLE_ELLIPSIZE_CREATE_FAILED = RuntimeServices.op_Addition("A címfelirat-segédobjektum (GUIText) létrehozása nem sikerült.", ERR_MISSING_PREFAB);

	[NonSerialized]
	public static string ERR_TITLE_ICON_CREATE_FAILED = RuntimeServices.op_Addition("A címfelirat ikonjának (GUITexture) létrehozása nem sikerült.", ERR_MISSING_PREFAB);

	/// <summary>
	/// Uses the same prefab hint although it concerns the sound player's leading animation rather
	/// than a GUI object.
	/// </summary>
	[NonSerialized]
	public static string ERR_SOUND_PLAYER_LEAD_ANIMATION_CREATE_FAILED = RuntimeServices.op_Addition("A vezérlő animáció (Animation) létrehozása nem sikerült.", ERR_MISSING_PREFAB);

	/// <summary>
	/// The animation and sound player texts form parallel sets (length, invalid index, invalid
	/// item) that differ only in naming animations or sounds.
	/// </summary>
	[NonSerialized]
	public static string ERR_ANIMATION_PLAYER_LENGTH = "Nem sikerült beállítani a lejátszás maximális hosszát. Valószínűleg a lejátszási listában nincs egy elem sem, vagy nincsenek felcsatolva animációk.";

	/// <summary>
	/// Identical in wording to ERR_SOUND_PLAYER_INVALID_INDEX but stored in its own field, so
	/// editing one leaves the other unchanged.
	/// </summary>
	[NonSerialized]
	public static string ERR_ANIMATION_PLAYER_INVALID_INDEX = "A megadott index a határokon kívül esik, vagy a lejátszási lista nem tartalmaz egy elemet sem.";

	[NonSerialized]
	public static string ERR_ANIMATION_PLAYER_INVALID_ITEM = "Az 'animations' tömbre nincs felcsatolva egyetlen animáció sem, vagy a felcsatoltak egyike sem rendelkezik clip-pel.";

	[NonSerialized]
	public static string ERR_SOUND_PLAYER_LENGTH = "Nem sikerült beállítani a lejátszás maximális hosszát. Valószínűleg a lejátszási listában nincs egy elem sem, vagy nincsenek felcsatolva hangok.";

	[NonSerialized]
	public static string ERR_SOUND_PLAYER_INVALID_INDEX = "A megadott index a határokon kívül esik, vagy a lejátszási lista nem tartalmaz egy elemet sem.";

	[NonSerialized]
	public static string ERR_SOUND_PLAYER_INVALID_ITEM = "A 'sounds' tömbre nincs felcsatolva egyetlen hang sem, vagy a felcsatoltak egyike sem rendelkezik clip-pel.";

	/// <summary>
	/// Lists the possible causes together: a wrong name or index, or a scene not added to the Build
	/// Settings list.
	/// </summary>
	[NonSerialized]
	public static string ERR_SCENE_CANNOT_LOAD = "A scene betöltése nem sikerült. Hibásan megadott név vagy index, de lehetséges, hogy a scene nincs felvéve a listába (Build Settings... menüpont alatt).";

	/// <summary>
	/// A warning rather than an error, raised by the text game when no active, visible caption
	/// exists to play with.
	/// </summary>
	[NonSerialized]
	public static string WRN_TEXTGAME_NO_GAME_ITEMS = "Jelenleg egyetlen aktív (és látható) felirat sincs, ami lehetővé tenné a szöveges játékot.";

	[NonSerialized]
	public static string ERR_URL_CANNOT_OPEN = "Az URL megnyitása nem lehetséges.";

	/// <summary>
	/// Names the replacement handlers to use instead of OnCameraFaded.
	/// </summary>
	[NonSerialized]
	public static string WRN_DEPRECATED_EVENT_CAMERAFADED = "Az OnCameraFaded eseménykezelő használata helytelenített. Használd helyette az OnCameaFadedOut vagy OnCameraFadingIn metódusokat.";

	/// <summary>
	/// A related-scenes download failure and a parse failure of the downloaded data have separate
	/// texts.
	/// </summary>
	[NonSerialized]
	public static string ERR_RELATED_DOWNLOAD_ERROR = "A kapcsolódó jelenetek letöltése sikertelen.";

	[NonSerialized]
	public static string ERR_RELATED_FORMAT_ERROR = "A kapcsolódó jelenetek adatformátuma hibás, az adatok elemzése nem sikerült.";

	public virtual void Main()
	{
	}
}
