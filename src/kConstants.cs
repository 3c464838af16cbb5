/*
 * Holds the program's fixed names, resource paths, file and folder names, URL paths, preference
 * keys, identifiers and numeric tuning values as public static fields of one component class, for
 * other code to read by name. The fields are neither const nor readonly, so code anywhere can
 * reassign one at runtime and every later reader sees the new value. Static initializers run in
 * textual order when the type is first used. Several fields, such as DIRECTORY_SERVICE_RELATIVE,
 * the SKIN_ paths and the SHADER_ names, are built from fields declared above them. A field used
 * in another's initializer must therefore stay above it, or the concatenation reads null. Derived
 * fields keep the value computed at startup, even if their source is reassigned later.
 */
using System;
using UnityEngine;

/// <summary>
/// Declares no instance members of its own; every field is static, so adding the component to an
/// object adds no per-object data from this class. The AddComponentMenu argument must be a
/// compile-time constant, so it cannot refer to DIRECTORY_ASSETS and repeats that text literally.
/// </summary>
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Static/Constants")]
public class kConstants : kAsset
{
	/// <summary>
	/// ENABLED and DISABLED are compared as strings; == on strings is ordinal and case-sensitive,
	/// so a value matches only with this exact spelling and case.
	/// </summary>
	[NonSerialized]
	public static string ENABLED = "Enabled";

	[NonSerialized]
	public static string DISABLED = "Disabled";

	/// <summary>
	/// Upper-case LTR and RTL are separate from the lower-case TEXT_DIRECTION_LTR and
	/// TEXT_DIRECTION_RTL further down. SKIN_POSTFIX_LTR, SKIN_POSTFIX_RTL and the
	/// ..._IMAGE_POSTFIX_RTL fields copy these values when the type initializes. Reassigning RTL
	/// later does not change those copies.
	/// </summary>
	[NonSerialized]
	public static string LTR = "LTR";

	[NonSerialized]
	public static string RTL = "RTL";

	/// <summary>
	/// A single line feed on every platform, unlike Environment.NewLine, which is "\r\n" on
	/// Windows.
	/// </summary>
	[NonSerialized]
	public static string NEWLINE = "\n";

	/// <summary>
	/// Rect is a struct, so reading NULLRECT into a variable copies it, and changing the copy
	/// leaves NULLRECT zero. Writing through kConstants.NULLRECT itself, for example its x, changes
	/// it for all readers.
	/// </summary>
	[NonSerialized]
	public static UnityEngine.Rect NULLRECT = new Rect(0.0f, 0.0f, 0.0f, 0.0f);

	/// <summary>
	/// 999,999,999 leaves headroom in an int: adding anything up to 1,147,483,648 stays at or below
	/// int.MaxValue. VERY_SMALL_INT is its exact negative.
	/// </summary>
	[NonSerialized]
	public static int VERY_LARGE_INT = 999999999;

	[NonSerialized]
	public static int VERY_SMALL_INT = -999999999;

	/// <summary>
	/// Equals int.MaxValue - 1 (2,147,483,647 - 1). Adding 1 reaches int.MaxValue; adding 2 wraps
	/// to int.MinValue in C#'s default unchecked arithmetic.
	/// </summary>
	[NonSerialized]
	public static int LARGEST_INT = 2147483646;

	/// <summary>
	/// Zero lies between GUI_DEPTH_PAGE (-100) and GUI_DEPTH_WINDOW (100) in the depth ladder
	/// further down.
	/// </summary>
	[NonSerialized]
	public static int GUI_DEPTH_HINT = 0;

	/// <summary>
	/// 980 by 610 is the default size; WINDOW_MINIMUM_WIDTH and WINDOW_MINIMUM_HEIGHT (40 each)
	/// bound it from below.
	/// </summary>
	[NonSerialized]
	public static float DEFAULT_WINDOW_WIDTH = 980f;

	[NonSerialized]
	public static float DEFAULT_WINDOW_HEIGHT = 610f;

	[NonSerialized]
	public static string MAIN_SERVICE = "Main Service";

	[NonSerialized]
	public static string MAIN_CAMERA = "Camera";

	[NonSerialized]
	public static string MAIN_DATA = "Data";

	[NonSerialized]
	public static string MAIN_DEPRECATED = "Deprecated";

	[NonSerialized]
	public static string MAIN_LOG = "Log";

	[NonSerialized]
	public static string MAIN_OBJECTS = "Objects";

	[NonSerialized]
	public static string MAIN_STATIC = "Static";

	[NonSerialized]
	public static string MAIN_SYSTEM = "System";

	[NonSerialized]
	public static string MAIN_TEMPORARY = "Temporary";

	[NonSerialized]
	public static string MAIN_GUI = "GUI";

	[NonSerialized]
	public static string MAIN_UTILS = "Utils";

	/// <summary>
	/// Holds the same text as the root of the AddComponentMenu path on the class, so renaming the
	/// folder means editing both places.
	/// </summary>
	[NonSerialized]
	public static string DIRECTORY_ASSETS = "Teltatix Assets NG";

	[NonSerialized]
	public static string DIRECTORY_GIZMOS = "Gizmos";

	[NonSerialized]
	public static string DIRECTORY_PLUGINS = "Plugins";

	[NonSerialized]
	public static string AUDIO_LISTENER_OBJECT = "Audio Listener";

	[NonSerialized]
	public static string DUMMY_AUDIO_CLIP_NAME = "_dummy_";

	[NonSerialized]
	public static string FPS_CURRENT = "Current FPS";

	[NonSerialized]
	public static string FPS_AVERAGE = "Average FPS";

	/// <summary>
	/// FPS_LOW_DESKTOP and FPS_LOW_MOBILE are two independent thresholds, one per platform kind.
	/// FPS_LOW_PERCENT is a separate percentage and is not computed from either.
	/// </summary>
	[NonSerialized]
	public static int FPS_LOW_PERCENT = 25;

	[NonSerialized]
	public static int FPS_LOW_DESKTOP = 20;

	[NonSerialized]
	public static int FPS_LOW_MOBILE = 15;

	[NonSerialized]
	public static string TEMPORARY_TARGET_OBJECT = "Temporary Target";

	[NonSerialized]
	public static string FPS_CLICK_ARROW_OBJECT = "Fps Click Arrow";

	/// <summary>
	/// The last segment of this path is the same text as FPS_CLICK_ARROW_OBJECT. The path has no
	/// file extension, and that holds for every "Prefabs/..." path in the class.
	/// </summary>
	[NonSerialized]
	public static string FPS_CLICK_ARROW_PREFAB = "Prefabs/Fps Click Arrow/Fps Click Arrow";

	[NonSerialized]
	public static string LOADER_OBJECT = "Loader";

	[NonSerialized]
	public static string LOADER_OBJECT_OBJECT = "Object";

	[NonSerialized]
	public static string LOADER_CAMERA_OBJECT = "Loader Camera";

	/// <summary>
	/// The last segment, "Loader", is the value of LOADER_OBJECT; the prefab and the object name
	/// stay in step only because both literals match.
	/// </summary>
	[NonSerialized]
	public static string LOADER_PREFAB = "Prefabs/Loader/Loader";

	/// <summary>
	/// Unity layer indices run from 0 to 31; a layer mask for this one is 1 &lt;&lt; 1 = 2.
	/// </summary>
	[NonSerialized]
	public static int LOADER_LAYER = 1;

	[NonSerialized]
	public static string CAMERA_FADER_FROM_OBJECT = "Camera Fader From";

	[NonSerialized]
	public static string CAMERA_FADER_TO_OBJECT = "Camera Fader To";

	[NonSerialized]
	public static string CAMERA_FADER_PREFAB = "Prefabs/Camera Fader/Camera Fader";

	[NonSerialized]
	public static string CAMERA_FADER_SOLID_TEXTURE = "Textures/Camera Fader/Camera Fader Texture";

	/// <summary>
	/// Alpha runs from 0 to 1, so 0.5 caps the fader at half opacity.
	/// </summary>
	[NonSerialized]
	public static float CAMERA_FADER_MAX_ALPHA = 0.5f;

	/// <summary>
	/// Unity renders cameras with higher depth later, on top. At 100, the fader draws after any
	/// render camera kept at or below MAX_FADER_RENDER_CAMERA_DEPTH (90).
	/// </summary>
	[NonSerialized]
	public static float CAMERA_FADER_DEPTH = 100f;

	[NonSerialized]
	public static float MAX_FADER_RENDER_CAMERA_DEPTH = 90f;

	/// <summary>
	/// The two underscore-prefixed names are separate from CAMERA_FADER_FROM_OBJECT and
	/// CAMERA_FADER_TO_OBJECT. No value here is built from another.
	/// </summary>
	[NonSerialized]
	public static string FADER_CAMERA_OBJ = "_Fader Camera";

	[NonSerialized]
	public static string FADER_TEXTURE_OBJ = "_Fader Texture";

	[NonSerialized]
	public static string FADER_RENDER_CAMERA_OBJ = "Fader Render Camera";

	/// <summary>
	/// A layer mask for layer 3 is 1 &lt;&lt; 3 = 8.
	/// </summary>
	[NonSerialized]
	public static int CAMERA_SURFACE_LAYER = 3;

	/// <summary>
	/// Search angle and search count are both 9 but are separate fields, so either can change
	/// without the other.
	/// </summary>
	[NonSerialized]
	public static int CAMERA_SURFACE_SEARCHANGLE = 9;

	[NonSerialized]
	public static int CAMERA_SURFACE_SEARCHTIMES = 9;

	[NonSerialized]
	public static float CAMERA_FPS_Y_MODIFIER = 10000f;

	/// <summary>
	/// Values are in degrees if applied to Camera.fieldOfView. Orbit uses 60, and every other mode
	/// uses 65.
	/// </summary>
	[NonSerialized]
	public static float CAMERA_VR_FOV_ORBIT = 60f;

	[NonSerialized]
	public static float CAMERA_VR_FOV_FREEVIEW = 65f;

	[NonSerialized]
	public static float CAMERA_VR_FOV_WALKING = 65f;

	[NonSerialized]
	public static float CAMERA_VR_FOV_ANIMATED = 65f;

	[NonSerialized]
	public static float CAMERA_VR_FOV_FIXED = 65f;

	/// <summary>
	/// A material path; SHADER_CONTRAST ends in the same "ExtraContrast" name, but neither value is
	/// derived from the other.
	/// </summary>
	[NonSerialized]
	public static string CONTRAST_MATERIAL = "Materials/ExtraContrast";

	[NonSerialized]
	public static string CHARACTER_ALLCHILD = "@";

	[NonSerialized]
	public static string CHARACTER_ASTERISK = "*";

