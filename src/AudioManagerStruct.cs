/*
 * Defines serializable data records for audio management. AudioManagerRandomPlayStruct plays all
 * its sounds together at random intervals when UpdateRandomPlay is called each frame.
 * AudioManagerStruct keeps per-sound volume arrays indexed like its sounds array.
 * AudioManagerDebugData turns a source's current volume into a labelled ratio of its original
 * volume.
 */
using System;
using UnityEngine;

[Serializable]
    public class AudioManagerObjectRendererStruct
    {
        public GameObject @object;
        public Renderer[] renderers;

        public AudioManagerObjectRendererStruct()
        {
            renderers = new Renderer[0];
        }
    }
    
    [Serializable]
    public class AudioManagerRandomPlayStruct
    {
        public string name;
        public AudioSource[] sounds;
        [HideInInspector]
        public float startTime;
        public float randomDelayMinimum;
        public float randomDelayMaximum;

        public AudioManagerRandomPlayStruct()
        {
            sounds = new AudioSource[0];
        }
        
        /// <summary>
        /// Builds an inspector label from the sound names and the delay range. For example, sounds
        /// named A and B with delays 2 and 5 give "A B ~ (2 - 5)".
        /// </summary>
        public virtual void SetupRandomPlay()
        {
            int i;
            i = 0;
            name = string.Empty;
            i = 0;
            for (; i < sounds.Length; i++)
            {
                name = name + sounds[i].name;
                if (i < sounds.Length - 1) name = name + " ";
            }
            name = name + " ~ (" + randomDelayMinimum + " - " + randomDelayMaximum + ")";
        }

        public virtual void UpdateRandomPlay()
        {
            int i;
            i = 0;
            // A startTime of 0 means not yet scheduled, so the first call only schedules and plays
            // nothing.
            if (startTime == 0)
            {
                GetNextStartTime();
            }
            else if (Time.time > startTime)
            {
                i = 0;
                for (; i < sounds.Length; i++)
                {
                    // All sounds fire together, and then the next play is scheduled from the
                    // current time.
                    sounds[i].Play();
                }
                GetNextStartTime();
            }
        }

        public virtual void GetNextStartTime()
        {
            // At Time.time 10 with delays 2 and 5, the next play falls between 12 and 15 seconds.
            startTime = Time.time + UnityEngine.Random.Range(randomDelayMinimum, randomDelayMaximum);
        }
    }

    /// class for main-object-audio control
    [Serializable]
    public class AudioManagerStruct
    {
    [HideInInspector]
    public string name;
        public AudioSource[] sounds;
        public LayerMask[] layerMasks;
        public GameObject[] objects;
        public AudioManagerBackgroundStruct[] backgroundSounds;
        [HideInInspector]
        public AudioManagerObjectRendererStruct[] objectRenderers;
        [HideInInspector]
        public bool[] objectStates;
        [HideInInspector]
        public int playerIndex;
        [HideInInspector]
        public bool isSoundAudibleByLayerMask;
        [HideInInspector]
        public bool isSoundAudibleByObject;
        /// <summary>
        /// These volume arrays are indexed with the same sound index as sounds, as UpdateVolume
        /// shows.
        /// </summary>
        [HideInInspector]
        public float[] currentSoundVolumes;
        [HideInInspector]
        public float[] fromSoundVolumes;
        [HideInInspector]
        public float[] desiredSoundVolumes;
        [HideInInspector]
        public float[] originalSoundVolumes;
        [HideInInspector]
        public float soundFadeSpeed;
        [HideInInspector]
        public AudioManagerAppliedScalesStruct[] appliedScales;

        public AudioManagerStruct()
        {
            sounds = new AudioSource[0];
            // Starts with one default mask entry rather than an empty array.
            layerMasks = new LayerMask[1];
            objects = new GameObject[0];
            backgroundSounds = new AudioManagerBackgroundStruct[0];
            objectRenderers = new AudioManagerObjectRendererStruct[0];
            objectStates = new bool[0];
            playerIndex = -1;
            isSoundAudibleByObject = true;
            currentSoundVolumes = new float[0];
            fromSoundVolumes = new float[0];
            desiredSoundVolumes = new float[0];
            originalSoundVolumes = new float[0];
            appliedScales = new AudioManagerAppliedScalesStruct[0];
            soundFadeSpeed = 1;
        }

        /// <summary>
        /// Needs soundIndex within sounds and a non-null source, and currentSoundVolumes and
        /// originalSoundVolumes must be at least as long. The source receives the stored current
        /// volume, while value is only recorded as the original volume.
        /// </summary>
        public virtual void UpdateVolume(int soundIndex, float value)
        {
            if (sounds.Length > soundIndex && sounds[soundIndex])
            {
                sounds[soundIndex].volume = currentSoundVolumes[soundIndex];
                originalSoundVolumes[soundIndex] = value;
            }
        }
    }

    [Serializable]
    public class AudioManagerAppliedScalesStruct
    {
        public float[] values;
        public int[] foregroundGroupIndexes;

        public AudioManagerAppliedScalesStruct()
        {
            values = new float[0];
            foregroundGroupIndexes = new int[0];
        }
    }

    [Serializable]
    public class AudioManagerBackgroundStruct
    {
        public AudioSource[] sounds;
        [HideInInspector]
        public float appliedVolumeScale;
        [Range(0f, 1f)]
        public float volumeScale;

        public AudioManagerBackgroundStruct()
        {
            sounds = new AudioSource[0];
            // Both scales start at the top of the 0 to 1 range.
            appliedVolumeScale = 1;
            volumeScale = 1;
        }
    }

    [Serializable]
    public class AudioManagerDebugData
    {
        [HideInInspector]
        public string name;
        public AudioSource audio;
        public float originalSoundVolume;
        public float volumeScale;

        public AudioManagerDebugData(AudioSource _audio, float _originalSoundVolume)
        {
            name = string.Empty;
            audio = _audio;
            originalSoundVolume = _originalSoundVolume;
        }

        /// <summary>
        /// Rounds the current volume divided by the original volume to hundredths and pads the text
        /// according to its length. For example, 0.3 over 0.6 gives 0.5, written "0.5" and padded
        /// to "0.50", so the label reads "[0.50] - " plus the source name. A ratio of 1 becomes
        /// "1.00".
        /// </summary>
        public virtual void Update()
        {
            float precision = 0.01f;
            volumeScale = Mathf.Round(audio.volume / originalSoundVolume / precision) * precision;
            var endNumber = volumeScale + string.Empty;
            if (endNumber.Length == 1) endNumber = endNumber + ".00";
            else if (endNumber.Length == 2) endNumber = endNumber + "00";
            else if (endNumber.Length == 3) endNumber = endNumber + "0";
            name = "[" + endNumber + "] - " + audio.name;
        }
    }
