/*
 * Holds one external file's content as raw bytes, text, a texture or an audio clip, with a
 * FileType tag naming the slot last set. A pending download, stored through SetDownload, is turned
 * into an AudioClip by GetAudioClip, which looks up the Unity AudioType from the URL's extension
 * in the static table below. OnAudioRead and OnAudioSetPosition use the vorbis reader, so it must
 * be assigned before either is called.
 */
using System;
using UnityEngine;
using NVorbis;

[System.Serializable]
public class ExternalFileStruct {

	public string id;
	public string url;
	public FileType type;		
	public byte[] raw;
	public string text;
	public Texture2D texture;
	public AudioClip audioClip;
	public WWW www;
	public bool audioClipThreeD;
	public VorbisReader vorbis;

	DownloadStruct download;
	
	public ExternalFileStruct() {
		this.id = string.Empty;
		this.url = string.Empty;
		this.type = FileType.None;
		this.text = string.Empty;
	}

	/// <summary>
	/// Null input is ignored, and the other slots keep their old values, so the type tag, not which
	/// fields are non-null, tells which content is current.
	/// </summary>
	public virtual void SetContent(byte[] content) {
		if (content != null) {
			this.raw = content;
			this.type = FileType.Raw; 
		}
	}
	
	public virtual void SetContent(string content) {
		if (!string.IsNullOrEmpty(content)) {
			this.text = content;
			this.type = FileType.Text; 
		}
	}
	
	public virtual void SetContent(Texture2D content) {
		if (content) {
			this.texture = content;
			this.type = FileType.Texture; 
		}
	}
	
	public virtual void SetContent(AudioClip content) {
		if (content) {
			this.audioClip = content;
			this.type = FileType.Audio; 
		}
	}
	
	/// <summary>
	/// Leaves www, vorbis, audioClipThreeD and the download untouched.
	/// </summary>
	public virtual void ClearContent() {
		this.raw = null;
		this.text = string.Empty;
		this.texture = null;
		this.audioClip = null;
		this.type = FileType.None; 
	}

	public virtual void GetAudioClip(ExternalAudioType audioType) {
		if (this.download != null) {
			string fileExtension = kUtils.ExtractExtension(this.download.url);
			// An OGG extension passes even before the download finishes, while any other extension
			// waits for isDone.
			if (this.download.isDone || (kExternalAudioTypeExtensions.GetAudioType(fileExtension) == AudioType.OGGVORBIS)) {
				// With no extension, no clip is built and the download reference is kept.
				if (fileExtension.Length > 0) {
					this.audioClip = this.download.GetAudioClip(this.audioClipThreeD, true, kExternalAudioTypeExtensions.GetAudioType(fileExtension));
					this.type = FileType.Audio; 
					if (this.audioClip) {
						this.audioClip.name = kUtils.ExtractFileName(this.id);
					}
					// Dropping the download makes later calls do nothing until SetDownload is
					// called again.
					this.download = null;	
				}
			}
		}
	}

	public virtual DownloadStruct GetDownload() {
		return this.download;
	}
	
	public virtual void SetDownload(DownloadStruct download) {
		this.download = download;
	}



	public virtual void OnAudioRead(float[] buffer) {
		try {
			// An out-of-range read is caught and ignored, leaving the buffer as the reader left
			// it.
			this.vorbis.ReadSamples(buffer, 0, buffer.Length);
		} catch (System.ArgumentOutOfRangeException) {
		}
	}	
	
	public virtual void OnAudioSetPosition(int newPosition) {
		this.vorbis.DecodedPosition = newPosition;
	}	
}

[System.Serializable]
public class kExternalAudioTypeExtensions {
	
	public string extension;
	public AudioType audioType;
	
	public kExternalAudioTypeExtensions(string extension, AudioType audioType) {
		this.extension = string.Empty;
		this.extension = extension;
		this.audioType = audioType;
	}
	
	[System.NonSerialized]
	public static kExternalAudioTypeExtensions[] audioTypeExtensions = new kExternalAudioTypeExtensions[] {
		new kExternalAudioTypeExtensions("mp3", AudioType.MPEG),
		new kExternalAudioTypeExtensions("ogg", AudioType.OGGVORBIS),
		new kExternalAudioTypeExtensions("wav", AudioType.WAV),
		new kExternalAudioTypeExtensions("aiff", AudioType.AIFF),
		new kExternalAudioTypeExtensions("aif", AudioType.AIFF),
		new kExternalAudioTypeExtensions("mod", AudioType.MOD),
		new kExternalAudioTypeExtensions("it", AudioType.IT),
		new kExternalAudioTypeExtensions("s3m", AudioType.S3M),
		new kExternalAudioTypeExtensions("xm", AudioType.XM)
	};
	
	public static AudioType GetAudioType(string extension) {
		for(int i=0; i < kExternalAudioTypeExtensions.audioTypeExtensions.Length; i++) {
			if(kUtils.StringsEqual(kExternalAudioTypeExtensions.audioTypeExtensions[i].extension, extension, true)) {
				return kExternalAudioTypeExtensions.audioTypeExtensions[i].audioType;
			}
		}
		// No match, an empty extension included, yields the AudioType with value 0.
		return 0;
	}
}