	/// <summary>
	/// Each path starts with a slash, and DEFAULT_BASEURL ends without one, so plain concatenation
	/// of the two joins them with exactly one slash.
	/// </summary>
	[NonSerialized]
	public static string INTERNET_CHECK_URL = "/ping.php";

	[NonSerialized]
	public static string GALVODEX_SCENE_ACCESS_API_URL = "/Lexikon/api/open3D";

	[NonSerialized]
	public static string GALVODEX_LOG_OPEN_EVENT_URL = "/Lexikon/api/logOpenEvent";

	[NonSerialized]
	public static string GALVODEX_INIT_M3D_APP_URL = "/Lexikon/api/initM3DApp";

	[NonSerialized]
	public static string GALVODEX_DATE_TIME_API_URL = "/Base/api/date";

	[NonSerialized]
	public static string GALVODEX_AUTHORIZATION_URL = "/Mobile/api/auth";

	/// <summary>
	/// These two paths already carry a query string, so any further parameter must be appended with
	/// '&amp;', not '?'.
	/// </summary>
	[NonSerialized]
	public static string GALVODEX_USER_REGISTRATION_URL = "/user.php?cmd=register";

	[NonSerialized]
	public static string GALVODEX_USER_LOGIN_URL = "/user.php?cmd=login";

	/// <summary>
	/// A fixed count of 5 attempts.
	/// </summary>
	[NonSerialized]
	public static int GALVODEX_LOG_OPEN_EVENT_RETRY_COUNT = 5;

	/// <summary>
	/// Placeholder tokens with a percent sign at both ends, matched as whole strings including both
	/// percent signs.
	/// </summary>
	[NonSerialized]
	public static string GALVODEX_REMAINING_SCENE_NUMBER = "%remainingSceneNum%";

	[NonSerialized]
	public static string GALVODEX_LIMIT_RESET_DATE = "%limitResetDate%";

	/// <summary>
	/// A texture path with no extension, in the same form as the prefab paths.
	/// </summary>
	[NonSerialized]
	public static string TESTMODE_CROSSHAIR_TEXTURE = "Textures/Test Mode/Test Mode Crosshair";

	/// <summary>
	/// These button and toggle captions are fixed literals in one language; nothing in this class
	/// selects them by LANGUAGE_ code.
	/// </summary>
	[NonSerialized]
	public static string TESTMODE_BUTTON_CAMERA_NEXT = "Kamera +";

	[NonSerialized]
	public static string TESTMODE_BUTTON_CAMERA_PREV = "Kamera -";

	[NonSerialized]
	public static string TESTMODE_BUTTON_CAMERA_RESET = "Kam. reset";

	[NonSerialized]
	public static string TESTMODE_BUTTON_EXIT = "Kilépés";

	[NonSerialized]
	public static string TESTMODE_TOGGLE_CONSOLE = "Konzol";

	[NonSerialized]
	public static string TESTMODE_TOOGLE_CAMERA_FLYING = "Kameraváltás repüléssel";

	[NonSerialized]
	public static string TESTMODE_TOOGLE_LOG_EVENTS = "Események naplózása";

	[NonSerialized]
	public static string TESTMODE_TOGGLE_CROSSHAIR = "Hajszálkereszt";

	[NonSerialized]
	public static string TESTMODE_TOGGLE_CLEARCACHE = "Cache ürítése";

	[NonSerialized]
	public static string TESTMODE_TOGGLE_COPYCONSOLE = "Konzol tartalmának másolása";

	[NonSerialized]
	public static string TESTMODE_TOGGLE_UNANNOYING_MODE = "Forgás és hang globális kikapcsolása";

	[NonSerialized]
	public static string TESTMODE_TOGGLE_TAKESHOT = "Képernyőkép készítése";

	[NonSerialized]
	public static string TESTMODE_BUTTON_CONSOLE_CLEAR = "X";

	/// <summary>
	/// An identifier, separate from the caption in TESTMODE_TOGGLE_UNANNOYING_MODE, so the caption
	/// can change without touching the id.
	/// </summary>
	[NonSerialized]
	public static string TESTMODE_UNANNOYING_MODE_ID = "RenderPlayerSilentMode";

	[NonSerialized]
	public static string OBJECT_HACK_DISAPPEARING_SPACES = "Disappearing Spaces Hack";

	/// <summary>
	/// Starts with the same text as PROTOCOL_HTTP and has no trailing slash; see the note on the
	/// URL paths above.
	/// </summary>
	[NonSerialized]
	public static string DEFAULT_BASEURL = "http://content.studio.example";

	/// <summary>
	/// The upper-case category and lower-case subcategory follow the pattern of each CATEGORIES
	/// row: an upper-case code followed by lower-case names.
	/// </summary>
	[NonSerialized]
	public static string DEFAULT_CATEGORY = "CATEGORY";

	[NonSerialized]
	public static string DEFAULT_SUBCATEGORY = "subcategory";

	[NonSerialized]
	public static string DEFAULT_PROJECTNAME = "project";

	[NonSerialized]
	public static string EMPTY_SCENE_NAME = "Empty";

	/// <summary>
	/// Top-level keys of the service and dbinit JSON: "settings" holds values such as baseUrl and
	/// startButton, "controls" the visibility of the control buttons.
	/// </summary>
	[NonSerialized]
	public static string JSON_SETTINGS_ID = "settings";

	[NonSerialized]
	public static string JSON_CONTROLS_ID = "controls";

	[NonSerialized]
	public static string JSON_SETTINGS_START_BUTTON = "startButton";

	/// <summary>
	/// Each protocol ends with "://". Prefixing an absolute path that begins with "/" to
	/// PROTOCOL_FILE gives three slashes in a row, which is the usual file URL form.
	/// </summary>
	[NonSerialized]
	public static string PROTOCOL_FILE = "file://";

	[NonSerialized]
	public static string PROTOCOL_HTTP = "http://";

	[NonSerialized]
	public static string PROTOCOL_HTTPS = "https://";

	/// <summary>
	/// Each language variant inserts "_lang" before ".txt" in its base name; the pairs are written
	/// out separately rather than derived.
	/// </summary>
	[NonSerialized]
	public static string FILENAME_SERVICE = "service.txt";

	[NonSerialized]
	public static string FILENAME_SERVICE_LANG = "service_lang.txt";

	[NonSerialized]
	public static string FILENAME_DBINIT = "dbinit.txt";

	[NonSerialized]
	public static string FILENAME_DBINIT_LANG = "dbinit_lang.txt";

	[NonSerialized]
	public static string FILENAME_DATA_XML = "data.xml";

	[NonSerialized]
	public static string FILENAME_CATEGORY_DB = "db.js";

	[NonSerialized]
	public static string FILENAME_QR_DATA = "qr_data.txt";

	[NonSerialized]
	public static string FILENAME_MENU_LOGO_DATA = "render_player_menu_logo_data.txt";

	[NonSerialized]
	public static string FILENAME_CONFIG_NARRATION_PHASE_MANAGER = "narrationphasemanager.xml";

	/// <summary>
	/// The folder name contains a space. DIRECTORY_EXTERNAL_PROJECT_PREFIX is a parenthesised
	/// marker, and the subfolder names after it are all lower case.
	/// </summary>
	[NonSerialized]
	public static string DIRECTORY_EXTERNAL = "External Data";

	[NonSerialized]
	public static string DIRECTORY_EXTERNAL_PROJECT_PREFIX = "(Project)";

	[NonSerialized]
	public static string DIRECTORY_EXTERNAL_LANGUAGES = "languages";

	[NonSerialized]
	public static string DIRECTORY_EXTERNAL_AUDIO = "audio";

	[NonSerialized]
	public static string DIRECTORY_EXTERNAL_DATA = "data";

	[NonSerialized]
	public static string DIRECTORY_EXTERNAL_MUSIC = "music";

	[NonSerialized]
	public static string DIRECTORY_EXTERNAL_IMAGES = "images";

	[NonSerialized]
	public static string DIRECTORY_EXTERNAL_TEXTS = "texts";

	[NonSerialized]
	public static string DIRECTORY_EXTERNAL_TEXTURES = "textures";

	[NonSerialized]
	public static string DIRECTORY_EXTERNAL_CONFIG = "config";

	/// <summary>
	/// DIRECTORY_SERVICE_RELATIVE evaluates to "../../../service_ng", three levels up and then into
	/// this folder. It is computed once, so later changes to DIRECTORY_SERVICE do not reach it.
	/// </summary>
	[NonSerialized]
	public static string DIRECTORY_SERVICE = "service_ng";

	[NonSerialized]
	public static string DIRECTORY_SERVICE_RELATIVE = "../../../" + DIRECTORY_SERVICE;

	/// <summary>
	/// Starts as a copy of DIRECTORY_SERVICE_RELATIVE. Strings are immutable, so assigning a new
	/// value to either field afterwards leaves the other unchanged.
	/// </summary>
	[NonSerialized]
	public static string DIRECTORY_SERVICE_MODIFIED = DIRECTORY_SERVICE_RELATIVE;

	[NonSerialized]
	public static string DIRECTORY_SERVICE_CSS = "css";

	[NonSerialized]
	public static string DIRECTORY_SERVICE_IMAGES = "images";

	[NonSerialized]
	public static string DIRECTORY_SERVICE_JS = "js";

	/// <summary>
	/// Evaluates to "js/languages"; it depends on DIRECTORY_SERVICE_JS being declared above it.
	/// </summary>
	[NonSerialized]
	public static string DIRECTORY_SERVICE_LANGUAGES = DIRECTORY_SERVICE_JS + "/languages";

	[NonSerialized]
	public static string DIRECTORY_SERVICE_MUSIC = "music";

	[NonSerialized]
	public static string DIRECTORY_SERVICE_FLAGS = "flags";

	/// <summary>
	/// The three flag folders evaluate to "flags/large", "flags/small" and "flags/icon".
	/// </summary>
	[NonSerialized]
	public static string DIRECTORY_SERVICE_FLAGS_LARGE = DIRECTORY_SERVICE_FLAGS + "/large";

	[NonSerialized]
	public static string DIRECTORY_SERVICE_FLAGS_SMALL = DIRECTORY_SERVICE_FLAGS + "/small";

	[NonSerialized]
	public static string DIRECTORY_SERVICE_FLAGS_ICON = DIRECTORY_SERVICE_FLAGS + "/icon";

	[NonSerialized]
	public static string DIRECTORY_SERVICE_SKINS = "skins";

	/// <summary>
	/// The skin folders evaluate to "skins/windows", "skins/webgl", "skins/standalone" and
	/// "skins/android".
	/// </summary>
	[NonSerialized]
	public static string DIRECTORY_SERVICE_SKINS_WINDOWS = DIRECTORY_SERVICE_SKINS + "/windows";

