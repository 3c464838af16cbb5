/*
 * Downloads external files into a static id-to-entry map and announces each outcome through load
 * events. Each content type (raw bytes, text, texture, audio) has one coroutine loader. A loader
 * either reuses an existing entry or registers a new one before awaiting the download manager,
 * then falls back to other URLs when a download fails. The void overloads only start that
 * coroutine with defaults. loadingIds records the ids this component has in flight, so
 * CancelAllLoads can stop the coroutines and drop their half-made entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using Boo.Lang.Runtime;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;
using Debug = RenderSharp.Debug;
using Object = UnityEngine.Object;

/// <summary>
/// Overrides the loading, lookup and cancellation members of kAsset. The files map is shared by
/// every instance, but loadingIds belongs to one instance, so CancelAllLoads on one component drops
/// only the ids that component started.
/// </summary>
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Utils/External")]
public class kExternal : kAsset
{
	/// <summary>
	/// Static, so every kExternal instance shares one id-to-file map. An id stays here from the
	/// start of its download until Unload, a failed load or CancelAllLoads removes it.
	/// </summary>
	[NonSerialized]
	public static Dictionary<string, ExternalFileStruct> files = new Dictionary<string, ExternalFileStruct>();

	/// <summary>
	/// Holds ids whose loader coroutine has passed the duplicate check and not yet finished. Each
	/// loader removes its id at the end, whether the download succeeded or failed.
	/// </summary>
	[NonSerialized]
	private HashSet<string> loadingIds = new HashSet<string>();

	/// <summary>
	/// A known id never triggers a download. With errorIfExists it only logs; otherwise the cached
	/// entry is re-announced with true as the last event argument, where fresh downloads pass
	/// false. Unknown ids get two attempts before the error event fires.
	/// </summary>
	public override IEnumerator LoadRaw(string id, string relativePath, string langId, bool errorIfExists)
	{
		// An id whose download is still running is already in files, so a second request lands
		// here and receives the entry before SetContent has run on it.
		if (files.ContainsKey(id))
		{
			if (errorIfExists)
			{
				Debug.LogError(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(kLogMessages.ERR_EXTERNAL_FILEID_EXISTS, " ("), id), ")"), this);
			}
			else
			{
				ExternalFileStruct externalFileStruct = files[id];
				kService.events.DoExternalLoaded(id, externalFileStruct.url, FileType.Raw, externalFileStruct, true);
			}
		}
		else
		{
			// Registered before the first yield, so CancelAllLoads can find and remove this id if
			// the coroutine is stopped mid-download.
			loadingIds.Add(id);
			// A path that already has a protocol is requested as-is. Any other path is turned into
			// a project URL for langId, which is the empty string when a void overload started the
			// load.
			string url = !kUtils.HasProtocol(relativePath) ? kService.dataSource.GetProjectRelativeFileUrl(relativePath, langId) : relativePath;
			ExternalFileStruct externalFileStruct2 = new ExternalFileStruct();
			externalFileStruct2.id = id;
			externalFileStruct2.url = url;
			// No yield lies between the ContainsKey check and this Add, so Dictionary.Add cannot
			// meet a duplicate key here. Adding before the download is why IsLoaded already
			// returns true while the file is still loading.
			files.Add(id, externalFileStruct2);
			externalFileStruct2.SetDownload(k.downloadManager.CreateDownload(url));
			// The wait runs as a nested coroutine on this component, so StopAllCoroutines in
			// CancelAllLoads ends it too.
			yield return StartCoroutine(externalFileStruct2.GetDownload().WaitForDownload());
			if (externalFileStruct2.GetDownload().error == null)
			{
				externalFileStruct2.SetContent(externalFileStruct2.GetDownload().bytes);
				kService.events.DoExternalLoaded(id, url, FileType.Raw, externalFileStruct2, false);
			}
			else
			{
				// The second attempt builds the URL from the language id passed through
				// LanguageData.GetUppercaseLanguageId. For a path with a protocol, the same URL is
				// simply requested again.
				files.Remove(id);
				url = ((!kUtils.HasProtocol(relativePath)) ? kService.dataSource.GetProjectRelativeFileUrl(relativePath, LanguageData.GetUppercaseLanguageId(langId)) : relativePath);
				externalFileStruct2 = new ExternalFileStruct();
				externalFileStruct2.id = id;
				externalFileStruct2.url = url;
				files.Add(id, externalFileStruct2);
				externalFileStruct2.SetDownload(k.downloadManager.CreateDownload(url));
				yield return StartCoroutine(externalFileStruct2.GetDownload().WaitForDownload());
				if (externalFileStruct2.GetDownload().error == null)
				{
					externalFileStruct2.SetContent(externalFileStruct2.GetDownload().bytes);
					kService.events.DoExternalLoaded(id, url, FileType.Raw, externalFileStruct2, false);
				}
				else
				{
					// The entry is removed before the error event, so handlers already see
					// IsLoaded false. The error reported is the one from the second download, not
					// the first.
					files.Remove(id);
					kService.events.DoExternalLoadError(id, url, FileType.Raw, externalFileStruct2.GetDownload().error);
					Debug.LogError(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(kLogMessages.ERR_EXTERNAL_LOADERROR, " ("), url), ")"), this);
				}
			}
			// Reached only when the coroutine runs to its end. If it is stopped, CancelAllLoads
			// clears the id itself.
			loadingIds.Remove(id);
		}
	}

	/// <summary>
	/// The void overloads start the coroutine via StartCoroutine_Auto with an empty langId and,
	/// unless given, errorIfExists false.
	/// </summary>
	public override void LoadRaw(string id, string relativePath, bool errorIfExists)
	{
		StartCoroutine_Auto(LoadRaw(id, relativePath, string.Empty, errorIfExists));
	}

	public override void LoadRaw(string id, string relativePath, string langId)
	{
		StartCoroutine_Auto(LoadRaw(id, relativePath, langId, false));
	}

	public override void LoadRaw(string id, string relativePath)
	{
		StartCoroutine_Auto(LoadRaw(id, relativePath, string.Empty, false));
	}

	/// <summary>
	/// Follows the same flow as LoadRaw, including the uppercase-language retry, but stores the
	/// download's text as the content.
	/// </summary>
	public override IEnumerator LoadText(string id, string relativePath, string langId, bool errorIfExists)
	{
		if (files.ContainsKey(id))
		{
			if (errorIfExists)
			{
				Debug.LogError(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(kLogMessages.ERR_EXTERNAL_FILEID_EXISTS, " ("), id), ")"), this);
			}
			else
			{
				ExternalFileStruct externalFileStruct = files[id];
				kService.events.DoExternalLoaded(id, externalFileStruct.url, FileType.Text, externalFileStruct, true);
			}
		}
		else
		{
			loadingIds.Add(id);
			string url = !kUtils.HasProtocol(relativePath) ? kService.dataSource.GetProjectRelativeFileUrl(relativePath, langId) : relativePath;
			ExternalFileStruct externalFileStruct2 = new ExternalFileStruct();
			externalFileStruct2.id = id;
			externalFileStruct2.url = url;
			files.Add(id, externalFileStruct2);
			externalFileStruct2.SetDownload(k.downloadManager.CreateDownload(url));
			yield return StartCoroutine(externalFileStruct2.GetDownload().WaitForDownload());
			if (externalFileStruct2.GetDownload().error == null)
			{
				externalFileStruct2.SetContent(externalFileStruct2.GetDownload().text);
				kService.events.DoExternalLoaded(id, url, FileType.Text, externalFileStruct2, false);
			}
			else
			{
				files.Remove(id);
				url = ((!kUtils.HasProtocol(relativePath)) ? kService.dataSource.GetProjectRelativeFileUrl(relativePath, LanguageData.GetUppercaseLanguageId(langId)) : relativePath);
				externalFileStruct2 = new ExternalFileStruct();
				externalFileStruct2.id = id;
				externalFileStruct2.url = url;
				files.Add(id, externalFileStruct2);
				externalFileStruct2.SetDownload(k.downloadManager.CreateDownload(url));
				yield return StartCoroutine(externalFileStruct2.GetDownload().WaitForDownload());
				if (externalFileStruct2.GetDownload().error == null)
				{
					externalFileStruct2.SetContent(externalFileStruct2.GetDownload().text);
					kService.events.DoExternalLoaded(id, url, FileType.Text, externalFileStruct2, false);
				}
				else
				{
					files.Remove(id);
					kService.events.DoExternalLoadError(id, url, FileType.Text, externalFileStruct2.GetDownload().error);
					Debug.LogError(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(kLogMessages.ERR_EXTERNAL_LOADERROR, " ("), url), ")"), this);
				}
			}
			loadingIds.Remove(id);
		}
	}

	public override void LoadText(string id, string relativePath, bool errorIfExists)
	{
		StartCoroutine_Auto(LoadText(id, relativePath, string.Empty, errorIfExists));
	}

	public override void LoadText(string id, string relativePath, string langId)
	{
		StartCoroutine_Auto(LoadText(id, relativePath, langId, false));
	}

	public override void LoadText(string id, string relativePath)
	{
		StartCoroutine_Auto(LoadText(id, relativePath, string.Empty, false));
	}

	/// <summary>
	/// Follows the same flow as LoadRaw but stores the downloaded texture. Events and the data
	/// source are reached through k here instead of kService.
	/// </summary>
	public override IEnumerator LoadTexture(string id, string relativePath, string langId, bool errorIfExists)
	{
		if (files.ContainsKey(id))
		{
			if (errorIfExists)
			{
				Debug.LogError(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(kLogMessages.ERR_EXTERNAL_FILEID_EXISTS, " ("), id), ")"), this);
			}
			else
			{
				ExternalFileStruct externalFileStruct = files[id];
				k.events.DoExternalLoaded(id, externalFileStruct.url, FileType.Texture, externalFileStruct, true);
			}
		}
		else
		{
			loadingIds.Add(id);
			string url = !kUtils.HasProtocol(relativePath) ? k.dataSource.GetProjectRelativeFileUrl(relativePath, langId) : relativePath;
			ExternalFileStruct externalFileStruct2 = new ExternalFileStruct();
			externalFileStruct2.id = id;
			externalFileStruct2.url = url;
			files.Add(id, externalFileStruct2);
			externalFileStruct2.SetDownload(k.downloadManager.CreateDownload(url));
			yield return StartCoroutine(externalFileStruct2.GetDownload().WaitForDownload());
			if (externalFileStruct2.GetDownload().error == null)
			{
				externalFileStruct2.SetContent(externalFileStruct2.GetDownload().texture);
				k.events.DoExternalLoaded(id, url, FileType.Texture, externalFileStruct2, false);
			}
			else
			{
				files.Remove(id);
				url = ((!kUtils.HasProtocol(relativePath)) ? k.dataSource.GetProjectRelativeFileUrl(relativePath, LanguageData.GetUppercaseLanguageId(langId)) : relativePath);
				externalFileStruct2 = new ExternalFileStruct();
				externalFileStruct2.id = id;
				externalFileStruct2.url = url;
				files.Add(id, externalFileStruct2);
				externalFileStruct2.SetDownload(k.downloadManager.CreateDownload(url));
				yield return StartCoroutine(externalFileStruct2.GetDownload().WaitForDownload());
				if (externalFileStruct2.GetDownload().error == null)
				{
					externalFileStruct2.SetContent(externalFileStruct2.GetDownload().texture);
					k.events.DoExternalLoaded(id, url, FileType.Texture, externalFileStruct2, false);
				}
				else
				{
					files.Remove(id);
					k.events.DoExternalLoadError(id, url, FileType.Texture, externalFileStruct2.GetDownload().error);
					Debug.LogError(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(kLogMessages.ERR_EXTERNAL_LOADERROR, " ("), url), ")"), this);
				}
			}
			loadingIds.Remove(id);
		}
	}

	public override void LoadTexture(string id, string relativePath, bool errorIfExists)
	{
		StartCoroutine_Auto(LoadTexture(id, relativePath, string.Empty, errorIfExists));
	}

	public override void LoadTexture(string id, string relativePath, string langId)
	{
		StartCoroutine_Auto(LoadTexture(id, relativePath, langId, false));
	}

	public override void LoadTexture(string id, string relativePath)
	{
		StartCoroutine_Auto(LoadTexture(id, relativePath, string.Empty, false));
	}

	/// <summary>
	/// Tries URLs in order and stops at the first that downloads. First comes the normalised
	/// langId. Next comes the same language with the third GetProjectRelativeFileUrl argument set
	/// to true, when an online bundle path is set. Last come the alternate narration languages from
	/// the service data. There is no Load overload without a coroutine for audio.
	/// </summary>
	public override IEnumerator LoadAudio(string id, string relativePath, string langId, bool errorIfExists, bool threeD, bool getAudioClipImmediately, ExternalAudioType audioType)
	{
		int j = 0;
		bool fileLoaded = false;
		// langId is normalised once, up front, so both first-stage URLs use this form. The
		// alternate languages further down are passed to the data source exactly as read from the
		// JSON.
		langId = LanguageData.GetUppercaseLanguageId(LanguageData.GetAlternateLanguageId(langId));
		if (files.ContainsKey(id))
		{
			if (errorIfExists)
			{
				Debug.LogError(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(kLogMessages.ERR_EXTERNAL_FILEID_EXISTS, " ("), id), ")"), this);
			}
			else
			{
				ExternalFileStruct externalFileStruct = files[id];
				k.events.DoExternalLoaded(id, externalFileStruct.url, FileType.Audio, externalFileStruct, true);
			}
		}
		else
		{
			loadingIds.Add(id);
			string url = !kUtils.HasProtocol(relativePath) ? k.dataSource.GetProjectRelativeFileUrl(relativePath, langId) : relativePath;
			ExternalFileStruct externalFileStruct2 = new ExternalFileStruct();
			externalFileStruct2.id = id;
			externalFileStruct2.url = url;
			files.Add(id, externalFileStruct2);
			externalFileStruct2.SetDownload(k.downloadManager.CreateDownload(url));
			yield return StartCoroutine(externalFileStruct2.GetDownload().WaitForDownload());
			// Success also requires a non-null download object, a check the other loaders do not
			// make.
			if (!RuntimeServices.EqualityOperator(externalFileStruct2.GetDownload(), null) && externalFileStruct2.GetDownload().error == null)
			{
				// The 3D flag is set before GetAudioClip so that a clip built now sees it. The
				// clip returned here is not kept by this method.
				externalFileStruct2.audioClipThreeD = threeD;
				if (getAudioClipImmediately)
				{
					externalFileStruct2.GetAudioClip(audioType);
				}
				k.events.DoExternalLoaded(id, url, FileType.Audio, externalFileStruct2, false);
			}
			else
			{
				files.Remove(id);
				// The bundle attempt is skipped entirely when GetOnlineBundlePath is empty.
				if (!kUtils.StringEmpty(k.dataSource.GetOnlineBundlePath()))
				{
					url = ((!kUtils.HasProtocol(relativePath)) ? k.dataSource.GetProjectRelativeFileUrl(relativePath, langId, true) : relativePath);
					externalFileStruct2 = new ExternalFileStruct();
					externalFileStruct2.id = id;
					externalFileStruct2.url = url;
					files.Add(id, externalFileStruct2);
					externalFileStruct2.SetDownload(k.downloadManager.CreateDownload(url));
					yield return StartCoroutine(externalFileStruct2.GetDownload().WaitForDownload());
					if (!RuntimeServices.EqualityOperator(externalFileStruct2.GetDownload(), null) && externalFileStruct2.GetDownload().error == null)
					{
						externalFileStruct2.audioClipThreeD = threeD;
						if (getAudioClipImmediately)
						{
							externalFileStruct2.GetAudioClip(audioType);
						}
						k.events.DoExternalLoaded(id, url, FileType.Audio, externalFileStruct2, false);
						// Only the bundle attempt can set this flag, because a first-stage success
						// never enters this else branch. It keeps the fallback and error paths
						// below from running.
						fileLoaded = true;
					}
					else
					{
						files.Remove(id);
					}
				}
				// The fallback runs only if the service JSON exists and has an
				// alternateNarrationLanguages object. That object is enumerated as key/value pairs
				// of language id to an array of languages.
				if (!fileLoaded && kData.service != null && kJson.JsonContainsKey(kData.service, "alternateNarrationLanguages"))
				{
					bool hasAlternateLanguage = false;
					string alternateLanguage = string.Empty;
					IEnumerator languageEnumerator = UnityRuntimeServices.GetEnumerator((IEnumerable)kData.service["alternateNarrationLanguages"]);
					while (languageEnumerator.MoveNext())
					{
						KeyValuePair<string, JsonData> languageKvp = (KeyValuePair<string, JsonData>)languageEnumerator.Current;
						string currentLanguage = languageKvp.Key;
						UnityRuntimeServices.Update(languageEnumerator, languageKvp);
						JsonData alternateLanguages = languageKvp.Value;
						UnityRuntimeServices.Update(languageEnumerator, languageKvp);
						// Matches against the current kData.language.id, not the langId argument,
						// so the fallback list depends on the active language whatever language
						// was requested.
						if (!kUtils.StringsEqual(currentLanguage, kData.language.id))
						{
							continue;
						}
						j = 0;
						// For a matching array [A, B], the attempts are A, then A with the bundle
						// flag if a bundle path is set, then B, then B with the bundle flag. The
						// first success breaks out of this loop.
						while (j < alternateLanguages.Count)
						{
							files.Remove(id);
							alternateLanguage = kJson.JsonToString(alternateLanguages[j]);
							url = ((!kUtils.HasProtocol(relativePath)) ? k.dataSource.GetProjectRelativeFileUrl(relativePath, alternateLanguage) : relativePath);
							externalFileStruct2 = new ExternalFileStruct();
							externalFileStruct2.id = id;
							externalFileStruct2.url = url;
							files.Add(id, externalFileStruct2);
							externalFileStruct2.SetDownload(k.downloadManager.CreateDownload(url));
							yield return StartCoroutine(externalFileStruct2.GetDownload().WaitForDownload());
							if (!RuntimeServices.EqualityOperator(externalFileStruct2.GetDownload(), null) && externalFileStruct2.GetDownload().error == null)
							{
								externalFileStruct2.audioClipThreeD = threeD;
								if (getAudioClipImmediately)
								{
									externalFileStruct2.GetAudioClip(audioType);
								}
								k.events.DoExternalLoaded(id, url, FileType.Audio, externalFileStruct2, false);
								hasAlternateLanguage = true;
								// break leaves only this inner loop; hasAlternateLanguage then
								// suppresses the error report below.
								break;
							}
							files.Remove(id);
							if (!kUtils.StringEmpty(k.dataSource.GetOnlineBundlePath()))
							{
								url = ((!kUtils.HasProtocol(relativePath)) ? k.dataSource.GetProjectRelativeFileUrl(relativePath, alternateLanguage, true) : relativePath);
								externalFileStruct2 = new ExternalFileStruct();
								externalFileStruct2.id = id;
								externalFileStruct2.url = url;
								files.Add(id, externalFileStruct2);
								externalFileStruct2.SetDownload(k.downloadManager.CreateDownload(url));
								yield return StartCoroutine(externalFileStruct2.GetDownload().WaitForDownload());
								if (!RuntimeServices.EqualityOperator(externalFileStruct2.GetDownload(), null) && externalFileStruct2.GetDownload().error == null)
								{
									externalFileStruct2.audioClipThreeD = threeD;
									if (getAudioClipImmediately)
									{
										externalFileStruct2.GetAudioClip(audioType);
									}
									k.events.DoExternalLoaded(id, url, FileType.Audio, externalFileStruct2, false);
									hasAlternateLanguage = true;
									break;
								}
								files.Remove(id);
							}
							// This extra Remove is harmless, since Dictionary.Remove on a missing
							// key just returns false.
							files.Remove(id);
							j++;
						}
					}
					// When no key matches the current language, or its array is empty, url and
					// externalFileStruct2 still hold the last first- or second-stage attempt, and
					// that attempt is reported.
					if (!hasAlternateLanguage)
					{
						files.Remove(id);
						kService.events.DoExternalLoadError(id, url, FileType.Audio, externalFileStruct2.GetDownload().error);
						Debug.LogError(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(kLogMessages.ERR_EXTERNAL_LOADERROR, " ("), url), ")"), this);
					}
				}
				else if (!fileLoaded)
				{
					// Without alternate languages in the service data, the failure reported is
					// that of the last attempt made, either the plain or the bundle URL.
					files.Remove(id);
					kService.events.DoExternalLoadError(id, url, FileType.Audio, externalFileStruct2.GetDownload().error);
					Debug.LogError(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(kLogMessages.ERR_EXTERNAL_LOADERROR, " ("), url), ")"), this);
				}
			}
			// As in the other loaders, this line is skipped when CancelAllLoads stops the
			// coroutine.
			loadingIds.Remove(id);
		}
	}

	/// <summary>
	/// Does nothing for an unknown id. loadingIds is left alone, so an id unloaded mid-download
	/// keeps its coroutine running.
	/// </summary>
	public override void Unload(string id)
	{
		if (files.ContainsKey(id))
		{
			files[id].ClearContent();
			files.Remove(id);
		}
	}

	/// <summary>
	/// Also true while a download is running, because entries are added before the download starts.
	/// </summary>
	public override bool IsLoaded(string id)
	{
		return files.ContainsKey(id);
	}

	/// <summary>
	/// Returns null for an unknown id. A returned entry may still lack content if its download has
	/// not finished.
	/// </summary>
	public override ExternalFileStruct GetLoadById(string id)
	{
		ExternalFileStruct externalFileStruct = null;
		if (files.ContainsKey(id))
		{
			externalFileStruct = files[id];
		}
		return externalFileStruct;
	}

	/// <summary>
	/// StopAllCoroutines runs first, so no loader can resume and re-add an entry or fire an event.
	/// It stops every coroutine on this component, not just loaders. No error events are raised for
	/// the cancelled ids.
	/// </summary>
	public override void CancelAllLoads()
	{
		StopAllCoroutines();
		foreach (string loadingId in loadingIds)
		{
			files.Remove(loadingId);
		}
		loadingIds.Clear();
	}

	public override void Main()
	{
	}
}