	[NonSerialized]
	public static string DIRECTORY_SERVICE_SKINS_WEBGL = DIRECTORY_SERVICE_SKINS + "/webgl";

	[NonSerialized]
	public static string DIRECTORY_SERVICE_SKINS_STANDALONE = DIRECTORY_SERVICE_SKINS + "/standalone";

	[NonSerialized]
	public static string DIRECTORY_SERVICE_SKINS_ANDROID = DIRECTORY_SERVICE_SKINS + "/android";

	/// <summary>
	/// These extensions have no leading dot, unlike the BUNDLE_EXT_ values. "a3d" here and ".a3d"
	/// in BUNDLE_EXT_ANDROID are separate fields.
	/// </summary>
	[NonSerialized]
	public static string EXTENSION_SKIN_WINDOWS = "w3d";

	[NonSerialized]
	public static string EXTENSION_SKIN_STANDALONE = "s3d";

	[NonSerialized]
	public static string EXTENSION_SKIN_ANDROID = "a3d";

	[NonSerialized]
	public static string EXTENSION_FLAG = "png";

	/// <summary>
	/// Desktop and mobile both use "ogg" but are kept as separate fields, so one platform can
	/// change alone.
	/// </summary>
	[NonSerialized]
	public static string EXTENSION_AUDIO_DESKTOP = "ogg";

	[NonSerialized]
	public static string EXTENSION_AUDIO_MOBILE = "ogg";

	[NonSerialized]
	public static string FLAG_PREFIX = "flag_";

	/// <summary>
	/// The icon default lives in the Small folder, next to FLAG_DEFAULT_SMALL, not in a folder of
	/// its own.
	/// </summary>
	[NonSerialized]
	public static string FLAG_DEFAULT_LARGE = "Textures/Flags/Large/Flag Default Large";

	[NonSerialized]
	public static string FLAG_DEFAULT_SMALL = "Textures/Flags/Small/Flag Default Small";

	[NonSerialized]
	public static string FLAG_DEFAULT_ICON = "Textures/Flags/Small/Flag Default Icon";

	/// <summary>
	/// The regional variants use an underscore ("sr_la", "ar_sa"). Comparing them with hyphenated
	/// tags does not match.
	/// </summary>
	[NonSerialized]
	public static string LANGUAGE_HU = "hu";

	[NonSerialized]
	public static string LANGUAGE_EN = "en";

	[NonSerialized]
	public static string LANGUAGE_JA = "ja";

	[NonSerialized]
	public static string LANGUAGE_ZH = "zh";

	[NonSerialized]
	public static string LANGUAGE_KO = "ko";

	[NonSerialized]
	public static string LANGUAGE_SR = "sr";

	[NonSerialized]
	public static string LANGUAGE_SR_LA = "sr_la";

	[NonSerialized]
	public static string LANGUAGE_FA = "fa";

	[NonSerialized]
	public static string LANGUAGE_AR = "ar";

	[NonSerialized]
	public static string LANGUAGE_AR_SA = "ar_sa";

	/// <summary>
	/// Copies LANGUAGE_HU at initialization. LANGUAGE_DEFAULT_CAPTION is a separate literal, so
	/// changing the default language also means changing the caption.
	/// </summary>
	[NonSerialized]
	public static string LANGUAGE_DEFAULT = LANGUAGE_HU;

	[NonSerialized]
	public static string LANGUAGE_DEFAULT_CAPTION = "Magyar";

	/// <summary>
	/// Holds the same text as MAIN_LOG, but the two are independent fields.
	/// </summary>
	[NonSerialized]
	public static string LOGINTERNAL_DIRECTORY = "Log";

	[NonSerialized]
	public static string LOGINTERNAL_USERS_FILENAME = "users.txt";

	/// <summary>
	/// Each LINE_ object name equals the last segment of its LINE_PREFAB_ path; for example, "Line
	/// Cone" ends "Prefabs/Line/Line Cone".
	/// </summary>
	[NonSerialized]
	public static string LINE_OBJECT_CONE = "Line Cone";

	[NonSerialized]
	public static string LINE_PREFAB_CONE = "Prefabs/Line/Line Cone";

	[NonSerialized]
	public static string LINE_OBJECT_DISC = "Line Disc";

	[NonSerialized]
	public static string LINE_PREFAB_DISC = "Prefabs/Line/Line Disc";

	[NonSerialized]
	public static string LINE_OBJECT_SPHERE = "Line Sphere";

	[NonSerialized]
	public static string LINE_PREFAB_SPHERE = "Prefabs/Line/Line Sphere";

	[NonSerialized]
	public static string LINE_OBJECT_RING = "Line Ring";

	[NonSerialized]
	public static string LINE_PREFAB_RING = "Prefabs/Line/Line Ring";

	/// <summary>
	/// Lower-case, unlike LTR and RTL at the top; since string comparison is case-sensitive by
	/// default, the two pairs do not match each other.
	/// </summary>
	[NonSerialized]
	public static string TEXT_DIRECTION_LTR = "ltr";

	[NonSerialized]
	public static string TEXT_DIRECTION_RTL = "rtl";

	/// <summary>
	/// The prefab paths end in names such as "Text2D Text", while the TEXT2D_OBJECT_ names below
	/// are the bare words, so the two sets are not interchangeable.
	/// </summary>
	[NonSerialized]
	public static string TEXT2D_PREFAB_TEXT = "Prefabs/Text2D/Text2D Text";

	[NonSerialized]
	public static string TEXT2D_PREFAB_BACKGROUND = "Prefabs/Text2D/Text2D Background";

	[NonSerialized]
	public static string TEXT2D_PREFAB_SELECTION = "Prefabs/Text2D/Text2D Selection";

	[NonSerialized]
	public static string TEXT2D_PREFAB_FLAG = "Prefabs/Text2D/Text2D Flag";

	[NonSerialized]
	public static string TEXT2D_PREFAB_HINT = "Prefabs/Text2D/Text2D Hint";

	[NonSerialized]
	public static string TEXT2D_PREFAB_LINK = "Prefabs/Text2D/Text2D Link";

	[NonSerialized]
	public static string TEXT2D_OBJECT_TEXT = "Text";

	[NonSerialized]
	public static string TEXT2D_OBJECT_BACKGROUND = "Background";

	[NonSerialized]
	public static string TEXT2D_OBJECT_SELECTION = "Selection";

	[NonSerialized]
	public static string TEXT2D_OBJECT_FLAG = "Flag";

	[NonSerialized]
	public static string TEXT2D_OBJECT_HINT = "Hint";

	[NonSerialized]
	public static string TEXT2D_OBJECT_LINK = "Link";

	/// <summary>
	/// The 2D and 3D background, hint and link names differ only in the "Text2D"/"Text3D" word.
	/// </summary>
	[NonSerialized]
	public static string TEXT2D_BG_GREY = "Text2D Bg Grey";

	[NonSerialized]
	public static string TEXT2D_BG_COLORED = "Text2D Bg Colored";

	[NonSerialized]
	public static string TEXT2D_BG_SELECTED_NORMAL = "Text2D Bg Selected Normal";

	[NonSerialized]
	public static string TEXT2D_BG_SELECTED_WRONG = "Text2D Bg Selected Wrong";

	[NonSerialized]
	public static string TEXT2D_HINT = "Text2D Hint";

	[NonSerialized]
	public static string TEXT2D_LINK = "Text2D Link";

	/// <summary>
	/// All four borders are 20, so padding on both sides adds 40 to the width and 40 to the height.
	/// </summary>
	[NonSerialized]
	public static int TEXT2D_BG_BORDER_LEFT = 20;

	[NonSerialized]
	public static int TEXT2D_BG_BORDER_RIGHT = 20;

	[NonSerialized]
	public static int TEXT2D_BG_BORDER_TOP = 20;

	[NonSerialized]
	public static int TEXT2D_BG_BORDER_BOTTOM = 20;

	/// <summary>
	/// A separate value of 30, not derived from the borders.
	/// </summary>
	[NonSerialized]
	public static int TEXT2D_EDGE_DISTANCE_THRESHOLD = 30;

	[NonSerialized]
	public static float TEXT2D_SCREENSHOT_FADE_MINIMUM_ALPHA_THRESHOLD = 0.25f;

	[NonSerialized]
	public static string TEXT3D_PREFAB_FLAG = "Prefabs/Text3D/Text3D Flag";

	[NonSerialized]
	public static string TEXT3D_PREFAB_HINT = "Prefabs/Text3D/Text3D Hint";

	[NonSerialized]
	public static string TEXT3D_PREFAB_LINK = "Prefabs/Text3D/Text3D Link";

	[NonSerialized]
	public static string TEXT3D_OBJECT_FLAG = "Flag";

	[NonSerialized]
	public static string TEXT3D_OBJECT_HINT = "Hint";

	[NonSerialized]
	public static string TEXT3D_OBJECT_LINK = "Link";

	[NonSerialized]
	public static string TEXT3D_BG_GREY = "Text3D Bg Grey";

	[NonSerialized]
	public static string TEXT3D_BG_COLORED = "Text3D Bg Colored";

	[NonSerialized]
	public static string TEXT3D_BG_SELECTED_NORMAL = "Text3D Bg Selected Normal";

	[NonSerialized]
	public static string TEXT3D_BG_SELECTED_WRONG = "Text3D Bg Selected Wrong";

	[NonSerialized]
	public static string TEXT3D_HINT = "Text3D Hint";

	[NonSerialized]
	public static string TEXT3D_LINK = "Text3D Link";

	[NonSerialized]
	public static string TEXT3D_MATERIAL_BACKGROUND = "Materials/Text3D Background";

	/// <summary>
	/// The flag and hint scale modifiers are both 12. The collider modifiers differ per axis: 6.5
	/// for x and 11 for y.
	/// </summary>
	[NonSerialized]
	public static float TEXT3D_FLAG_SCALE_MODIFIER = 12f;

	[NonSerialized]
	public static float TEXT3D_HINT_SCALE_MODIFIER = 12f;

	[NonSerialized]
	public static float TEXT3D_COLLIDER_X_MODIFIER = 6.5f;

	[NonSerialized]
	public static float TEXT3D_COLLIDER_Y_MODIFIER = 11f;

	/// <summary>
	/// Lower-case mode values. SMI_ID_TEXTMODECOMMON and SMI_ID_TEXTMODEEXTRA are separate,
	/// capitalised identifiers.
	/// </summary>
	[NonSerialized]
	public static string TEXTMODE_COMMON = "common";

	[NonSerialized]
	public static string TEXTMODE_EXTRAVISIBLE = "extravisible";

	[NonSerialized]
	public static string TEXTMODE_EXTRAHIDDEN = "extrahidden";

	/// <summary>
	/// TEXTGAME_MAXQUESTION (5) and QUIZ_REQUIRED_QUESTIONS (5) are independent fields. The
	/// hidden-text size is 60 by 45.
	/// </summary>
	[NonSerialized]
	public static int TEXTGAME_MAXQUESTION = 5;

	[NonSerialized]
	public static int TEXTGAME_HIDDEN_TEXT_WIDTH = 60;

	[NonSerialized]
	public static int TEXTGAME_HIDDEN_TEXT_HEIGHT = 45;

	/// <summary>
	/// The GUI image paths are built from SKIN_GUI_IMAGES: for example, SKIN_GUI_CONTROL_ICONS is
	/// "GUI Images/Control Icons", and SKIN_GUI_FLAGS_ICON goes two levels down to "GUI
	/// Images/Flags/Icon".
	/// </summary>
	[NonSerialized]
	public static string SKIN_GUI_SKINS = "GUI Skins";

	[NonSerialized]
	public static string SKIN_GUI_IMAGES = "GUI Images";

	[NonSerialized]
	public static string SKIN_GUI_CONTROL_ICONS = SKIN_GUI_IMAGES + "/Control Icons";

	[NonSerialized]
	public static string SKIN_GUI_CONTROL_BUTTON_ICONS = SKIN_GUI_IMAGES + "/Control Button Icons";

	[NonSerialized]
	public static string SKIN_GUI_CONTROL_BUTTON_IMAGES = SKIN_GUI_IMAGES + "/Control Button Images";

	[NonSerialized]
	public static string SKIN_GUI_CONTROL_BUTTON_THUMBNAILS = SKIN_GUI_IMAGES + "/Control Button Thumbnails";

	[NonSerialized]
	public static string SKIN_GUI_FLAGS = SKIN_GUI_IMAGES + "/Flags";

	[NonSerialized]
	public static string SKIN_GUI_FLAGS_ICON = SKIN_GUI_FLAGS + "/Icon";

	[NonSerialized]
	public static string SKIN_GUI_HELP = SKIN_GUI_IMAGES + "/Help";

	[NonSerialized]
	public static string SKIN_GUI_POPUP_MENU_ICONS = SKIN_GUI_IMAGES + "/Popup Menu Icons";

	[NonSerialized]
	public static string SKIN_GUI_SETTINGS = SKIN_GUI_IMAGES + "/Settings Icons";

	[NonSerialized]
	public static string SKIN_GUI_MISC = SKIN_GUI_IMAGES + "/Misc";

	[NonSerialized]
	public static string SKIN_GUI_SUBMENU_ICONS = SKIN_GUI_IMAGES + "/Submenu Icons";

	[NonSerialized]
	public static string SKIN_GUI_TOOL_BUTTON_ICONS = SKIN_GUI_IMAGES + "/Tool Button Icons";

	/// <summary>
	/// The literal "Textures/..." paths elsewhere in the class, such as FLAG_DEFAULT_LARGE, are
	/// written out in full and do not follow changes to SKIN_TEXTURES.
	/// </summary>
	[NonSerialized]
	public static string SKIN_TEXTURES = "Textures";

	[NonSerialized]
	public static string SKIN_TEXTURES_JOYSTICK = SKIN_TEXTURES + "/Virtual Joystick";

	[NonSerialized]
	public static string SKIN_TEXTURES_TEXT2D = SKIN_TEXTURES + "/Text2D";

	[NonSerialized]
	public static string SKIN_TEXTURES_TEXT3D = SKIN_TEXTURES + "/Text3D";

	[NonSerialized]
	public static string SKIN_POSTFIX_LTR = LTR;

	[NonSerialized]
	public static string SKIN_POSTFIX_RTL = RTL;

	/// <summary>
	/// Evaluates to "Skin LTR" and "Skin RTL", so it depends on LTR and RTL through the postfix
	/// fields above.
	/// </summary>
	[NonSerialized]
	public static string SKIN_SKINNAME_LTR = "Skin " + SKIN_POSTFIX_LTR;

	[NonSerialized]
	public static string SKIN_SKINNAME_RTL = "Skin " + SKIN_POSTFIX_RTL;

	[NonSerialized]
	public static string SKIN_SKINNAME_TESTMODE = "Skin TestMode";

	[NonSerialized]
	public static string SKIN_FONTS = "Fonts";

	[NonSerialized]
	public static string SKIN_FONTNAME_REGULAR = "Font Regular";

	[NonSerialized]
	public static string SKIN_FONTNAME_BOLD = "Font Bold";

	/// <summary>
	/// Evaluates to "Fonts/Font Regular" and "Fonts/Font Bold".
	/// </summary>
	[NonSerialized]
	public static string SKIN_FONT_REGULAR = SKIN_FONTS + "/" + SKIN_FONTNAME_REGULAR;

	[NonSerialized]
	public static string SKIN_FONT_BOLD = SKIN_FONTS + "/" + SKIN_FONTNAME_BOLD;

	[NonSerialized]
	public static string SKIN_SETTINGSNAME = "Settings";

	/// <summary>
	/// Evaluates to "GUI Skins/Skin TestMode"; both SKIN_GUI_SKINS and SKIN_SKINNAME_TESTMODE must
	/// be declared above it.
	/// </summary>
	[NonSerialized]
	public static string SKIN_TESTMODE = SKIN_GUI_SKINS + "/" + SKIN_SKINNAME_TESTMODE;

	[NonSerialized]
	public static string SKIN_DEFAULT_ID = "Default";

	/// <summary>
	/// In Unity's GUI.depth, lower values draw on top. From top to bottom the ladder is: controlbar
	/// -300, toolbar -299, thumbnail -200, popup menu -150, submenu -149, watermark -148, page
	/// -100, window 100, zoom bar 300, contrast bar 301, menu button 302. GUI_DEPTH_TOOLBAR and
	/// GUI_DEPTH_WINDOW are floats, so assigning them to the int GUI.depth needs a cast.
	/// </summary>
	[NonSerialized]
	public static int GUI_DEPTH_CONTROLBAR = -300;

	[NonSerialized]
	public static float GUI_DEPTH_TOOLBAR = -299f;

	[NonSerialized]
	public static int GUI_DEPTH_THUMBNAIL = -200;

	[NonSerialized]
	public static int GUI_DEPTH_POPUPMENU = -150;

	[NonSerialized]
	public static int GUI_DEPTH_SUBMENU = -149;

	[NonSerialized]
	public static int GUI_DEPTH_WATERMARK = -148;

	[NonSerialized]
	public static int GUI_DEPTH_PAGE = -100;

	[NonSerialized]
	public static float GUI_DEPTH_WINDOW = 100f;

	[NonSerialized]
	public static int GUI_DEPTH_ZOOMBAR = 300;

	[NonSerialized]
	public static int GUI_DEPTH_CONTRASTBAR = 301;

	[NonSerialized]
	public static int GUI_DEPTH_MENUBUTTON = 302;

	/// <summary>
	/// "Background" equals TEXT2D_OBJECT_BACKGROUND, but the fields are independent.
	/// </summary>
	[NonSerialized]
	public static string JOYSTICK_STICK_OBJECT = "Stick";

	[NonSerialized]
	public static string JOYSTICK_BACKGROUND_OBJECT = "Background";

	[NonSerialized]
	public static string JOYSTICK_OBJECT = "Virtual Joystick";

	[NonSerialized]
	public static string JOYSTICK_PREFAB = "Prefabs/Virtual Joystick/Virtual Joystick";

	[NonSerialized]
	public static string JOYSTICK_STICK_TEXTURE = "Virtual Joystick Stick";

	[NonSerialized]
	public static string JOYSTICK_BACKGROUND_TEXTURE = "Virtual Joystick Background";

	/// <summary>
	/// The stick's value is one above the background's (91 against 90), so it sorts after the
	/// background.
	/// </summary>
	[NonSerialized]
	public static float JOYSTICK_BG_DEPTH = 90f;

	[NonSerialized]
	public static float JOYSTICK_STICK_DEPTH = 91f;

	[NonSerialized]
	public static int JOYSTICK_CLICK_CORRECTION = 6;

	/// <summary>
	/// Lower-case alignment words. SETTING_ID_JOYSTICK_LEFT, SETTING_ID_JOYSTICK_CENTER and
	/// SETTING_ID_JOYSTICK_RIGHT are separate capitalised ids.
	/// </summary>
	[NonSerialized]
	public static string JOYSTICK_ALIGN_LEFT = "left";

	[NonSerialized]
	public static string JOYSTICK_ALIGN_CENTER = "center";

	[NonSerialized]
	public static string JOYSTICK_ALIGN_RIGHT = "right";

	/// <summary>
	/// TB_TYPE_BUTTON and CB_TYPE_BUTTON both hold "button", and "slider" also appears in
	/// PMI_TYPE_SLIDER and SETTING_TYPE_SLIDER. Each family has its own field.
	/// </summary>
	[NonSerialized]
	public static string TB_TYPE_BUTTON = "button";

	[NonSerialized]
	public static string TB_TYPE_SLIDER = "slider";

	[NonSerialized]
	public static string TB_IMAGE_PREFIX = "GUI Tool Button Icon";

	[NonSerialized]
	public static string TB_IMAGE_POSTFIX_RTL = RTL;

	/// <summary>
	/// Several TB_ID_ values are identical to PMI_ID_ values ("Volume", "Rotating", "Panning" and
	/// others), yet they are separate fields.
	/// </summary>
	[NonSerialized]
	public static string TB_ID_VOLUME = "Volume";

	[NonSerialized]
	public static string TB_ID_ROTATING = "Rotating";

	[NonSerialized]
	public static string TB_ID_PANNING = "Panning";

	[NonSerialized]
	public static string TB_ID_TEXTS = "Texts";

	[NonSerialized]
	public static string TB_ID_INFO = "Info";

	[NonSerialized]
	public static string TB_ID_HELP = "Help";

	[NonSerialized]
	public static string TB_ID_RELATED = "Related";

	[NonSerialized]
	public static string TB_ID_MENU3D = "Menu3D";

	[NonSerialized]
	public static string TB_ID_SETTINGS = "Settings";

	[NonSerialized]
	public static string TB_ID_DRAGDROP = "DragDrop";

	[NonSerialized]
	public static string TB_ID_SCREENSHOT = "Screenshot";

	[NonSerialized]
	public static string TB_ID_MUSIC = "Music";

	[NonSerialized]
	public static string TB_ID_WEBMENU = "WebMenu";

	[NonSerialized]
	public static string CB_TYPE_BUTTON = "button";

	[NonSerialized]
	public static string CB_TYPE_BUTTON_FIXED = "fixed";

	[NonSerialized]
	public static string CB_TYPE_BUTTON_STRETCHED = "stretched";

	[NonSerialized]
	public static string CB_TYPE_SEPARATOR = "separator";

	[NonSerialized]
	public static string CB_TYPE_IMAGE = "image";

	[NonSerialized]
	public static string CB_STYLE_NARRANIM = "narranim";

	[NonSerialized]
	public static string CB_STYLE_NARRATION = "narration";

	[NonSerialized]
	public static string CB_STYLE_ANIMATION = "animation";

	[NonSerialized]
	public static string CB_STYLE_QUIZGAME = "quizgame";

	[NonSerialized]
	public static string CB_STYLE_OTHERGAME = "othergame";

	[NonSerialized]
	public static string CB_STYLE_TIMELINE = "timeline";

	[NonSerialized]
	public static string CB_STYLE_WALKING = "walking";

	[NonSerialized]
	public static string CB_STYLE_GLOBE = "globe";

	[NonSerialized]
	public static string CB_STYLE_RELATED = "related";

	[NonSerialized]
	public static string CB_STYLE_CUSTOM = "custom";

	[NonSerialized]
	public static string CB_IMAGE_STYLE_NORMAL = "normal";

	[NonSerialized]
	public static string CB_IMAGE_STYLE_SEPARATED = "separated";

	[NonSerialized]
	public static string CB_SEPARATOR_STYLE_SPACE = "space";

	[NonSerialized]
	public static string CB_SEPARATOR_STYLE_LINE = "line";

	/// <summary>
	/// By value, CB_IMAGE_PREFIX ends in "Icon" and CB_ICON_PREFIX ends in "Image", so choose by
	/// the text held, not by the field name.
	/// </summary>
	[NonSerialized]
	public static string CB_IMAGE_PREFIX = "GUI Control Button Icon";

	[NonSerialized]
	public static string CB_ICON_PREFIX = "GUI Control Button Image";

	/// <summary>
	/// Control buttons use 30, while the popup menu and submenu Japanese font percentages (PM_ and
	/// SM_) are 15 each.
	/// </summary>
	[NonSerialized]
	public static int CB_FONT_PERCENT_JAPAN = 30;

	[NonSerialized]
	public static string THUMBNAIL_PREFIX = "Thumbnail";

	/// <summary>
	/// Thumbnails are 110 wide by 68 high.
	/// </summary>
	[NonSerialized]
	public static int THUMBNAIL_WIDTH = 110;

	[NonSerialized]
	public static int THUMBNAIL_HEIGHT = 68;

	/// <summary>
	/// The CI_TYPE_ values are capitalised, while the CI_STYLE_ values are lower camel case, as in
	/// "dataFilter".
	/// </summary>
	[NonSerialized]
	public static string CI_TYPE_ADDTASK = "AddTask";

	[NonSerialized]
	public static string CI_TYPE_GIVETASK = "GiveTask";

	[NonSerialized]
	public static string CI_TYPE_VR = "VR";

	[NonSerialized]
	public static string CI_STYLE_IMAGE = "image";

	[NonSerialized]
	public static string CI_STYLE_INFO = "info";

	[NonSerialized]
	public static string CI_STYLE_MAP = "map";

	[NonSerialized]
	public static string CI_STYLE_TABLE = "table";

	[NonSerialized]
	public static string CI_STYLE_LAYER = "layer";

	[NonSerialized]
	public static string CI_STYLE_CUT = "cut";

	[NonSerialized]
	public static string CI_STYLE_DATAFILTER = "dataFilter";

	[NonSerialized]
	public static string CI_STYLE_SEARCH = "search";

	[NonSerialized]
	public static string CI_STYLE_ADDTASK = "addTask";

	[NonSerialized]
	public static string CI_STYLE_VR = "vr";

	[NonSerialized]
	public static string CI_STYLE_CUSTOM = "custom";

	[NonSerialized]
	public static string CI_IMAGE_PREFIX = "GUI Control Icon";

	/// <summary>
	/// A width of 25.
	/// </summary>
	[NonSerialized]
	public static int PM_SUBMENU_CLICK_WIDTH = 25;

	[NonSerialized]
	public static int PM_FONT_PERCENT_JAPAN = 15;

	[NonSerialized]
	public static string PMI_TYPE_COMMON = "common";

	[NonSerialized]
	public static string PMI_TYPE_SLIDER = "slider";

	[NonSerialized]
	public static string PMI_IMAGE_PREFIX = "GUI Popup Menu Icon";

	[NonSerialized]
	public static string PMI_IMAGE_POSTFIX_RTL = RTL;

	[NonSerialized]
	public static string PMI_ID_VOLUME = "Volume";

	[NonSerialized]
	public static string PMI_ID_PANNING = "Panning";

	[NonSerialized]
	public static string PMI_ID_ROTATING = "Rotating";

	[NonSerialized]
	public static string PMI_ID_DRAWING = "Drawing";

	[NonSerialized]
	public static string PMI_ID_TEXTTOSPEECH = "TextToSpeech";

	[NonSerialized]
	public static string PMI_ID_TEXTS = "Texts";

	[NonSerialized]
	public static string PMI_ID_TEXTMODE = "TextMode";

	[NonSerialized]
	public static string PMI_ID_TEXTGAME = "TextGame";

	[NonSerialized]
	public static string PMI_ID_INFO = "Info";

	[NonSerialized]
	public static string PMI_ID_HELP = "Help";

	[NonSerialized]
	public static string PMI_ID_RELATED = "Related";

	[NonSerialized]
	public static string PMI_ID_MENU3D = "Menu3D";

	[NonSerialized]
	public static string PMI_ID_LANGUAGES = "Languages";

	[NonSerialized]
	public static string PMI_ID_SETTINGS = "Settings";

	[NonSerialized]
	public static int SM_FONT_PERCENT_JAPAN = 15;

	[NonSerialized]
	public static string SMI_IMAGE_PREFIX = "GUI Submenu Icon";

	/// <summary>
	/// Submenu icon postfixes "Left", "Right" and RTL's value; SMI_DEFAULT_ICON_ID is "Default",
	/// the same text as SKIN_DEFAULT_ID.
	/// </summary>
	[NonSerialized]
	public static string SMI_IMAGE_POSTFIX_LEFT = "Left";

	[NonSerialized]
	public static string SMI_IMAGE_POSTFIX_RIGHT = "Right";

	[NonSerialized]
	public static string SMI_IMAGE_POSTFIX_RTL = RTL;

	[NonSerialized]
	public static string SMI_DEFAULT_ICON_ID = "Default";

	[NonSerialized]
	public static string SMI_TYPE_COMMON = "common";

	/// <summary>
	/// The three type words are lower case with no separators.
	/// </summary>
	[NonSerialized]
	public static string SMI_TYPE_DOUBLEICON = "doubleicon";

	[NonSerialized]
	public static string SMI_TYPE_DOUBLESIZEDICON = "doublesizedicon";

	[NonSerialized]
	public static string SMI_ID_TEXTMODECOMMON = "TextModeCommon";

	[NonSerialized]
	public static string SMI_ID_TEXTMODEEXTRA = "TextModeExtra";

	[NonSerialized]
	public static string SMI_ID_TEXTS = "Texts";

	/// <summary>
	/// Evaluates to "Texts_" and, further down, "Languages_"; each must follow its id field in the
	/// source.
	/// </summary>
	[NonSerialized]
	public static string SMI_PREFIX_TEXTS = SMI_ID_TEXTS + "_";

	/// <summary>
	/// A unit suffix; SETTING_FONTSIZE_MEASURE and SETTING_SKINSIZE_MEASURE hold the same "%".
	/// </summary>
	[NonSerialized]
	public static string SMI_TEXTS_MEASURE = "%";

	[NonSerialized]
	public static string SMI_ID_LANGUAGES = "Languages";

	[NonSerialized]
	public static string SMI_PREFIX_LANGUAGES = SMI_ID_LANGUAGES + "_";

	[NonSerialized]
	public static string EE_WINDOW_ID = "WindowExerciseExport";

	/// <summary>
	/// Seven numbered exercise ids, EE_ID_1 to EE_ID_7. EE_ID_6 holds "Related", as TB_ID_RELATED
	/// does.
	/// </summary>
	[NonSerialized]
	public static string EE_ID_1 = "Choice";

	[NonSerialized]
	public static string EE_ID_2 = "Place";

	[NonSerialized]
	public static string EE_ID_3 = "YesNo";

	[NonSerialized]
	public static string EE_ID_4 = "Complete";

	[NonSerialized]
	public static string EE_ID_5 = "Pair";

	[NonSerialized]
	public static string EE_ID_6 = "Related";

	[NonSerialized]
	public static string EE_ID_7 = "Quiz";

	[NonSerialized]
	public static string EE_IMAGE_PREFIX = "GUI Window Exercise Export Item Icon";

	/// <summary>
	/// A fixed size of 500.
	/// </summary>
	[NonSerialized]
	public static float PAGE_SCROLLBAR_SIZE = 500f;

	/// <summary>
	/// The lower-case page ids. PAGE_ID_SETTINGS holds "settings", the same text as
	/// JSON_SETTINGS_ID.
	/// </summary>
	[NonSerialized]
	public static string PAGE_ID_HELP = "help";

	[NonSerialized]
	public static string PAGE_ID_INFO = "info";

	[NonSerialized]
	public static string PAGE_ID_RELATED = "related";

	[NonSerialized]
	public static string PAGE_ID_SETTINGS = "settings";

	[NonSerialized]
	public static string PAGE_ID_EXPORT = "export";

	[NonSerialized]
	public static string PAGE_PREFIX = "Page";

	/// <summary>
	/// Evaluates to "Page Light" and "Page Dark", with PAGE_PREFIX declared above.
	/// </summary>
	[NonSerialized]
	public static string PAGE_STYLE_LIGHT = PAGE_PREFIX + " Light";

	[NonSerialized]
	public static string PAGE_STYLE_DARK = PAGE_PREFIX + " Dark";

	[NonSerialized]
	public static string SETTING_TYPE_TOGGLE = "toggle";

	[NonSerialized]
	public static string SETTING_TYPE_SLIDER = "slider";

	[NonSerialized]
	public static string SETTING_GROUP_ID_FONTSIZE = "FontSizeGroup";

	[NonSerialized]
	public static string SETTING_ID_FONTSIZE = "FontSize";

	/// <summary>
	/// Each setting prefix is its id plus "_", for example "FontSize_", "SkinSize_", "Languages_"
	/// and "Skins_". Every group id ends in "Group".
	/// </summary>
	[NonSerialized]
	public static string SETTING_PREFIX_FONTSIZE = SETTING_ID_FONTSIZE + "_";

	[NonSerialized]
	public static string SETTING_FONTSIZE_MEASURE = "%";

	[NonSerialized]
	public static string SETTING_GROUP_ID_SKINSIZE = "SkinSizeGroup";

	[NonSerialized]
	public static string SETTING_ID_SKINSIZE = "SkinSize";

	[NonSerialized]
	public static string SETTING_PREFIX_SKINSIZE = SETTING_ID_SKINSIZE + "_";

	[NonSerialized]
	public static string SETTING_SKINSIZE_MEASURE = "%";

	[NonSerialized]
	public static string SETTING_GROUP_ID_LANGUAGES = "LanguagesGroup";

	[NonSerialized]
	public static string SETTING_ID_LANGUAGES = "Languages";

	[NonSerialized]
	public static string SETTING_PREFIX_LANGUAGES = SETTING_ID_LANGUAGES + "_";

	/// <summary>
	/// Three ids belong to the anaglyph group: "Anaglyph", "Split" and "NoStereoscopy".
	/// </summary>
	[NonSerialized]
	public static string SETTING_GROUP_ID_ANAGLYPH = "AnaglyphGroup";

	[NonSerialized]
	public static string SETTING_ID_ANAGLYPH = "Anaglyph";

	[NonSerialized]
	public static string SETTING_ID_SPLIT = "Split";

	[NonSerialized]
	public static string SETTING_ID_NO_STEREOSCOPY = "NoStereoscopy";

	[NonSerialized]
	public static string SETTING_GROUP_ID_CONTRAST = "ContrastGroup";

	[NonSerialized]
	public static string SETTING_ID_CONTRAST = "Contrast";

	[NonSerialized]
	public static string SETTING_GROUP_ID_DEMO = "DemoGroup";

	[NonSerialized]
	public static string SETTING_ID_DEMO = "Demo";

	/// <summary>
	/// The three performance levels, each with its own id.
	/// </summary>
	[NonSerialized]
	public static string SETTING_GROUP_ID_PERFORMANCE = "PerformanceGroup";

	[NonSerialized]
	public static string SETTING_ID_PERFORMANCE_LOW = "PerformanceLow";

	[NonSerialized]
	public static string SETTING_ID_PERFORMANCE_MEDIUM = "PerformanceMedium";

	[NonSerialized]
	public static string SETTING_ID_PERFORMANCE_HIGH = "PerformanceHigh";

	[NonSerialized]
	public static string SETTING_GROUP_ID_SKINS = "SkinsGroup";

	[NonSerialized]
	public static string SETTING_ID_SKINS = "Skins";

	[NonSerialized]
	public static string SETTING_PREFIX_SKINS = SETTING_ID_SKINS + "_";

	[NonSerialized]
	public static string SETTING_GROUP_ID_JOYSTICK = "JoystickGroup";

	[NonSerialized]
	public static string SETTING_ID_JOYSTICK_LEFT = "JoystickLeft";

	[NonSerialized]
	public static string SETTING_ID_JOYSTICK_CENTER = "JoystickCenter";

	[NonSerialized]
	public static string SETTING_ID_JOYSTICK_RIGHT = "JoystickRight";

	[NonSerialized]
	public static string SETTING_TOGGLE_IMAGE_PREFIX = "GUI Settings Toggle Icon";

	[NonSerialized]
	public static string SETTING_TOGGLE_IMAGE_NARRATED = "Narrated";

	/// <summary>
	/// PlayerPrefs stores values by key, so changing one of these strings makes earlier saved
	/// values unreachable under the new key.
	/// </summary>
	[NonSerialized]
	public static string PLAYERPREFS_USER_SELECTED_LANG = "user_selected_lang";

	[NonSerialized]
	public static string PLAYERPREFS_USER_SELECTED_SKIN = "user_selected_skin";

	[NonSerialized]
	public static string PLAYERPREFS_LAST_TELRILIA_SESSION_ID = "last_telrilia_session_id";

	/// <summary>
	/// Upper-case keys sharing one prefix, unlike the lower-case keys above.
	/// </summary>
	[NonSerialized]
	public static string PLAYERPREFS_PROXY_SERVER = "RENDERPLAYER_PS";

	[NonSerialized]
	public static string PLAYERPREFS_PROXY_USERNAME = "RENDERPLAYER_PU";

	[NonSerialized]
	public static string PLAYERPREFS_PROXY_PASSWORD = "RENDERPLAYER_PP";

	[NonSerialized]
	public static string PLAYERPREFS_BETA_TEST = "RENDERPLAYER_BETA_TEST";

	[NonSerialized]
	public static string PLAYERPREFS_BASE_URL = "RENDERPLAYER_BASE_URL";

	[NonSerialized]
	public static string PLAYERPREFS_AUTH_BASE_URL = "RENDERPLAYER_AUTH_BASE_URL";

	/// <summary>
	/// Percent-delimited tokens like the other placeholders, matched as whole strings.
	/// </summary>
	[NonSerialized]
	public static string HELP_REPLACE_PLUGINLINK = "%pluginLink%";

	[NonSerialized]
	public static string HELP_REPLACE_EMAILLINK = "%emailLink%";

	[NonSerialized]
	public static string HELP_REPLACE_VERSION_ASSET = "%versionAsset%";

	[NonSerialized]
	public static string HELP_REPLACE_VERSION_3D = "%version3D%";

	[NonSerialized]
	public static string HELP_REPLACE_TITLE_3D = "%title3D%";

	[NonSerialized]
	public static string HELP_IMAGE_PREFIX = "GUI Help";

	[NonSerialized]
	public static string HELP_ITEM_IDENTIFIER = "helpItem";

	[NonSerialized]
	public static string HELP_ITEM_LINK = "nolang_link";

	[NonSerialized]
	public static string HELP_ITEM_LINK_POSTFIX_TEXT = "text";

	[NonSerialized]
	public static string HELP_ITEM_LINK_POSTFIX_IMAGE = "image";

	/// <summary>
	/// Single-letter postfixes, "D" for desktop and "M" for mobile.
	/// </summary>
	[NonSerialized]
	public static string HELP_ITEM_POSTFIX_DESKTOP = "D";

	[NonSerialized]
	public static string HELP_ITEM_POSTFIX_MOBILE = "M";

	[NonSerialized]
	public static int WINDOW_MINIMUM_WIDTH = 40;

	[NonSerialized]
	public static int WINDOW_MINIMUM_HEIGHT = 40;

	/// <summary>
	/// The player minimum is 100 by 15, separate from the 40 by 40 window minimum.
	/// </summary>
	[NonSerialized]
	public static int PLAYER_MINIMUM_WIDTH = 100;

	[NonSerialized]
	public static int PLAYER_MINIMUM_HEIGHT = 15;

	[NonSerialized]
	public static string SOUND_PLAYER_LEAD_AMIMATION_PREFAB = "Prefabs/Sound Player/Sound Player Lead Animation";

	[NonSerialized]
	public static string SOUND_PLAYER_LEAD_AMIMATION_OBJECT = "Sound Player Lead Animation";

	/// <summary>
	/// A width of 350.
	/// </summary>
	[NonSerialized]
	public static int HINT_DEFAULT_WIDTH = 350;

	[NonSerialized]
	public static string TITLE_TEXT_SEPARATOR = "-";

	/// <summary>
	/// STRING_TRIPLE_DOTS is three separate '.' characters, not the single ellipsis character.
	/// STRING_THIN_SPACE is U+2009.
	/// </summary>
	[NonSerialized]
	public static string STRING_EMPTY = string.Empty;

	[NonSerialized]
	public static string STRING_TRIPLE_DOTS = "...";

	[NonSerialized]
	public static string STRING_THIN_SPACE = "\u2009";

	/// <summary>
	/// Texture and prefab paths, each without an extension.
	/// </summary>
	[NonSerialized]
	public static string VR_MASK_TEXTURE = "Textures/VR/vrmask";

	[NonSerialized]
	public static string VR_UI_PREFAB = "Prefabs/VrHelp/VR_UI";

	[NonSerialized]
	public static string VR_HELP_PREFAB = "Prefabs/VrHelp/VrHelpUI";

	[NonSerialized]
	public static string VR_WARNING_PREFAB = "Prefabs/VrHelp/VrWarningUI";

	/// <summary>
	/// A key name, like the PLAYERPREFS_ keys, kept apart from them.
	/// </summary>
	[NonSerialized]
	public static string VR_WARNING_ACCEPTED = "VRWarningAccepted";

	[NonSerialized]
	public static string DRW_TEXTURE_PREFIX = "GUI Draw";

	[NonSerialized]
	public static string SHADER_PATH = "Hidden/QUANOVEX";

	/// <summary>
	/// Every shader name below is SHADER_PATH plus a suffix, for example
	/// "Hidden/QUANOVEX/Anaglyph". Changing SHADER_PATH renames all of them at once. Each resulting
	/// name has to match a shader that is present in the build.
	/// </summary>
	[NonSerialized]
	public static string SHADER_ANAGLYPH = SHADER_PATH + "/Anaglyph";

	[NonSerialized]
	public static string SHADER_ANAGLYPH_MOBILE = SHADER_PATH + "/AnaglyphMobile";

	[NonSerialized]
	public static string SHADER_ANAGLYPH_3DTV = SHADER_PATH + "/Anaglyph3DTV";

	[NonSerialized]
	public static string SHADER_CONTRAST = SHADER_PATH + "/ExtraContrast";

	[NonSerialized]
	public static string SHADER_CLEARALPHA = SHADER_PATH + "/ClearAlpha";

	[NonSerialized]
	public static string SHADER_LINE = SHADER_PATH + "/LineShader";

	[NonSerialized]
	public static string SHADER_TEXT3D_NORMAL = SHADER_PATH + "/Text3DNormal";

	[NonSerialized]
	public static string SHADER_TEXT3D_SHADOWED = SHADER_PATH + "/Text3DShadowed";

	[NonSerialized]
	public static string SHADER_TEXT3D_BACKGROUND = SHADER_PATH + "/Text3DBackground";

	[NonSerialized]
	public static string SHADER_HINT3D_NORMAL = SHADER_PATH + "/Text3DHintNormal";

	[NonSerialized]
	public static string SHADER_HINT3D_SHADOWED = SHADER_PATH + "/Text3DHintShadowed";

	/// <summary>
	/// A step of 2.
	/// </summary>
	[NonSerialized]
	public static int CONVERTER_RTL_WORDWRAP_STEP = 2;

	[NonSerialized]
	public static string CONVERTER_CHAR_SPACE = " ";

	/// <summary>
	/// U+200B, a zero-width space. CONVERTER_CHAR_SPACE is an ordinary space.
	/// </summary>
	[NonSerialized]
	public static string CONVERTER_CHAR_ZWSP = "\u200b";

	/// <summary>
	/// The character at index n is the digit n in that script, so indexing by a digit's value gives
	/// its replacement. Each string holds exactly 10 characters.
	/// </summary>
	[NonSerialized]
	public static string CONVERTER_ARAB_NUMBERS = "٠١٢٣٤٥٦٧٨٩";

	[NonSerialized]
	public static string CONVERTER_PERSIAN_NUMBERS = "۰۱۲۳۴۵۶۷۸۹";

	/// <summary>
	/// Indexing a one-character string with [0] yields that char, so each field holds a single
	/// char.
	/// </summary>
	[NonSerialized]
	public static char XML_TAG_START = "<"[0];

	[NonSerialized]
	public static char XML_TAG_END = ">"[0];

	[NonSerialized]
	public static char XML_SPACE = " "[0];

	[NonSerialized]
	public static char XML_QUOTE = "\""[0];

	[NonSerialized]
	public static char XML_SLASH = "/"[0];

	[NonSerialized]
	public static char XML_EQUALS = "="[0];

	/// <summary>
	/// Evaluates to "=\"". The leading string.Empty makes the + a string concatenation; char + char
	/// alone would add the two character codes as an int.
	/// </summary>
	[NonSerialized]
	public static string XML_BEGIN_QUOTE = string.Empty + XML_EQUALS + XML_QUOTE;

	/// <summary>
	/// new string[5] { ... } must list exactly 5 items, so adding an entry also means raising the
	/// size. The same holds for every sized array in the class.
	/// </summary>
	[NonSerialized]
	public static string[] HTML_CLOSING_TAGS = new string[5]
	{
		"</h1>",
		"</h2>",
		"</h3>",
		"</h4>",
		"</p>"
	};

	/// <summary>
	/// HTML_TAGS and HTML_UNITY_TAGS line up by index: "&lt;em&gt;" and "&lt;i&gt;" map to "[i]",
	/// and "&lt;strong&gt;" and "&lt;b&gt;" map to "[b]". Both arrays must keep 8 entries in this
	/// order.
	/// </summary>
	[NonSerialized]
	public static string[] HTML_TAGS = new string[8]
	{
		"<em>",
		"</em>",
		"<i>",
		"</i>",
		"<strong>",
		"</strong>",
		"<b>",
		"</b>"
	};

	[NonSerialized]
	public static string[] HTML_UNITY_TAGS = new string[8]
	{
		"[i]",
		"[/i]",
		"[i]",
		"[/i]",
		"[b]",
		"[/b]",
		"[b]",
		"[/b]"
	};

	/// <summary>
	/// The three strings line up by position, 12 characters each: '2' sits at index 4 in
	/// HTML_CHARS, where HTML_SUBS has '₂' and HTML_SUPS has '²'.
	/// </summary>
	[NonSerialized]
	public static string HTML_CHARS = "+-0123456789";

	[NonSerialized]
	public static string HTML_SUBS = "₊₋₀₁₂₃₄₅₆₇₈₉";

	[NonSerialized]
	public static string HTML_SUPS = "⁺⁻⁰¹²³⁴⁵⁶⁷⁸⁹";

	/// <summary>
	/// Holds 38 names in the declared size. "SSAOEffect" is both an entry here and the separate
	/// PERFORMANCE_SSAO_EFFECT field.
	/// </summary>
	[NonSerialized]
	public static string[] PERFORMANCE_IMAGE_EFFECTS = new string[38]
	{
		"AntialiasingAsPostEffect",
		"Bloom",
		"BloomAndLensFlares",
		"BlurEffect",
		"CameraInfo",
		"CameraMotionBlur",
		"ColorCorrectionCurves",
		"ColorCorrectionEffect",
		"ColorCorrectionLut",
		"ContrastEnhance",
		"ContrastStretchEffect",
		"Crease",
		"DepthOfField34",
		"DepthOfFieldScatter",
		"EdgeDetectEffect",
		"EdgeDetectEffectNormals",
		"Fisheye",
		"GlobalFog",
		"GlowEffect",
		"GrayscaleEffect",
		"ImageEffectBase",
		"ImageEffects",
		"MotionBlur",
		"NoiseAndGrain",
		"NoiseEffect",
		"PostEffectsBase",
		"PostEffectsHelper",
		"Quads",
		"ScreenOverlay",
		"SepiaToneEffect",
		"SSAOEffect",
		"SunShafts",
		"TiltShift",
		"Tonemapping",
		"Triangles",
		"TwirlEffect",
		"Vignetting",
		"VortexEffect"
	};

	[NonSerialized]
	public static string PERFORMANCE_SSAO_EFFECT = "SSAOEffect";

	/// <summary>
	/// 3200 by 1800 comes to 5,760,000 pixels.
	/// </summary>
	[NonSerialized]
	public static int PERFORMANCE_AA_DISABLE_MIN_WIDTH = 3200;

	[NonSerialized]
	public static int PERFORMANCE_AA_DISABLE_MIN_HEIGHT = 1800;

	/// <summary>
	/// Dividing a 3200-pixel side by the medium divisor gives 1600, and by the low divisor gives
	/// about 2133.
	/// </summary>
	[NonSerialized]
	public static float PERFORMANCE_MEDIUM_RESOLUTION_DIVISOR = 2f;

	[NonSerialized]
	public static float PERFORMANCE_LOW_RESOLUTION_DIVISOR = 1.5f;

	/// <summary>
	/// MAP_, QUIZ_ and EVALUATE_XML_TITLE_ATTRIBUTE all hold "cim", but each can change
	/// independently.
	/// </summary>
	[NonSerialized]
	public static string MAP_XML_TITLE_ATTRIBUTE = "cim";

	[NonSerialized]
	public static string BUTTON_TEXTURE_NEXT = "GUI Button Next";

	[NonSerialized]
	public static string QUIZ_XML_TITLE_ATTRIBUTE = "cim";

	/// <summary>
	/// Holds 26 letters, so indexing by answer position labels at most 26 answers: index 0 is 'A'
	/// and index 3 is 'D'.
	/// </summary>
	[NonSerialized]
	public static string QUIZ_ABC_LETTERS = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";

	/// <summary>
	/// A prefix, followed by the five state words below.
	/// </summary>
	[NonSerialized]
	public static string QUIZ_BUTTON_TEXTURE_PREFIX = "GUI Quiz State Button";

	[NonSerialized]
	public static string QUIZ_BUTTON_TEXTURE_CORRECT = "Correct";

	[NonSerialized]
	public static string QUIZ_BUTTON_TEXTURE_NEXT = "Next";

	[NonSerialized]
	public static string QUIZ_BUTTON_TEXTURE_WAITING = "Waiting";

	[NonSerialized]
	public static string QUIZ_BUTTON_TEXTURE_WRONG = "Wrong";

	[NonSerialized]
	public static string QUIZ_BUTTON_TEXTURE_RESTART = "Restart";

	[NonSerialized]
	public static int QUIZ_REQUIRED_QUESTIONS = 5;

	[NonSerialized]
	public static string EVALUATE_XML_TITLE_ATTRIBUTE = "cim";

	/// <summary>
	/// Two entries, matching the declared size of 2.
	/// </summary>
	[NonSerialized]
	public static string[] EVALUATE_INTERNAL_EXCEPTIONS = new string[2]
	{
		"ertekeles_kivalo_foldrajz_02",
		"ertekeles_kivalo_magyar_tort_02"
	};

	[NonSerialized]
	public static string DND_EXPORT_OBJECT = "export";

	[NonSerialized]
	public static string DND_EXPORT_MANAGER_OBJECT = "Export Manager";

	[NonSerialized]
	public static string DND_EXPORT_MANAGER_COMPONENT = "ExportManager";

	/// <summary>
	/// Attribute names and type values in the file named by
	/// FILENAME_CONFIG_NARRATION_PHASE_MANAGER. The three TYPE_ values are the expected contents of
	/// the "type" attribute.
	/// </summary>
	[NonSerialized]
	public static string CONFIG_NARRATION_PHASE_MANAGER_LANGUAGE_ID_ATTRIBUTE = "id";

	[NonSerialized]
	public static string CONFIG_NARRATION_PHASE_MANAGER_NARRATION_LENGTH_ATTRIBUTE = "length";

	[NonSerialized]
	public static string CONFIG_NARRATION_PHASE_MANAGER_FROM_ATTRIBUTE = "from";

	[NonSerialized]
	public static string CONFIG_NARRATION_PHASE_MANAGER_SKIP_ATTRIBUTE = "skip";

	[NonSerialized]
	public static string CONFIG_NARRATION_PHASE_MANAGER_TYPE_ATTRIBUTE = "type";

	[NonSerialized]
	public static string CONFIG_NARRATION_PHASE_MANAGER_TYPE_STRETCH = "stretch";

	[NonSerialized]
	public static string CONFIG_NARRATION_PHASE_MANAGER_TYPE_BEGIN = "begin";

	[NonSerialized]
	public static string CONFIG_NARRATION_PHASE_MANAGER_TYPE_END = "end";

	/// <summary>
	/// Limits of 20 and 10.
	/// </summary>
	[NonSerialized]
	public static int EXERCISE_INFOPAGE_BOLD_CHARACTER_LIMIT = 20;

	[NonSerialized]
	public static int BOARD_GAME_REQUIRED_HINT_NUMBER = 10;

	/// <summary>
	/// Dialog ids in lower camel case, compared as exact strings.
	/// </summary>
	[NonSerialized]
	public static string WDIALOG_QUITWINDOW = "quitWindow";

	[NonSerialized]
	public static string WDIALOG_BACK_TO_MENU3D_WINDOW = "backToMenu3DWindow";

	[NonSerialized]
	public static string WDIALOG_NAVIGATE_TO_MENU3D_WINDOW = "navigateToMenu3DWindow";

	[NonSerialized]
	public static string WDIALOG_OPEN_RELATED = "openRelatedDialog";

	[NonSerialized]
	public static string WDIALOG_LOAD_FAILED_WINDOW = "loadFailedDialog";

	[NonSerialized]
	public static string WDIALOG_NARRATION_LOADING_WINDOW = "narrationLoadingDialog";

	[NonSerialized]
	public static string WDIALOG_GALVODEX_FREE_LIMIT_REACHED = "galvodexFreeLimitReachedDialog";

	[NonSerialized]
	public static string WDIALOG_GALVODEX_OPEN_PREMIUM = "galvodexOpenPremiumContentDialog";

	[NonSerialized]
	public static string WDIALOG_GALVODEX_REGISTER_ACCOUNT = "galvodexRegisterNewAccountDialog";

	[NonSerialized]
	public static string WDIALOG_ACCESS_FORBIDDEN = "accessForbiddenDialog";

	[NonSerialized]
	public static string WDIALOG_UNKNOWN_ERROR_CONTACT = "unknownErrorContactDialog";

	[NonSerialized]
	public static string WDIALOG_BIG_SCREEN = "bigScreenDialog";

	[NonSerialized]
	public static string WDIALOG_BIG_SCREEN_BOOK_LICENCE = "bigScreenBookLicenceDialog";

	[NonSerialized]
	public static string WDIALOG_BIG_SCREEN_STUDENT = "bigScreenStudentDialog";

	[NonSerialized]
	public static string WDIALOG_BIG_SCREEN_FREE_USER = "bigScreenFreeUserDialog";

	/// <summary>
	/// Keys for the parts of a dialog: title, message, and yes, no and cancel buttons.
	/// </summary>
	[NonSerialized]
	public static string WDIALOG_TITLEMSG = "titleMessage";

	[NonSerialized]
	public static string WDIALOG_DIALOGMSG = "dialogMessage";

	[NonSerialized]
	public static string WDIALOG_YESBUTTON = "yesButton";

	[NonSerialized]
	public static string WDIALOG_NOBUTTON = "noButton";

	[NonSerialized]
	public static string WDIALOG_CANCELBUTTON = "cancelButton";

	[NonSerialized]
	public static string QUIT_SCREEN_OBJECT = "QuitScreenPrefab";

	[NonSerialized]
	public static string QUIT_SCREEN_DOQUITSCREEN = "DoQuitScreen";

	/// <summary>
	/// JSON keys are matched exactly as written, so the value held here, not the field name, is
	/// what must appear in the JSON.
	/// </summary>
	[NonSerialized]
	public static string BUNDLE_SCRIPTVERSION_JSON_KEY = "ScriptVersion";

	[NonSerialized]
	public static string BUNDLE_BUILDTARGET_JSON_KEY = "BuildTargetExtensions";

	[NonSerialized]
	public static string BUNDLE_ONLYEXTERNAL_JSON_KEY = "BuildOnlyExternalBundles";

	[NonSerialized]
	public static string BUNDLE_COPYUDRIVE_JSON_KEY = "CopyBundlesToUDirve";

	/// <summary>
	/// Each BUNDLE_EXT_ value has a leading dot, and each BUNDLE_DIRECTORY_ value starts with a
	/// slash. For example, BUNDLE_MAIN_DIR + BUNDLE_DIRECTORY_ANDROID + BUNDLE_SUB_DIR gives
	/// "_bundles/android/bundle".
	/// </summary>
	[NonSerialized]
	public static string BUNDLE_EXT_ANDROID = ".a3d";

	[NonSerialized]
	public static string BUNDLE_DIRECTORY_ANDROID = "/android";

	[NonSerialized]
	public static string BUNDLE_EXT_IOS = ".i3d";

	[NonSerialized]
	public static string BUNDLE_DIRECTORY_IOS = "/ios";

	[NonSerialized]
	public static string BUNDLE_EXT_STANDALONE = ".d3d";

	[NonSerialized]
	public static string BUNDLE_DIRECTORY_STANDALONE = "/desktop";

	[NonSerialized]
	public static string BUNDLE_EXT_WEBPLAYER = ".w3d";

	[NonSerialized]
	public static string BUNDLE_DIRECTORY_WEBPLAYER = "/webplayer";

	[NonSerialized]
	public static string BUNDLE_MAIN_DIR = "_bundles";

	/// <summary>
	/// BUNDLE_LANGNARRS ends in an underscore, while BUNDLE_LANGTEXT and BUNDLE_PROJECTASSET do
	/// not.
	/// </summary>
	[NonSerialized]
	public static string BUNDLE_LANGTEXT = "_LangText";

	[NonSerialized]
	public static string BUNDLE_LANGNARRS = "_LangNarr_";

	[NonSerialized]
	public static string BUNDLE_PROJECTASSET = "_ProjectAsset";

	/// <summary>
	/// The sub-folder names each start with a slash, so they can be appended directly to a folder
	/// that has no trailing slash.
	/// </summary>
	[NonSerialized]
	public static string BUNDLE_SUB_DIR = "/bundle";

	[NonSerialized]
	public static string BUNDLE_MAINBUNDE_DIR = "/MainBundle";

	[NonSerialized]
	public static string BUNDLE_LANGTEXT_DIR = "/LanguageText";

	[NonSerialized]
	public static string BUNDLE_LANGNARRS_DIR = "/LanguageNarrs";

	[NonSerialized]
	public static string BUNDLE_PROJECTASSETS_DIR = "/ProjectAssets";

	[NonSerialized]
	public static string BUNDLE_SCENE_PREFIX = "bundle_";

	/// <summary>
	/// Text resource paths without an extension.
	/// </summary>
	[NonSerialized]
	public static string JSONDATACONVERTER_PASSED_TELRILIAJSON_TEMPLATE = "Text/JsonDataConverter/PassedTelriLiaJsonTemplate";

	[NonSerialized]
	public static string JSONDATACONVERTER_PASSED_TELRILIAJSON_SERVICE_TEMPLATE = "Text/JsonDataConverter/PassedTelriLiaJsonServiceTemplate";

	/// <summary>
	/// Fixed names and flags, compared as exact strings.
	/// </summary>
	[NonSerialized]
	public static string RENDERPLAYER_UNIQUE_NAME = "RENDERPLAYER_MANAGER";

	[NonSerialized]
	public static string RENDERPLAYER_CLEAR_CACHE = "ClearOfflineBundlesOnNextAction";

	[NonSerialized]
	public static string RENDERPLAYER_NEW_ASSETBUNDLE_LOAD_REQUEST = "NewAssetBundleLoadRequest";

	[NonSerialized]
	public static string RENDERPLAYER_VERSION_ID = "m3dplayer_version";

	[NonSerialized]
	public static string RENDERPLAYER_URL_ENDPOINT_VERSIONING = "/versioning";

	/// <summary>
	/// Form fields of the versioning request; the session id goes in both SID and PHPSESSID, as
	/// in the session postfix of the URLs.
	/// </summary>
	[NonSerialized]
	public static string RENDERPLAYER_URL_PARAMETER_SID = "SID";

	[NonSerialized]
	public static string RENDERPLAYER_URL_PARAMETER_PHPSESSID = "PHPSESSID";

	/// <summary>
	/// The remaining form field names of the versioning request.
	/// </summary>
	[NonSerialized]
	public static string RENDERPLAYER_URL_PARAMETER_LOGINTOKEN = "login_token";

	[NonSerialized]
	public static string RENDERPLAYER_URL_PARAMETER_VERSIONID = "version";

	/// <summary>
	/// Response header of the versioning request: a JSON object with openIsDenied, pingPeriod,
	/// manualBaseUrl and playerId.
	/// </summary>
	[NonSerialized]
	public static string OPEN_NETWORK = "Open-Network";

	/// <summary>
	/// Seconds between requests, set from the pingPeriod of the OPEN_NETWORK header (4 when the
	/// header gives none).
	/// </summary>
	[NonSerialized]
	public static int REQUEST_INTERVAL = 4;

	/// <summary>
	/// Each row is a comma-separated list: an upper-case code, then its lower-case subcategories.
	/// The TOR and VIZ rows carry the same subcategory list, so a subcategory alone does not
	/// identify its row.
	/// </summary>
	[NonSerialized]
	public static string[] CATEGORIES = new string[12]
	{
		"ANY,irodalom,nyelvtan",
		"BIO,allat,ember,micro,noveny",
		"ENK,hangszer",
		"FIZ,elektro,kvantum,mechanika,relativitas,termo",
		"FOL,altalanos,regionalis,tarsadalom,termeszet",
		"KEM,fizikai,szerves,szervetlen",
		"MAT,algebra,analizis,diszkretmat,geometria,halmazelmelet,logika,szamelmelet,valszam",
		"MOZ,menu,kerdes_teszt_ng,tool",
		"TCH,energia,gyartas,kozlekedes",
		"TER,anyagok,elovilag,tajekozodas,testunk",
		"TOR,kozepkor,modernkor,okor,oskor,ujkor",
		"VIZ,kozepkor,modernkor,okor,oskor,ujkor"
	};

	/// <summary>
	/// Each entry starts with "//" and no scheme, so one entry covers both the http and https form
	/// of an address.
	/// </summary>
	[NonSerialized]
	public static string[] GALVODEX_API_URL_EXCLUSIONS = new string[4]
	{
		"//editor.portal.example",
		"//content.studio.example/m3d",
		"//studio.example",
		"//192.168.50.252"
	};

	/// <summary>
	/// The two physical screen size bounds are 7 and 30.
	/// </summary>
	[NonSerialized]
	public static float TABLET_MINIMUM_PHYSICAL_SCREEN_SIZE = 7f;

	/// <summary>
	/// A 1920 by 1080 screen has 2,073,600 pixels, which is above the 2,000,000 low mark and below
	/// the 4,000,000 medium mark.
	/// </summary>
	[NonSerialized]
	public static int QUALIY_SETTINGS_MEDIUM_PIXEL_COUNT = 4000000;

	[NonSerialized]
	public static int QUALIY_SETTINGS_LOW_PIXEL_COUNT = 2000000;

	[NonSerialized]
	public static float MAXIMUM_PHYSICAL_SCREEN_SIZE = 30f;

	/// <summary>
	/// The array has 20 keys: indices 0 to 9 hold Alpha0 to Alpha9, and 10 to 19 hold Keypad0 to
	/// Keypad9. The digit of the key at index i is therefore i % 10; for example, Keypad3 sits at
	/// 13, and 13 % 10 = 3.
	/// </summary>
	[NonSerialized]
	public static KeyCode[] CAMERA_KEYS = new KeyCode[20]
	{
		KeyCode.Alpha0,
		KeyCode.Alpha1,
		KeyCode.Alpha2,
		KeyCode.Alpha3,
		KeyCode.Alpha4,
		KeyCode.Alpha5,
		KeyCode.Alpha6,
		KeyCode.Alpha7,
		KeyCode.Alpha8,
		KeyCode.Alpha9,
		KeyCode.Keypad0,
		KeyCode.Keypad1,
		KeyCode.Keypad2,
		KeyCode.Keypad3,
		KeyCode.Keypad4,
		KeyCode.Keypad5,
		KeyCode.Keypad6,
		KeyCode.Keypad7,
		KeyCode.Keypad8,
		KeyCode.Keypad9
	};
}
