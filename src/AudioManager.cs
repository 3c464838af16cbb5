/*
 * Groups AudioSources into named sets and eases each source's volume every frame toward a target
 * built from its base volume, its visibility to the current camera, ducking factors pushed by
 * other sets, the camera-transition fader and a master volume. In play mode Awake completes the
 * configured sets with a missingSounds set and, when a speaker exists, a textToSpeech set, then
 * sizes their per-sound arrays and caches renderers and animation indexes. Update does nothing
 * until OnReady sets ready. A set counted as playing ducks its background entries through
 * ApplyVolumeScale, and RestoreVolumeScale undoes that once it stops.
 */
using UnityEngine;
using System;
using Boo.Lang.Runtime;

[Serializable] [ExecuteInEditMode()]
public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// The configured groups. Awake appends a missingSounds group and, when a speaker exists, a
    /// textToSpeech group, so configured groups keep their indexes while the array grows.
    /// ApplyVolumeScale stores group indexes as tags and GetSoundIndex returns them, so the order
    /// must stay fixed once Awake has run.
    /// </summary>
    public AudioManagerStruct[] soundData = new AudioManagerStruct[1];
    /// <summary>
    /// Sources that DoAutoPlay restarts from volume 0. An entry that no group lists is placed in
    /// missingSounds by Awake, so in play mode DoAutoPlay finds each non-null entry in some group.
    /// </summary>
    public AudioSource[] autoPlay = new AudioSource[0];
    /// <summary>
    /// Random-play entries. Update calls each entry's UpdateRandomPlay once per ready frame. Awake
    /// places any of their sources that no group lists into missingSounds, so Update drives their
    /// volumes as well.
    /// </summary>
    public AudioManagerRandomPlayStruct[] randomPlay = new AudioManagerRandomPlayStruct[0];
    /// <summary>
    /// Per-source debug entries, filled without duplicates by InitializeDebugData and advanced by
    /// UpdateDebugData.
    /// </summary>
    public AudioManagerDebugData[] debugData = new AudioManagerDebugData[0];
    /// <summary>
    /// The culling mask for which Update last computed isSoundAudibleByLayerMask.
    /// </summary>
    private int lastCullingMask = default(int);
    /// <summary>
    /// Global factor in both of Update's easing rates, multiplied by Time.deltaTime and the group's
    /// soundFadeSpeed.
    /// </summary>
    private float fadeSpeed = 5f;
    /// <summary>
    /// Sources that no group lists. Awake fills it before building the missingSounds group, and
    /// CheckSoundExistence searches it so that a source listed in several places is added only
    /// once.
    /// </summary>
    private AudioSource[] missingSounds = new AudioSource[0];
    /// <summary>
    /// Fade speed that RestoreVolumeScale gives the group owning a background source when ducking
    /// ends. At 60 fps the easing step is 1/60 × 5 × 0.33, about 2.75% of the remaining gap per
    /// frame. Because 0.33 is below 0.5, Update resets it to 0.5 once a sound of that group is
    /// within 0.01 of its target.
    /// </summary>
    private float fadeInSpeed = 0.33f;
    /// <summary>
    /// Fade speed that ApplyVolumeScale gives the owning group when ducking starts, about 1/60 × 5
    /// × 1 ≈ 8.3% of the gap per frame at 60 fps. It is not below 0.5, so Update's slowed-fade
    /// check never resets it, and it stays until another call changes the group's speed.
    /// </summary>
    private float fadeOutSpeed = 1f;
    /// <summary>
    /// Found once in Awake and null when no such object exists. Awake's playerIndex search and
    /// Update both test it with Unity's implicit bool before use.
    /// </summary>
    private kAnimationPlayer player = default(kAnimationPlayer);
    /// <summary>
    /// Found once in Awake. Only its speaker is read, to build the textToSpeech group.
    /// </summary>
    private kTextToSpeech textToSpeech = default(kTextToSpeech);
    /// <summary>
    /// Target fader scale computed from the current transition each frame. It stays within 0 to 1
    /// except in the SolidColor or Texture branch, and it is set to 0 whenever no fading transition
    /// is active.
    /// </summary>
    private float cameraFaderVolumeScale = 1f;
    /// <summary>
    /// Eased copy of cameraFaderVolumeScale. During a transition it is the Lerp position between
    /// fromSoundVolumes and desiredSoundVolumes.
    /// </summary>
    private float dampedCameraFaderVolumeScale = 1f;
    /// <summary>
    /// True on frames with a fading transition in progress. It makes Update use the positioned
    /// blend instead of plain easing.
    /// </summary>
    private bool usingTransition = default(bool);
    private float masterVolume = 1f;
    /// <summary>
    /// Set only by OnReady. Until then Update changes no volumes and calls no random play, so
    /// sources that DoAutoPlay starts in Start keep playing at the volume 0 it gave them.
    /// </summary>
    private bool ready = default(bool);
    /// <summary>
    /// Objects messaged by OnReady, filled by AddSetSoundEnabledCallback with duplicates kept.
    /// </summary>
    private GameObject[] setSoundEnabledCallbacks = new GameObject[0];
    
    /// <summary>
    /// Unity runs Awake before Start, so the group tables that DoAutoPlay reads in Start are built
    /// first.
    /// </summary>
    public virtual void Awake()
    {
        // Building the runtime tables only happens in play mode. In edit mode the component runs
        // because of ExecuteInEditMode and only calls SetupAutoPlay.
        if (Application.isPlaying)
        {
            int i = default(int);
            int j = default(int);
            int z = default(int);
            int x = default(int);
            int y = default(int);
            AudioManagerStruct manager = null;
            player = (kAnimationPlayer)UnityEngine.Object.FindObjectOfType(typeof(kAnimationPlayer));
            textToSpeech = (kTextToSpeech)UnityEngine.Object.FindObjectOfType(typeof(kTextToSpeech));
            // Cleared before scanning so that CheckSoundExistence sees only the groups' sounds and
            // the entries added during this scan.
            missingSounds = new AudioSource[0];
            i = 0;
            // Background and auto-play sources, and random-play sounds, that belong to no group's
            // sounds list are collected into a synthetic "missingSounds" group. This gives them
            // the same per-sound volume tracking as grouped sounds.
            while (i < soundData.Length)
            {
                z = 0;
                // The nested loops visit every sound in every background entry of every group. At
                // this point soundData holds only the configured groups, because nothing has been
                // appended yet.
                while (z < soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].backgroundSounds.Length)
                {
                    x = 0;
                    while (x < soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].backgroundSounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].backgroundSounds, z)].sounds.Length)
                    {
                        // A background source is added only when neither a group's sounds nor
                        // missingSounds already holds it. Example: if groups A and B both list
                        // source S as background and no group plays S, S is appended at A's entry
                        // and skipped at B's.
                        if (!CheckSoundExistence(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].backgroundSounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].backgroundSounds, z)].sounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].backgroundSounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].backgroundSounds, z)].sounds, x)]))
                        {
                            // AddArrays builds a new array one element longer, so missingSounds is
                            // reallocated on every append.
                            missingSounds = (AudioSource[])RuntimeServices.AddArrays(typeof(AudioSource), missingSounds, new AudioSource[]{soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].backgroundSounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].backgroundSounds, z)].sounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].backgroundSounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].backgroundSounds, z)].sounds, x)]});
                        }
                        x++;
                    }
                    z++;
                }
                i++;
            }
            i = 0;
            while (i < autoPlay.Length)
            {
                // Auto-play sources follow the same rule. This lets DoAutoPlay find them later in
                // the missingSounds group.
                if (!CheckSoundExistence(autoPlay[RuntimeServices.NormalizeArrayIndex(autoPlay, i)]))
                {
                    missingSounds = (AudioSource[])RuntimeServices.AddArrays(typeof(AudioSource), missingSounds, new AudioSource[]{autoPlay[RuntimeServices.NormalizeArrayIndex(autoPlay, i)]});
                }
                i++;
            }
            i = 0;
            while (i < randomPlay.Length)
            {
                j = 0;
                while (j < randomPlay[RuntimeServices.NormalizeArrayIndex(randomPlay, i)].sounds.Length)
                {
                    // Each random-play source is checked the same way, so a source shared with a
                    // group or a background list is not added a second time.
                    if (!CheckSoundExistence(randomPlay[RuntimeServices.NormalizeArrayIndex(randomPlay, i)].sounds[RuntimeServices.NormalizeArrayIndex(randomPlay[RuntimeServices.NormalizeArrayIndex(randomPlay, i)].sounds, j)]))
                    {
                        missingSounds = (AudioSource[])RuntimeServices.AddArrays(typeof(AudioSource), missingSounds, new AudioSource[]{randomPlay[RuntimeServices.NormalizeArrayIndex(randomPlay, i)].sounds[RuntimeServices.NormalizeArrayIndex(randomPlay[RuntimeServices.NormalizeArrayIndex(randomPlay, i)].sounds, j)]});
                    }
                    j++;
                }
                i++;
            }
            // A "missingSounds" group is always appended, even when empty, so the GetSoundData
            // lookup below finds it.
            soundData = (AudioManagerStruct[])RuntimeServices.AddArrays(typeof(AudioManagerStruct), soundData, new AudioManagerStruct[]{CreateSoundData(missingSounds, "missingSounds")});
            // Built after missingSounds is appended, so the list holds background-only, auto-play
            // and random-play sources too, and the check below can match any of them.
            AudioSource[] allSounds = GetAllSounds();
            // FindObjectsOfType returns only active objects, so an ExternalAudio on an object that
            // is inactive at this point is not considered.
            ExternalAudio[] externalAudios = (ExternalAudio[])UnityEngine.Object.FindObjectsOfType(typeof(ExternalAudio));
            i = 0;
            while (i < externalAudios.Length)
            {
                // Only Music-type external audio is checked. Audio-type sources that no group
                // lists stay ungrouped, and Update does not drive their volumes.
                if (externalAudios[RuntimeServices.NormalizeArrayIndex(externalAudios, i)].type == ExternalAudioType.Music)
                {
                    bool found = false;
                    j = 0;
                    // This is a linear scan of allSounds. A match means the music source already
                    // belongs to some group, as a foreground or a background sound.
                    while (j < allSounds.Length)
                    {
                        // External music that is not listed anywhere is also added to
                        // missingSounds. This way OnExternalLoaded can find it and fade it in.
                        if (externalAudios[RuntimeServices.NormalizeArrayIndex(externalAudios, i)].GetComponent<AudioSource>() == allSounds[RuntimeServices.NormalizeArrayIndex(allSounds, j)])
                        {
                            found = true;
                            break;
                        }
                        j++;
                    }
                    if (!found)
                    {
                        manager = GetSoundData("missingSounds");
                        if (manager != null)
                        {
                            // This grows manager.sounds without resizing the volume arrays
                            // CreateSoundData made. It relies on the per-group arrays being
                            // rebuilt from sounds.Length in the loop below.
                            manager.sounds = (AudioSource[])RuntimeServices.AddArrays(typeof(AudioSource), manager.sounds, new AudioSource[]{externalAudios[RuntimeServices.NormalizeArrayIndex(externalAudios, i)].GetComponent<AudioSource>()});
                        }
                    }
                }
                i++;
            }
            // The list is rebuilt so that the music added just above is also ducked under speech.
            allSounds = GetAllSounds();
            // Unity's implicit bool is false for null and for destroyed objects, so no
            // textToSpeech group is made without a live component and a live speaker.
            if (textToSpeech)
            {
                AudioSource textToSpeechSpeaker = textToSpeech.GetSpeaker();
                if (textToSpeechSpeaker)
                {
                    // The group's only linked object is the speaker's game object, so Update's
                    // visibility rules decide when speech ducking applies. If this group's sounds
                    // array is empty, Update's rule for groups without sounds makes it count as
                    // playing whenever that object is audible.
                    manager = new AudioManagerStruct();
                    manager.name = "textToSpeech";
                    manager.objects = (GameObject[])RuntimeServices.AddArrays(typeof(GameObject), manager.objects, new GameObject[]{textToSpeechSpeaker.gameObject});
                    AudioManagerBackgroundStruct background = new AudioManagerBackgroundStruct();
                    AudioSource[] nonExternalSounds = new AudioSource[0];
                    int k = 0;
                    AudioSource[] audios = allSounds;
                    int l = audios.Length;
                    for (; k < l; k++)
                    {
                        // Every known source is ducked to 0.1 while the speaker plays, except
                        // external sources of type Audio.
                        bool isNonExternal = true;
                        // GetComponent returns null when the source's object has no ExternalAudio,
                        // and such a source stays in the duck list.
                        ExternalAudio foundExtenal = (ExternalAudio)audios[RuntimeServices.NormalizeArrayIndex(audios, k)].gameObject.GetComponent(typeof(ExternalAudio));
                        if (foundExtenal)
                        {
                            if (foundExtenal.type == ExternalAudioType.Audio)
                            {
                                isNonExternal = false;
                            }
                        }
                        if (isNonExternal)
                        {
                            nonExternalSounds = (AudioSource[])RuntimeServices.AddArrays(typeof(AudioSource), nonExternalSounds, new AudioSource[]{audios[RuntimeServices.NormalizeArrayIndex(audios, k)]});
                        }
                    }
                    background.sounds = nonExternalSounds;
                    // 0.1 is not 1, so the 0.9999 nudge below leaves it unchanged.
                    // ApplyVolumeScale pushes it as the second factor. Example: a foreground
                    // average of 1 gives the background a factor of 1 × 0.1, a tenth of its base
                    // volume.
                    background.volumeScale = 0.1f;
                    manager.backgroundSounds = (AudioManagerBackgroundStruct[])RuntimeServices.AddArrays(typeof(AudioManagerBackgroundStruct), manager.backgroundSounds, new AudioManagerBackgroundStruct[]{background});
                    // Appended after missingSounds, so it becomes the last group. Its index is the
                    // tag written into each ducked source's foregroundGroupIndexes.
                    soundData = (AudioManagerStruct[])RuntimeServices.AddArrays(typeof(AudioManagerStruct), soundData, new AudioManagerStruct[]{manager});
                }
            }
            // This loop covers every group, including the two appended above. Each group therefore
            // ends with volume arrays as long as its sounds array at this point.
            i = 0;
            while (i < soundData.Length)
            {
                // Renderers are collected once here, so renderers added to a linked object later
                // are not considered for visibility.
                soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].objectStates = new bool[soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].objects.Length];
                // objectRenderers is indexed in step with objects. Update relies on that pairing
                // when it skips null objects.
                soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].objectRenderers = new AudioManagerObjectRendererStruct[soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].objects.Length];
                j = 0;
                while (j < soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].objectRenderers.Length)
                {
                    // A null object leaves its renderer slot null. Update never reads that slot,
                    // because it checks objects first.
                    if (soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].objects[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].objects, j)])
                    {
                        // Each non-null object gets its own holder with a back reference to it.
                        // Update reads the back reference when the object has no renderers.
                        soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].objectRenderers[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].objectRenderers, j)] = new AudioManagerObjectRendererStruct();
                        soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].objectRenderers[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].objectRenderers, j)].@object = soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].objects[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].objects, j)];
                        soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].objectRenderers[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].objectRenderers, j)].renderers = new Renderer[0];
                        // GetComponentsInChildren by type includes the object's own renderers and,
                        // by default, only active children. Renderers under a child that is
                        // inactive at Awake are therefore not recorded.
                        object[] components = soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].objects[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].objects, j)].GetComponentsInChildren(typeof(Renderer));
                        int k1 = 0;
                        object[] arr = components;
                        int k2 = arr.Length;
                        for (; k1 < k2; k1++)
                        {
                            soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].objectRenderers[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].objectRenderers, j)].renderers = (Renderer[])RuntimeServices.AddArrays(typeof(Renderer), soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].objectRenderers[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].objectRenderers, j)].renderers, new Renderer[]{(Renderer)arr[RuntimeServices.NormalizeArrayIndex(arr, k1)]});
                        }
                    }
                    j++;
                }
                // playerIndex is the first animation in the player field's list whose sound list
                // contains one of this group's sounds, or -1 when none does. Later, Update matches
                // it against that player's animation index.
                soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].playerIndex = -1;
                // Update treats 0.5 as the normal speed, and lower values as a slowed fade.
                soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].soundFadeSpeed = 0.5f;
                soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].fromSoundVolumes = new float[soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].sounds.Length];
                soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].desiredSoundVolumes = new float[soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].sounds.Length];
                soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].currentSoundVolumes = new float[soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].sounds.Length];
                soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].originalSoundVolumes = new float[soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].sounds.Length];
                soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].appliedScales = new AudioManagerAppliedScalesStruct[soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].sounds.Length];
                j = 0;
                // For each sound, the player search below runs only while the group's playerIndex
                // is still unset.
                while (j < soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].sounds.Length)
                {
                    soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].appliedScales[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].appliedScales, j)] = new AudioManagerAppliedScalesStruct();
                    // Only the player field that Update uses is searched, so playerIndex
                    // always refers to its animation list.
                    if (player && soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].playerIndex < 0)
                    {
                        z = 0;
                        // The search goes sound by sound, then animation by animation. Example:
                        // group sounds [A, B], animation 2 lists B, animation 4 lists A; A is
                        // searched first and found in animation 4, so playerIndex becomes 4 and B
                        // is never searched.
                        while (z < player.animationList.Length)
                        {
                            x = 0;
                            while (x < player.animationList[RuntimeServices.NormalizeArrayIndex(player.animationList, z)].sounds.Length)
                            {
                                if (player.animationList[RuntimeServices.NormalizeArrayIndex(player.animationList, z)].sounds[RuntimeServices.NormalizeArrayIndex(player.animationList[RuntimeServices.NormalizeArrayIndex(player.animationList, z)].sounds, x)] == soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].sounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].sounds, j)])
                                {
                                    soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].playerIndex = z;
                                    // This break leaves only the animation's sound loop. The check
                                    // below then ends the animation loop.
                                    break;
                                }
                                x++;
                            }
                            if (soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].playerIndex > -1)
                            {
                                break;
                            }
                            z++;
                        }
                    }
                    soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].fromSoundVolumes[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].fromSoundVolumes, j)] = soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].sounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].sounds, j)].volume;
                    soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].desiredSoundVolumes[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].desiredSoundVolumes, j)] = soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].sounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].sounds, j)].volume;
                    soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].currentSoundVolumes[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].currentSoundVolumes, j)] = soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].sounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].sounds, j)].volume;
                    // originalSoundVolumes is the base that Update multiplies by the visibility
                    // and ducking factors to get each target.
                    soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].originalSoundVolumes[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].originalSoundVolumes, j)] = soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].sounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].sounds, j)].volume;
                    j++;
                }
                z = 0;
                while (z < soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].backgroundSounds.Length)
                {
                    // Every background entry starts unducked, with an applied scale of 1.
                    soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].backgroundSounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].backgroundSounds, z)].appliedVolumeScale = 1f;
                    // A volumeScale of exactly 1 would match the restored applied scale of 1, so
                    // Update could never tell a ducked state from an unducked one. This is why it
                    // is nudged to 0.9999.
                    if (soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].backgroundSounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].backgroundSounds, z)].volumeScale == 1f)
                    {
                        soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].backgroundSounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].backgroundSounds, z)].volumeScale = 0.9999f;
                    }
                    z++;
                }
                i++;
            }
        }
        else
        {
            SetupAutoPlay();
        }
    }
    
    /// <summary>
    /// A linear search comparing names with string ==, so matching is exact and case-sensitive. The
    /// first match wins, and null is returned when nothing matches.
    /// </summary>
    public virtual AudioManagerStruct GetSoundData(string name)
    {
        int i = default(int);
        i = 0;
        for (; i < soundData.Length; i++)
        {
            if (soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].name == name)
            {
                return soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)];
            }
        }
        return null;
    }

    /// <summary>
    /// Instantiates a copy of the source and appends it to the first group that contains the
    /// original. The group's volume arrays grow with it.
    /// </summary>
    public virtual AudioSource GetClone(AudioSource _audioSource, string _name)
    {
        int i = default(int);
        int j = default(int);
        // Instantiating the component copies its whole game object. The copy is renamed to the
        // original's name, an underscore and _name; for example, source Rain with _name left gives
        // Rain_left.
        AudioSource clone = (AudioSource)UnityEngine.Object.Instantiate(_audioSource);
        clone.gameObject.name = RuntimeServices.op_Addition(RuntimeServices.op_Addition(_audioSource.name, "_"), _name);
        i = 0;
        while (i < soundData.Length)
        {
            j = 0;
            while (j < soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].sounds.Length)
            {
                // Only the first group whose sounds array holds the original gets the clone. If no
                // group holds it, the clone is still returned but belongs to no group, so Update
                // never drives its volume.
                if (_audioSource == soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].sounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].sounds, j)])
                {
                    soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].sounds = (AudioSource[])RuntimeServices.AddArrays(typeof(AudioSource), soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].sounds, new AudioSource[]{clone});
                    // group is the same object as the array element, so the assignments below grow
                    // that group's arrays in place. All five arrays must stay as long as sounds,
                    // because Update reads them by the same index.
                    AudioManagerStruct group = soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)];
                    // The clone's live volume at cloning time becomes its base, start and target,
                    // so it holds that level until visibility or ducking changes its target.
                    group.fromSoundVolumes = (float[])RuntimeServices.AddArrays(typeof(float), group.fromSoundVolumes, new float[]{clone.volume});
                    group.desiredSoundVolumes = (float[])RuntimeServices.AddArrays(typeof(float), group.desiredSoundVolumes, new float[]{clone.volume});
                    group.currentSoundVolumes = (float[])RuntimeServices.AddArrays(typeof(float), group.currentSoundVolumes, new float[]{clone.volume});
                    group.originalSoundVolumes = (float[])RuntimeServices.AddArrays(typeof(float), group.originalSoundVolumes, new float[]{clone.volume});
                    // The clone gets a fresh, empty holder, so it starts unducked even if the
                    // original currently carries ducking factors.
                    group.appliedScales = (AudioManagerAppliedScalesStruct[])RuntimeServices.AddArrays(typeof(AudioManagerAppliedScalesStruct), group.appliedScales, new AudioManagerAppliedScalesStruct[]{new AudioManagerAppliedScalesStruct()});
                    return clone;
                }
                j++;
            }
            i++;
        }
        return clone;
    }

    /// <summary>
    /// Returns each group's foreground and background sources, with duplicates removed by AddSound.
    /// </summary>
    public virtual AudioSource[] GetAllSounds()
    {
        int i = default(int);
        int j = default(int);
        int k = default(int);
        AudioSource[] allSounds = new AudioSource[0];
        i = 0;
        while (i < soundData.Length)
        {
            j = 0;
            while (j < soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].sounds.Length)
            {
                // Groups are visited in array order, with each group's foreground sources before
                // its background entries, so a source's first occurrence fixes its position. Each
                // AddSound scans the list linearly, so the cost grows with the square of the
                // source count.
                allSounds = AddSound(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].sounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].sounds, j)], allSounds);
                j++;
            }
            j = 0;
            while (j < soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].backgroundSounds.Length)
            {
                k = 0;
                while (k < soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].backgroundSounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].backgroundSounds, j)].sounds.Length)
                {
                    allSounds = AddSound(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].backgroundSounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].backgroundSounds, j)].sounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].backgroundSounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].backgroundSounds, j)].sounds, k)], allSounds);
                    k++;
                }
                j++;
            }
            i++;
        }
        return allSounds;
    }

    /// <summary>
    /// Snapshots the current targets as the starting point of a transition and takes the live
    /// volumes as the new targets.
    /// </summary>
    public virtual void SetFromSoundVolumes()
    {
        int i = default(int);
        int j = default(int);
        i = 0;
        while (i < soundData.Length)
        {
            j = 0;
            while (j < soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].sounds.Length)
            {
                // Example: a target of 0.6 and a live volume of 0.3 leave fromSoundVolumes at 0.6
                // and desiredSoundVolumes at 0.3. The start point written here is what Update's
                // transition blend uses until the next camera event.
                soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].fromSoundVolumes[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].fromSoundVolumes, j)] = soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].desiredSoundVolumes[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].desiredSoundVolumes, j)];
                soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].desiredSoundVolumes[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].desiredSoundVolumes, j)] = soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].sounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].sounds, j)].volume;
                j++;
            }
            i++;
        }
    }

    /// <summary>
    /// Builds a group whose sounds is the passed array itself, not a copy, and seeds all four
    /// volume arrays with each source's current volume. A null array throws when its Length is
    /// read. appliedScales is sized but its slots stay null; Awake's final loop replaces them, and
    /// ApplyVolumeScale creates a holder for any slot it finds null.
    /// </summary>
    public virtual AudioManagerStruct CreateSoundData(AudioSource[] sounds, string name)
    {
        int i = default(int);
        AudioManagerStruct t = new AudioManagerStruct();
        t.name = name;
        t.sounds = sounds;
        t.desiredSoundVolumes = new float[t.sounds.Length];
        t.fromSoundVolumes = new float[t.sounds.Length];
        t.currentSoundVolumes = new float[t.sounds.Length];
        t.originalSoundVolumes = new float[t.sounds.Length];
        i = 0;
        while (i < t.sounds.Length)
        {
            t.desiredSoundVolumes[RuntimeServices.NormalizeArrayIndex(t.desiredSoundVolumes, i)] = t.sounds[RuntimeServices.NormalizeArrayIndex(t.sounds, i)].volume;
            t.fromSoundVolumes[RuntimeServices.NormalizeArrayIndex(t.fromSoundVolumes, i)] = t.sounds[RuntimeServices.NormalizeArrayIndex(t.sounds, i)].volume;
            t.currentSoundVolumes[RuntimeServices.NormalizeArrayIndex(t.currentSoundVolumes, i)] = t.sounds[RuntimeServices.NormalizeArrayIndex(t.sounds, i)].volume;
            t.originalSoundVolumes[RuntimeServices.NormalizeArrayIndex(t.originalSoundVolumes, i)] = t.sounds[RuntimeServices.NormalizeArrayIndex(t.sounds, i)].volume;
            i++;
        }
        t.appliedScales = new AudioManagerAppliedScalesStruct[t.sounds.Length];
        return t;
    }

    /// <summary>
    /// Both camera events reset the damped fader to the live fader value and snapshot volumes, so
    /// each transition starts from where the last one left off.
    /// </summary>
    public virtual void OnBeforeCameraChange(object[] @params)
    {
        dampedCameraFaderVolumeScale = cameraFaderVolumeScale;
        SetFromSoundVolumes();
        // The next Update sets usingTransition again if the camera manager then reports a fading
        // transition, so this clears it only until that frame.
        usingTransition = false;
    }

    /// <summary>
    /// Repeats OnBeforeCameraChange's three steps, so fromSoundVolumes is taken again after the
    /// camera has switched.
    /// </summary>
    public virtual void OnCameraChanged(object[] @params)
    {
        dampedCameraFaderVolumeScale = cameraFaderVolumeScale;
        SetFromSoundVolumes();
        usingTransition = false;
    }

    public virtual void OnCameraFadedOut(object[] @params)
    {
        // The first parameter is the previous camera. When it is not already a kCameraControl, the
        // Boo runtime's Coerce converts it. An empty params array throws at this index.
        object _prevCamera = @params[RuntimeServices.NormalizeArrayIndex(@params, 0)];
        if (!(_prevCamera is kCameraControl))
        {
            _prevCamera = (kCameraControl)RuntimeServices.Coerce(_prevCamera, typeof(kCameraControl));
        }
        kCameraControl prevCamera = (kCameraControl)_prevCamera;
        if (prevCamera != null)
        {
            // Auto-play runs again when leaving the loader camera, so sounds start faded in once
            // the scene becomes visible.
            if (prevCamera.name == kConstants.LOADER_CAMERA_OBJECT)
            {
                // DoAutoPlay zeroes each matched auto-play source and calls Play again, which
                // starts it from the beginning of its clip.
                DoAutoPlay();
            }
        }
    }

    public virtual void AddSetSoundEnabledCallback(GameObject _setSoundEnabledCallback)
    {
        // Duplicates are kept, so an object registered twice receives the message twice on each
        // OnReady call.
        setSoundEnabledCallbacks = (GameObject[])RuntimeServices.AddArrays(typeof(GameObject), setSoundEnabledCallbacks, new GameObject[]{_setSoundEnabledCallback});
    }

    /// <summary>
    /// Notifies registered objects only when this is called. Callbacks added after OnReady receive
    /// no notification. Update does nothing until ready is true.
    /// </summary>
    public virtual void OnReady()
    {
        ready = true;
        int i = default(int);
        i = 0;
        while (i < setSoundEnabledCallbacks.Length)
        {
            // SendMessage passes a single value, so the receiving SetSoundsEnabled gets the whole
            // two-element array holding true and null. With DontRequireReceiver, objects that lack
            // such a method are skipped without an error.
            setSoundEnabledCallbacks[RuntimeServices.NormalizeArrayIndex(setSoundEnabledCallbacks, i)].SendMessage("SetSoundsEnabled", new object[]{true, null}, SendMessageOptions.DontRequireReceiver);
            i++;
        }
    }

    public virtual void Start()
    {
        // Awake has already built the group tables, which DoAutoPlay needs to match sources and
        // zero their tracked volumes.
        if (Application.isPlaying)
        {
            DoAutoPlay();
        }
    }

    public virtual void SetupAutoPlay()
    {
    }

    /// <summary>
    /// Each auto-play source that is in a group restarts from volume 0 and fades in slowly (group
    /// fade speed 0.1). A source found in several groups is played once per match.
    /// </summary>
    public virtual void DoAutoPlay()
    {
        int j = default(int);
        int k = default(int);
        int i = default(int);
        i = 0;
        while (i < autoPlay.Length)
        {
            j = 0;
            while (j < soundData.Length)
            {
                k = 0;
                while (k < soundData[RuntimeServices.NormalizeArrayIndex(soundData, j)].sounds.Length)
                {
                    if (soundData[RuntimeServices.NormalizeArrayIndex(soundData, j)].sounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, j)].sounds, k)] == autoPlay[RuntimeServices.NormalizeArrayIndex(autoPlay, i)])
                    {
                        // currentSoundVolumes is zeroed together with the live volume, so Update's
                        // change check does not take 0 as a new base volume. The target stays base
                        // × scale, and the source fades up from silence.
                        soundData[RuntimeServices.NormalizeArrayIndex(soundData, j)].currentSoundVolumes[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, j)].currentSoundVolumes, k)] = 0;
                        soundData[RuntimeServices.NormalizeArrayIndex(soundData, j)].sounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, j)].sounds, k)].volume = (float)0;
                        // The speed applies to the whole group. At 60 fps each step covers 1/60 ×
                        // 5 × 0.1 ≈ 0.83% of the remaining gap.
                        soundData[RuntimeServices.NormalizeArrayIndex(soundData, j)].soundFadeSpeed = 0.1f;
                        soundData[RuntimeServices.NormalizeArrayIndex(soundData, j)].sounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, j)].sounds, k)].Play();
                    }
                    k++;
                }
                j++;
            }
            i++;
        }
    }

    public virtual void UpdateRandomPlay()
    {
        int i = default(int);
        i = 0;
        while (i < randomPlay.Length)
        {
            // Delegates to each entry's own UpdateRandomPlay. Update calls this at the end of
            // every ready frame.
            randomPlay[RuntimeServices.NormalizeArrayIndex(randomPlay, i)].UpdateRandomPlay();
            i++;
        }
    }

    /// <summary>
    /// The master volume is kept within 0 to 1 and is applied in Update as a final multiplier.
    /// </summary>
    public virtual void SetMasterVolume(float _masterVolume)
    {
        // Example: 1.4 is stored as 1, and -0.2 is stored as 0.
        masterVolume = Mathf.Clamp(_masterVolume, (float)0, 1f);
    }

    public virtual float GetMasterVolume()
    {
        return masterVolume;
    }

    public virtual void SetupRandomPlay()
    {
        int i = default(int);
        i = 0;
        while (i < randomPlay.Length)
        {
            randomPlay[RuntimeServices.NormalizeArrayIndex(randomPlay, i)].SetupRandomPlay();
            i++;
        }
    }

    public virtual AudioSource[] AddSound(AudioSource sound, AudioSource[] array)
    {
        // A new array is returned only when the source was added, so callers must keep the return
        // value, as GetAllSounds does.
        if (!IsSoundInArray(sound, array))
        {
            array = (AudioSource[])RuntimeServices.AddArrays(typeof(AudioSource), array, new AudioSource[]{sound});
        }
        return array;
    }

    /// <summary>
    /// Returns true when the source is already in missingSounds or in any group's sounds. A null
    /// source matches any null entry.
    /// </summary>
    public virtual bool CheckSoundExistence(AudioSource sound)
    {
        int i = default(int);
        if (IsSoundInArray(sound, missingSounds))
        {
            return true;
        }
        i = 0;
        while (i < soundData.Length)
        {
            if (IsSoundInArray(sound, soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].sounds))
            {
                return true;
            }
            i++;
        }
        return false;
    }

    public virtual bool IsSoundInArray(AudioSource sound, AudioSource[] array)
    {
        int i = default(int);
        i = 0;
        while (i < array.Length)
        {
            // Unity's == on UnityEngine.Object treats a destroyed source as equal to null, so a
            // destroyed entry matches a null query.
            if (array[RuntimeServices.NormalizeArrayIndex(array, i)] == sound)
            {
                return true;
            }
            i++;
        }
        return false;
    }

    /// <summary>
    /// Unity calls this every frame, in edit mode as well because of ExecuteInEditMode. The
    /// isPlaying and ready check keeps it idle outside play mode and before OnReady.
    /// </summary>
    public virtual void Update()
    {
        int i = default(int);
        int j = default(int);
        int x = default(int);
        if (Application.isPlaying && ready)
        {
            TransitionStruct trans = k.cameraManager.GetCurrentTransition();
            // Fading is driven only while a transition with a fader is strictly between its start
            // and end. At smoothTime 0 or 1, or with no fader, both fader scales drop to 0 and the
            // non-transition path below takes over.
            if (trans != null && trans.fader && trans.smoothTime > 0 && trans.smoothTime < 1f)
            {
                // Without flyingStruct the transition is a plain fade, driven by the fader's
                // alpha. With it, the transition is a fly-through, driven by smoothTime.
                if (trans.flyingStruct == null)
                {
                    if (trans.fadingStruct.method == FadingMethod.SolidColor || trans.fadingStruct.method == FadingMethod.Texture)
                    {
                        // The fader alpha is mapped to the volume at twice its rate. Alpha 0 gives
                        // 1, alpha 0.25 gives 0.5, and alpha 0.5 or more gives zero or a negative
                        // value. This result is not clamped, unlike the other branches.
                        cameraFaderVolumeScale = 1 - trans.fader.GetComponent<GUITexture>().color.a * 2f;
                    }
                    else
                    {
                        // In a plain fade, any other method leaves cameraFaderVolumeScale at its
                        // previous value for this frame.
                        if (trans.fadingStruct.method == FadingMethod.CameraView)
                        {
                            // Only the middle part of the alpha range counts. Alpha 0.25 maps to
                            // 0, alpha 0.375 to 0.5 and alpha 0.5 to 1 after clamping, so sound
                            // moves only while the view crossfade is under way.
                            float fadeScale = (trans.fader.GetComponent<GUITexture>().color.a - 0.25f) * 4f;
                            cameraFaderVolumeScale = Mathf.Clamp(fadeScale, (float)0, 1f);
                        }
                    }
                }
                else
                {
                    // In a fly-through, only CameraView updates the scale. Any other method keeps
                    // the previous value while usingTransition is still set below.
                    if (trans.fadingStruct.method == FadingMethod.CameraView)
                    {
                        // For fly-through transitions the volume follows smoothTime across a
                        // window centred on fadePosition. With fadePosition 0.5 and fadeLength 0.2
                        // the window is 0.4 to 0.6, and smoothTime 0.45 gives a scale of 0.25. A
                        // fadeLength of 0 divides by zero.
                        float fadeMax = trans.fadeSettings.fadePosition + trans.fadeSettings.fadeLength * 0.5f;
                        float fadeMin = trans.fadeSettings.fadePosition - trans.fadeSettings.fadeLength * 0.5f;
                        float fadeScalex = (trans.smoothTime - fadeMin) / (fadeMax - fadeMin);
                        cameraFaderVolumeScale = Mathf.Clamp(fadeScalex, (float)0, 1f);
                    }
                }
                // This is set even when no branch above wrote a new scale, in which case the blend
                // uses the last one computed.
                usingTransition = true;
            }
            else
            {
                usingTransition = false;
                // Zeroing both scales means a new transition's blend starts exactly at
                // fromSoundVolumes, because OnBeforeCameraChange copies this 0 into the damped
                // value.
                cameraFaderVolumeScale = 0;
                dampedCameraFaderVolumeScale = 0;
            }
            // If the current camera's object has no Camera component, camera is null and all
            // volume work is skipped this frame, while random play below still updates.
            Camera camera = k.cameraManager.GetCurrentCamera().GetComponent<Camera>();
            if (camera && soundData != null)
            {
                // Layer-mask audibility is recomputed only when the camera's culling mask changes,
                // because it depends on nothing else. lastCullingMask starts at 0, so a camera
                // whose mask is 0 never triggers the first pass and leaves
                // isSoundAudibleByLayerMask at its default.
                if (lastCullingMask != camera.cullingMask)
                {
                    i = 0;
                    while (i < soundData.Length)
                    {
                        bool audibleByMask = false;
                        // A group with no layer masks is always audible by mask. Otherwise one
                        // mask that lies fully inside the culling mask is enough.
                        if (soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].layerMasks.Length == 0)
                        {
                            audibleByMask = true;
                        }
                        else
                        {
                            j = 0;
                            while (j < soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].layerMasks.Length)
                            {
                                // The group is audible by mask when every layer of at least one of
                                // its masks is drawn by the camera; IsLayerMaskSection gives a
                                // worked example.
                                if (IsLayerMaskSection(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].layerMasks[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].layerMasks, j)], camera.cullingMask))
                                {
                                    audibleByMask = true;
                                    break;
                                }
                                j++;
                            }
                        }
                        soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].isSoundAudibleByLayerMask = audibleByMask;
                        i++;
                    }
                    // Stored after the pass, so a switch to a camera with a different mask, or a
                    // change to this camera's mask, triggers exactly one recompute.
                    lastCullingMask = camera.cullingMask;
                }
                bool calculateAdjustedVolumes = false;
                // The current animation counts as playing only if at least one of its sounds has a
                // real clip rather than the dummy clip, so silent placeholder animations do not
                // duck background sounds.
                if (player)
                {
                    i = 0;
                    // This assumes player.animationIndex is a valid index into
                    // player.animationList.
                    while (i < player.animationList[RuntimeServices.NormalizeArrayIndex(player.animationList, player.animationIndex)].sounds.Length)
                    {
                        // Casting the clip to bool is Unity's null-or-destroyed check, so a
                        // missing clip is skipped before its name is read.
                        if ((bool)player.animationList[RuntimeServices.NormalizeArrayIndex(player.animationList, player.animationIndex)].sounds[RuntimeServices.NormalizeArrayIndex(player.animationList[RuntimeServices.NormalizeArrayIndex(player.animationList, player.animationIndex)].sounds, i)].clip && player.animationList[RuntimeServices.NormalizeArrayIndex(player.animationList, player.animationIndex)].sounds[RuntimeServices.NormalizeArrayIndex(player.animationList[RuntimeServices.NormalizeArrayIndex(player.animationList, player.animationIndex)].sounds, i)].clip.name != kConstants.DUMMY_AUDIO_CLIP_NAME)
                        {
                            calculateAdjustedVolumes = true;
                            break;
                        }
                        i++;
                    }
                }
                i = 0;
                while (i < soundData.Length)
                {
                    // Reset for each group. It becomes true through the animation rule, a
                    // foreground source playing toward a non-zero target, or the group having no
                    // sounds. It then picks between ApplyVolumeScale and RestoreVolumeScale for
                    // this group's background entries.
                    bool isPlaying = false;
                    // A group tied to the player's current animation counts as foreground while
                    // that animation plays, even if its own sources are quiet.
                    if (soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].playerIndex > -1 && player && player.enabled && player.animationIndex == soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].playerIndex && ((kPlayer)player).IsPlaying())
                    {
                        if (calculateAdjustedVolumes)
                        {
                            isPlaying = true;
                        }
                    }
                    // Object audibility holds if any renderer of any linked object is enabled and
                    // on a layer the camera draws. An object with no renderers counts when it is
                    // active. A group with no objects is always audible by object.
                    if (soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].objects.Length > 0)
                    {
                        // Unlike the layer-mask flag, this flag is recomputed every frame, so
                        // renderer and object state are read fresh each time.
                        soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].isSoundAudibleByObject = false;
                        j = 0;
                        while (j < soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].objectRenderers.Length)
                        {
                            // A null object slot is skipped without setting the flag, so a group
                            // whose objects are all null stays inaudible by object.
                            if (!soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].objects[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].objects, j)])
                            {
                                j++;
                                continue;
                            }
                            if (soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].objectRenderers[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].objectRenderers, j)].renderers.Length > 0)
                            {
                                x = 0;
                                while (x < soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].objectRenderers[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].objectRenderers, j)].renderers.Length)
                                {
                                    // A renderer counts only when it exists, is enabled and its
                                    // object's layer is in the camera's culling mask. Whether it
                                    // lies inside the camera's view is not tested.
                                    if (soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].objectRenderers[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].objectRenderers, j)].renderers[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].objectRenderers[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].objectRenderers, j)].renderers, x)] && soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].objectRenderers[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].objectRenderers, j)].renderers[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].objectRenderers[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].objectRenderers, j)].renderers, x)].enabled && k.cameraManager.IsLayerOnLayerMask(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].objectRenderers[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].objectRenderers, j)].renderers[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].objectRenderers[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].objectRenderers, j)].renderers, x)].gameObject.layer, camera.cullingMask))
                                    {
                                        soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].isSoundAudibleByObject = true;
                                        break;
                                    }
                                    x++;
                                }
                            }
                            else
                            {
                                // This reads @object, which is set for every slot that reaches
                                // this point, since empty object slots are skipped above.
                                soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].isSoundAudibleByObject = soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].objectRenderers[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].objectRenderers, j)].@object.activeSelf;
                            }
                            // The scan stops at the first audible object, so later objects are not
                            // inspected.
                            if (soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].isSoundAudibleByObject)
                            {
                                break;
                            }
                            j++;
                        }
                    }
                    else
                    {
                        soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].isSoundAudibleByObject = true;
                    }
                    j = 0;
                    while (j < soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].sounds.Length)
                    {
                        // A source without a real clip is skipped entirely. Its volume is not
                        // written, its tracking entries keep their old values, and it cannot mark
                        // the group as playing.
                        if ((bool)soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].sounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].sounds, j)] && (bool)soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].sounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].sounds, j)].clip && soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].sounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].sounds, j)].clip.name != kConstants.DUMMY_AUDIO_CLIP_NAME)
                        {
                            // A volume changed by anything outside this loop since the last frame
                            // is taken as a new base volume through UpdateVolume.
                            // currentSoundVolumes records what this loop last wrote so such
                            // changes can be detected.
                            if (soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].sounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].sounds, j)].volume != soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].currentSoundVolumes[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].currentSoundVolumes, j)])
                            {
                                soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].UpdateVolume(j, soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].sounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].sounds, j)].volume);
                            }
                            // Visibility gates the sound fully: hidden groups fade toward 0. After
                            // that, each ducking factor stored for this sound by ApplyVolumeScale
                            // multiplies in.
                            float scale = (!(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].isSoundAudibleByLayerMask && soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].isSoundAudibleByObject)) ? 0 : 1f;
                            // A null slot or a null value list adds no factors, so scale stays at
                            // its visibility value of 0 or 1.
                            if (soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].appliedScales[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].appliedScales, j)] != null)
                            {
                                if (soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].appliedScales[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].appliedScales, j)].values != null)
                                {
                                    x = 0;
                                    while (x < soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].appliedScales[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].appliedScales, j)].values.Length)
                                    {
                                        scale *= soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].appliedScales[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].appliedScales, j)].values[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].appliedScales[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].appliedScales, j)].values, x)];
                                        x++;
                                    }
                                }
                            }
                            // Example: a base of 0.8, a visible group and factors [1, 0.1] from
                            // one ducking foreground give a target of 0.8 × 1 × 0.1 = 0.08. When
                            // the group is hidden, the target is 0.
                            soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].desiredSoundVolumes[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].desiredSoundVolumes, j)] = soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].originalSoundVolumes[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].originalSoundVolumes, j)] * scale;
                            float volume;
                            // Example for the transition branch: from 0.2, a target of 0.8, a
                            // damped scale of 0.5 and master volume 1 write 0.5. Mathf.Lerp clamps
                            // its position to 0 to 1, so a negative scale from the SolidColor
                            // branch yields the from volume.
                            if (usingTransition)
                            {
                                // During a transition the damped fader scale is eased once per
                                // sound, not once per frame. Larger groups therefore converge
                                // faster within a frame.
                                dampedCameraFaderVolumeScale = Mathf.Lerp(dampedCameraFaderVolumeScale, cameraFaderVolumeScale, Time.deltaTime * fadeSpeed * soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].soundFadeSpeed);
                                // During a transition the volume is placed between the
                                // pre-transition volume and the target by the fader position, not
                                // eased from the live volume.
                                volume = Mathf.Lerp(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].fromSoundVolumes[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].fromSoundVolumes, j)], soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].desiredSoundVolumes[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].desiredSoundVolumes, j)], dampedCameraFaderVolumeScale) * masterVolume;
                            }
                            else
                            {
                                // Outside transitions the live volume is eased toward the target
                                // by deltaTime × 5 × soundFadeSpeed each frame. At 60 fps with
                                // speed 0.5 that is about 4% of the remaining gap per frame.
                                // The target is scaled by masterVolume, so the eased volume
                                // settles at that scaled target.
                                volume = Mathf.Lerp(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].sounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].sounds, j)].volume, soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].desiredSoundVolumes[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].desiredSoundVolumes, j)] * masterVolume, Time.deltaTime * fadeSpeed * soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].soundFadeSpeed);
                            }
                            // Mathf.Lerp clamps its factor in the eased branch too. When deltaTime
                            // × 5 × soundFadeSpeed reaches 1, for example deltaTime 0.2 with fade
                            // speed 1, the volume jumps straight to the target.
                            soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].sounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].sounds, j)].volume = volume;
                            // A slowed fade (0.1 from auto-play or music loading) returns to the
                            // normal 0.5 once this sound is within 0.01 of its target. The speed
                            // belongs to the whole group, so the first sound that arrives resets
                            // it for all.
                            if (soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].soundFadeSpeed < 0.5f)
                            {
                                if (CloseEnough(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].sounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].sounds, j)].volume, soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].desiredSoundVolumes[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].desiredSoundVolumes, j)]))
                                {
                                    soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].soundFadeSpeed = 0.5f;
                                }
                            }
                            soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].currentSoundVolumes[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].currentSoundVolumes, j)] = soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].sounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].sounds, j)].volume;
                            // A source counts as foreground only while it plays toward a non-zero
                            // target, so sounds fading out do not keep ducking the background.
                            if (soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].sounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].sounds, j)].isPlaying && soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].desiredSoundVolumes[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].desiredSoundVolumes, j)] > 0)
                            {
                                isPlaying = true;
                            }
                        }
                        j++;
                    }
                    bool allDummySounds = true;
                    j = 0;
                    while (j < soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].sounds.Length)
                    {
                        if ((bool)soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].sounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].sounds, j)].clip && soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].sounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].sounds, j)].clip.name != kConstants.DUMMY_AUDIO_CLIP_NAME)
                        {
                            allDummySounds = false;
                            break;
                        }
                        j++;
                    }
                    // An audible group with no sounds of its own acts as permanently playing. This
                    // lets a group whose only job is to duck other groups work on visibility
                    // alone.
                    if (soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].sounds.Length == 0 && soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].isSoundAudibleByLayerMask && soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].isSoundAudibleByObject)
                    {
                        isPlaying = true;
                    }
                    // The two comparisons keep ducking from being added or removed twice. Awake
                    // turns a volumeScale of exactly 1 into 0.9999 so that an applied scale of 1
                    // always means "not ducked".
                    if (soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].backgroundSounds.Length > 0)
                    {
                        // Each background entry is ducked by its own ApplyVolumeScale call, in
                        // array order. A source listed under two entries of this group therefore
                        // receives two value pairs, both tagged with this group's index.
                        if (isPlaying)
                        {
                            j = 0;
                            while (j < soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].backgroundSounds.Length)
                            {
                                if (soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].backgroundSounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].backgroundSounds, j)].volumeScale != soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].backgroundSounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].backgroundSounds, j)].appliedVolumeScale)
                                {
                                    ApplyVolumeScale(i, j, fadeOutSpeed);
                                }
                                j++;
                            }
                        }
                        else
                        {
                            j = 0;
                            while (j < soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].backgroundSounds.Length)
                            {
                                // Only entries whose applied scale still equals volumeScale,
                                // meaning they are currently ducked, are restored. Entries already
                                // at 1 are left alone.
                                if (soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].backgroundSounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].backgroundSounds, j)].volumeScale == soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].backgroundSounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].backgroundSounds, j)].appliedVolumeScale)
                                {
                                    RestoreVolumeScale(i, j, fadeInSpeed);
                                }
                                j++;
                            }
                        }
                    }
                    i++;
                }
            }
            // This runs on every ready frame in play mode, even when there is no camera or
            // soundData is null.
            UpdateRandomPlay();
        }
    }
    
    /// <summary>
    /// Covers only each group's foreground sources. A source that is already present is skipped, so
    /// repeated calls add only new sources, such as clones from GetClone, each with its base
    /// volume.
    /// </summary>
    public virtual void InitializeDebugData()
    {
        int i = default(int);
        int j = default(int);
        i = 0;
        while (i < soundData.Length)
        {
            j = 0;
            while (j < soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].sounds.Length)
            {
                if (!IsAudioSourceInDebugData(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].sounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].sounds, j)]))
                {
                    debugData = (AudioManagerDebugData[])RuntimeServices.AddArrays(typeof(AudioManagerDebugData), debugData, new AudioManagerDebugData[]{new AudioManagerDebugData(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].sounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].sounds, j)], soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].originalSoundVolumes[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, i)].originalSoundVolumes, j)])});
                }
                j++;
            }
            i++;
        }
    }

    /// <summary>
    /// Matches with Unity's ==, so a destroyed source matches a null entry. It returns at the first
    /// match.
    /// </summary>
    public virtual bool IsAudioSourceInDebugData(AudioSource audio)
    {
        int i = default(int);
        i = 0;
        while (i < debugData.Length)
        {
            if (debugData[RuntimeServices.NormalizeArrayIndex(debugData, i)].audio == audio)
            {
                return true;
            }
            i++;
        }
        return false;
    }

    public virtual void UpdateDebugData()
    {
        int i = default(int);
        i = 0;
        while (i < debugData.Length)
        {
            debugData[RuntimeServices.NormalizeArrayIndex(debugData, i)].Update();
            i++;
        }
    }

    /// <summary>
    /// The tolerance is 0.01 on the 0 to 1 volume scale. Update uses it to decide when a slowed
    /// fade has finished.
    /// </summary>
    public virtual bool CloseEnough(float float1, float float2)
    {
        // Example: 0.495 against 0.5 is close enough, while 0.48 is not. The difference must be
        // strictly below 0.01.
        return Mathf.Abs(float1 - float2) < 0.01f;
    }

    /// <summary>
    /// Pushes one ducking factor onto each sound in a background entry, tagged with the foreground
    /// group index so RestoreVolumeScale can remove it later. The factor pushed first is the
    /// average over the foreground group's sounds of the product of their own applied scales, so a
    /// foreground that is itself ducked ducks others less. The entry's volumeScale is pushed after
    /// it.
    /// </summary>
    public virtual void ApplyVolumeScale(int soundDataIndex, int backgroundIndex, float soundFadeSpeed)
    {
        int j = default(int);
        int k = default(int);
        float volumeScale = 0;
        // Out-of-range indexes make the call do nothing, and appliedVolumeScale stays unchanged.
        // Update's comparison then calls again on the next frame.
        if (soundDataIndex >= 0 && soundDataIndex < soundData.Length && backgroundIndex >= 0 && backgroundIndex < soundData[RuntimeServices.NormalizeArrayIndex(soundData, soundDataIndex)].backgroundSounds.Length)
        {
            j = 0;
            // Each non-null slot of the foreground group contributes the product of its values.
            // Example: slots holding [1, 0.1] and [] give products of 0.1 and 1, so the average
            // below is 0.55.
            while (j < soundData[RuntimeServices.NormalizeArrayIndex(soundData, soundDataIndex)].appliedScales.Length)
            {
                if (soundData[RuntimeServices.NormalizeArrayIndex(soundData, soundDataIndex)].appliedScales[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, soundDataIndex)].appliedScales, j)] != null)
                {
                    float intScale = 1f;
                    k = 0;
                    while (k < soundData[RuntimeServices.NormalizeArrayIndex(soundData, soundDataIndex)].appliedScales[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, soundDataIndex)].appliedScales, j)].values.Length)
                    {
                        intScale *= soundData[RuntimeServices.NormalizeArrayIndex(soundData, soundDataIndex)].appliedScales[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, soundDataIndex)].appliedScales, j)].values[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, soundDataIndex)].appliedScales[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, soundDataIndex)].appliedScales, j)].values, k)];
                        k++;
                    }
                    volumeScale += intScale;
                }
                j++;
            }
            if (soundData[RuntimeServices.NormalizeArrayIndex(soundData, soundDataIndex)].appliedScales.Length > 0)
            {
                // This averages over all slots, including null ones that added nothing. For
                // example, slots holding 1, 0.5 and null give 1.5 / 3 = 0.5.
                volumeScale /= soundData[RuntimeServices.NormalizeArrayIndex(soundData, soundDataIndex)].appliedScales.Length;
            }
            else
            {
                // A group with no sounds, such as one that only ducks others, pushes a foreground
                // factor of 1, so only volumeScale reduces the background.
                volumeScale = 1f;
            }
            j = 0;
            while (j < soundData[RuntimeServices.NormalizeArrayIndex(soundData, soundDataIndex)].backgroundSounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, soundDataIndex)].backgroundSounds, backgroundIndex)].sounds.Length)
            {
                AudioSource backgroundedSound = soundData[RuntimeServices.NormalizeArrayIndex(soundData, soundDataIndex)].backgroundSounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, soundDataIndex)].backgroundSounds, backgroundIndex)].sounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, soundDataIndex)].backgroundSounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, soundDataIndex)].backgroundSounds, backgroundIndex)].sounds, j)];
                // GetSoundIndex finds only the first group that lists the source in its sounds, so
                // a source in several groups is ducked only in that group's slot. A source in no
                // group's sounds fails the check below. In play mode, Awake's missingSounds group
                // gives background-only sources a slot.
                Vector2 soundIndex = GetSoundIndex(backgroundedSound);
                if (soundIndex.x >= 0 && soundIndex.x < soundData.Length && soundIndex.y >= 0 && soundIndex.y < soundData[RuntimeServices.NormalizeArrayIndex(soundData, (int)soundIndex.x)].appliedScales.Length)
                {
                    if (soundData[RuntimeServices.NormalizeArrayIndex(soundData, (int)soundIndex.x)].appliedScales[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, (int)soundIndex.x)].appliedScales, (int)soundIndex.y)] == null)
                    {
                        soundData[RuntimeServices.NormalizeArrayIndex(soundData, (int)soundIndex.x)].appliedScales[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, (int)soundIndex.x)].appliedScales, (int)soundIndex.y)] = new AudioManagerAppliedScalesStruct();
                    }
                    // Example: a foreground average of 0.55 and a volumeScale of 0.1 append 0.55
                    // and then 0.1. The background source's target is multiplied by 0.055 on
                    // Update's next pass.
                    soundData[RuntimeServices.NormalizeArrayIndex(soundData, (int)soundIndex.x)].appliedScales[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, (int)soundIndex.x)].appliedScales, (int)soundIndex.y)].values = (float[])RuntimeServices.AddArrays(typeof(float), soundData[RuntimeServices.NormalizeArrayIndex(soundData, (int)soundIndex.x)].appliedScales[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, (int)soundIndex.x)].appliedScales, (int)soundIndex.y)].values, new float[]{volumeScale});
                    // The group index is added twice so that foregroundGroupIndexes stays aligned
                    // one to one with values, since values received two entries above.
                    soundData[RuntimeServices.NormalizeArrayIndex(soundData, (int)soundIndex.x)].appliedScales[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, (int)soundIndex.x)].appliedScales, (int)soundIndex.y)].values = (float[])RuntimeServices.AddArrays(typeof(float), soundData[RuntimeServices.NormalizeArrayIndex(soundData, (int)soundIndex.x)].appliedScales[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, (int)soundIndex.x)].appliedScales, (int)soundIndex.y)].values, new float[]{soundData[RuntimeServices.NormalizeArrayIndex(soundData, soundDataIndex)].backgroundSounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, soundDataIndex)].backgroundSounds, backgroundIndex)].volumeScale});
                    soundData[RuntimeServices.NormalizeArrayIndex(soundData, (int)soundIndex.x)].appliedScales[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, (int)soundIndex.x)].appliedScales, (int)soundIndex.y)].foregroundGroupIndexes = (int[])RuntimeServices.AddArrays(typeof(int), soundData[RuntimeServices.NormalizeArrayIndex(soundData, (int)soundIndex.x)].appliedScales[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, (int)soundIndex.x)].appliedScales, (int)soundIndex.y)].foregroundGroupIndexes, new int[]{soundDataIndex});
                    soundData[RuntimeServices.NormalizeArrayIndex(soundData, (int)soundIndex.x)].appliedScales[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, (int)soundIndex.x)].appliedScales, (int)soundIndex.y)].foregroundGroupIndexes = (int[])RuntimeServices.AddArrays(typeof(int), soundData[RuntimeServices.NormalizeArrayIndex(soundData, (int)soundIndex.x)].appliedScales[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, (int)soundIndex.x)].appliedScales, (int)soundIndex.y)].foregroundGroupIndexes, new int[]{soundDataIndex});
                    // The fade speed set here (fadeOutSpeed 1) belongs to the group that owns the
                    // ducked sound, not to the foreground group.
                    soundData[RuntimeServices.NormalizeArrayIndex(soundData, (int)soundIndex.x)].soundFadeSpeed = soundFadeSpeed;
                }
                j++;
            }
            soundData[RuntimeServices.NormalizeArrayIndex(soundData, soundDataIndex)].backgroundSounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, soundDataIndex)].backgroundSounds, backgroundIndex)].appliedVolumeScale = soundData[RuntimeServices.NormalizeArrayIndex(soundData, soundDataIndex)].backgroundSounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, soundDataIndex)].backgroundSounds, backgroundIndex)].volumeScale;
        }
    }

    /// <summary>
    /// Undoes ApplyVolumeScale in two passes. The first pass sets every factor tagged with this
    /// foreground group to 1. After the entry is marked restored, the second pass drops all factors
    /// equal to 1 together with their tags. A factor pushed by another group that happens to equal
    /// 1 is dropped as well.
    /// </summary>
    public virtual void RestoreVolumeScale(int soundDataIndex, int backgroundIndex, float soundFadeSpeed)
    {
        int j = default(int);
        int k = default(int);
        AudioSource backgroundedSound = null;
        Vector2 soundIndex = default(Vector2);
        j = 0;
        while (j < soundData[RuntimeServices.NormalizeArrayIndex(soundData, soundDataIndex)].backgroundSounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, soundDataIndex)].backgroundSounds, backgroundIndex)].sounds.Length)
        {
            backgroundedSound = soundData[RuntimeServices.NormalizeArrayIndex(soundData, soundDataIndex)].backgroundSounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, soundDataIndex)].backgroundSounds, backgroundIndex)].sounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, soundDataIndex)].backgroundSounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, soundDataIndex)].backgroundSounds, backgroundIndex)].sounds, j)];
            soundIndex = GetSoundIndex(backgroundedSound);
            // A sound that is not in any group's sounds array is skipped. This assumes an
            // applied-scales slot exists for every sound that is found.
            if (soundIndex != new Vector2((float)-1, (float)-1))
            {
                k = 0;
                while (k < soundData[RuntimeServices.NormalizeArrayIndex(soundData, (int)soundIndex.x)].appliedScales[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, (int)soundIndex.x)].appliedScales, (int)soundIndex.y)].values.Length)
                {
                    // Every tag equal to this group is reset, covering both values of each pair.
                    // Tags name the group, not the entry, so pairs pushed by the group's other
                    // background entries for the same source are reset too.
                    if (soundData[RuntimeServices.NormalizeArrayIndex(soundData, (int)soundIndex.x)].appliedScales[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, (int)soundIndex.x)].appliedScales, (int)soundIndex.y)].foregroundGroupIndexes[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, (int)soundIndex.x)].appliedScales[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, (int)soundIndex.x)].appliedScales, (int)soundIndex.y)].foregroundGroupIndexes, k)] == soundDataIndex)
                    {
                        soundData[RuntimeServices.NormalizeArrayIndex(soundData, (int)soundIndex.x)].appliedScales[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, (int)soundIndex.x)].appliedScales, (int)soundIndex.y)].values[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, (int)soundIndex.x)].appliedScales[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, (int)soundIndex.x)].appliedScales, (int)soundIndex.y)].values, k)] = 1f;
                    }
                    k++;
                }
                soundData[RuntimeServices.NormalizeArrayIndex(soundData, (int)soundIndex.x)].soundFadeSpeed = soundFadeSpeed;
            }
            j++;
        }
        soundData[RuntimeServices.NormalizeArrayIndex(soundData, soundDataIndex)].backgroundSounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, soundDataIndex)].backgroundSounds, backgroundIndex)].appliedVolumeScale = 1f;
        j = 0;
        while (j < soundData[RuntimeServices.NormalizeArrayIndex(soundData, soundDataIndex)].backgroundSounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, soundDataIndex)].backgroundSounds, backgroundIndex)].sounds.Length)
        {
            backgroundedSound = soundData[RuntimeServices.NormalizeArrayIndex(soundData, soundDataIndex)].backgroundSounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, soundDataIndex)].backgroundSounds, backgroundIndex)].sounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, soundDataIndex)].backgroundSounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, soundDataIndex)].backgroundSounds, backgroundIndex)].sounds, j)];
            soundIndex = GetSoundIndex(backgroundedSound);
            if (soundIndex != new Vector2((float)-1, (float)-1))
            {
                float[] filteredValues = new float[0];
                int[] filteredIndexes = new int[0];
                k = 0;
                while (k < soundData[RuntimeServices.NormalizeArrayIndex(soundData, (int)soundIndex.x)].appliedScales[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, (int)soundIndex.x)].appliedScales, (int)soundIndex.y)].values.Length)
                {
                    // Example: values [0.55, 0.1, 1, 0.5] tagged [3, 3, 5, 5]. Restoring group 3
                    // first gives [1, 1, 1, 0.5], and filtering keeps only [0.5] with tag [5],
                    // because the 1 pushed by group 5 is dropped as well.
                    if (soundData[RuntimeServices.NormalizeArrayIndex(soundData, (int)soundIndex.x)].appliedScales[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, (int)soundIndex.x)].appliedScales, (int)soundIndex.y)].values[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, (int)soundIndex.x)].appliedScales[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, (int)soundIndex.x)].appliedScales, (int)soundIndex.y)].values, k)] != 1f)
                    {
                        filteredValues = (float[])RuntimeServices.AddArrays(typeof(float), filteredValues, new float[]{soundData[RuntimeServices.NormalizeArrayIndex(soundData, (int)soundIndex.x)].appliedScales[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, (int)soundIndex.x)].appliedScales, (int)soundIndex.y)].values[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, (int)soundIndex.x)].appliedScales[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, (int)soundIndex.x)].appliedScales, (int)soundIndex.y)].values, k)]});
                        filteredIndexes = (int[])RuntimeServices.AddArrays(typeof(int), filteredIndexes, new int[]{soundData[RuntimeServices.NormalizeArrayIndex(soundData, (int)soundIndex.x)].appliedScales[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, (int)soundIndex.x)].appliedScales, (int)soundIndex.y)].foregroundGroupIndexes[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, (int)soundIndex.x)].appliedScales[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, (int)soundIndex.x)].appliedScales, (int)soundIndex.y)].foregroundGroupIndexes, k)]});
                    }
                    k++;
                }
                // The arrays are replaced only when something was filtered out, so a source with
                // no factor equal to 1 keeps its arrays as they are.
                if (filteredValues.Length != soundData[RuntimeServices.NormalizeArrayIndex(soundData, (int)soundIndex.x)].appliedScales[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, (int)soundIndex.x)].appliedScales, (int)soundIndex.y)].values.Length)
                {
                    soundData[RuntimeServices.NormalizeArrayIndex(soundData, (int)soundIndex.x)].appliedScales[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, (int)soundIndex.x)].appliedScales, (int)soundIndex.y)].values = filteredValues;
                    soundData[RuntimeServices.NormalizeArrayIndex(soundData, (int)soundIndex.x)].appliedScales[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, (int)soundIndex.x)].appliedScales, (int)soundIndex.y)].foregroundGroupIndexes = filteredIndexes;
                }
            }
            j++;
        }
    }

    /// <summary>
    /// Returns the group index in x and the sound index in y for the first group whose sounds array
    /// contains the source. Returns (-1, -1) when no group contains it. Background-only sources are
    /// not looked up here.
    /// </summary>
    public virtual Vector2 GetSoundIndex(AudioSource sound)
    {
        int j = default(int);
        int k = default(int);
        j = 0;
        while (j < soundData.Length)
        {
            k = 0;
            while (k < soundData[RuntimeServices.NormalizeArrayIndex(soundData, j)].sounds.Length)
            {
                if (soundData[RuntimeServices.NormalizeArrayIndex(soundData, j)].sounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, j)].sounds, k)] == sound)
                {
                    // Indexes are stored as floats in a Vector2, and callers cast them back with
                    // (int). A float holds every integer up to 16,777,216 exactly, so group and
                    // sound indexes survive the round trip.
                    return new Vector2((float)j, (float)k);
                }
                k++;
            }
            j++;
        }
        return new Vector2((float)-1, (float)-1);
    }
    
    /// <summary>
    /// Returns true when every layer set in layerMask is also set in universe. An empty layerMask
    /// also returns true. While cameraManager is missing, no layer is tested, so the result is
    /// always true.
    /// </summary>
    public virtual bool IsLayerMaskSection(LayerMask layerMask, LayerMask universe)
    {
        int j = default(int);
        j = 0;
        // The loop tests all 32 layers a LayerMask can hold, one at a time through cameraManager.
        // Example: layerMask {8} with universe {0, 8} returns true, while {8, 9} with {8} returns
        // false at layer 9.
        while (j < 32)
        {
            if ((bool)k.cameraManager && k.cameraManager.IsLayerOnLayerMask(j, layerMask))
            {
                bool onUniverse = true;
                if (!k.cameraManager.IsLayerOnLayerMask(j, universe))
                {
                    onUniverse = false;
                }
                if (!onUniverse)
                {
                    return false;
                }
            }
            j++;
        }
        return true;
    }
    
    public virtual string LayerMaskToString(LayerMask layerMask)
    {
        // Example: a mask with layers named Alpha and Beta gives "{ Alpha Beta }", and an empty
        // mask gives "{ }".
        string mask = "{ ";
        int j = default(int);
        j = 0;
        while (j < 32)
        {
            if ((bool)k.cameraManager && k.cameraManager.IsLayerOnLayerMask(j, layerMask))
            {
                mask = RuntimeServices.op_Addition(mask, RuntimeServices.op_Addition(LayerMask.LayerToName(j), " "));
            }
            j++;
        }
        mask = RuntimeServices.op_Addition(mask, "}");
        return mask;
    }
    
    /// <summary>
    /// When an external file at the given URL finishes loading, the matching sources take their
    /// current volume as the target and restart from 0. Music fades in slowly (0.1) and other audio
    /// at the normal speed (0.5).
    /// </summary>
    public virtual void OnExternalLoaded(object[] @params)
    {
        int j = default(int);
        int x = default(int);
        // The first parameter is the loaded URL. A non-string value is converted by the Boo
        // runtime's Coerce, and an empty params array throws at this index.
        object _url = @params[RuntimeServices.NormalizeArrayIndex(@params, 0)];
        if (!(_url is string))
        {
            _url = (string)RuntimeServices.Coerce(_url, typeof(string));
        }
        string url = (string)_url;
        // fileUrl and path are reassigned for each external source before they are used, so these
        // initial values never reach the comparison.
        string fileUrl = string.Empty;
        string path = string.Empty;
        j = 0;
        while (j < soundData.Length)
        {
            x = 0;
            while (x < soundData[RuntimeServices.NormalizeArrayIndex(soundData, j)].sounds.Length)
            {
                // Only sources in a group's sounds, missingSounds included, are checked.
                // GetComponent returns null for a source without ExternalAudio, and that source is
                // skipped.
                ExternalAudio externalAudio = (ExternalAudio)soundData[RuntimeServices.NormalizeArrayIndex(soundData, j)].sounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, j)].sounds, x)].GetComponent(typeof(ExternalAudio));
                if (externalAudio)
                {
                    if (externalAudio.type == ExternalAudioType.Music)
                    {
                        // One fixed music file name resolves from the external music directory.
                        // Any other music name resolves from the service directory.
                        if (kUtils.StringsEqual(externalAudio.fileName, "music.ogg"))
                        {
                            path = RuntimeServices.op_Addition(RuntimeServices.op_Addition(kConstants.DIRECTORY_EXTERNAL_MUSIC, "/"), externalAudio.fileName);
                        }
                        else
                        {
                            path = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(kConstants.DIRECTORY_SERVICE_MODIFIED, "/"), kConstants.DIRECTORY_SERVICE_MUSIC), "/"), externalAudio.fileName);
                        }
                    }
                    else
                    {
                        // Audio-type external sources resolve from the external audio directory,
                        // whatever their file name.
                        path = RuntimeServices.op_Addition(RuntimeServices.op_Addition(kConstants.DIRECTORY_EXTERNAL_AUDIO, "/"), externalAudio.fileName);
                    }
                    // For a multilanguage source the current language id is passed, so only the
                    // URL for that language can match.
                    if (externalAudio.multilanguage)
                    {
                        fileUrl = k.dataSource.GetFileUrl(path, kData.language.id);
                    }
                    else
                    {
                        fileUrl = k.dataSource.GetFileUrl(path);
                    }
                    // The URL comparison passes a third argument of true, which other calls to
                    // StringsEqual here do not.
                    if (kUtils.StringsEqual(fileUrl, url, true))
                    {
                        // On Update's next pass for a source with a real clip, desiredSoundVolumes
                        // is recomputed from originalSoundVolumes and the visibility and ducking
                        // factors, and the fade from 0 heads toward that value.
                        soundData[RuntimeServices.NormalizeArrayIndex(soundData, j)].desiredSoundVolumes[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, j)].desiredSoundVolumes, x)] = soundData[RuntimeServices.NormalizeArrayIndex(soundData, j)].sounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, j)].sounds, x)].volume;
                        soundData[RuntimeServices.NormalizeArrayIndex(soundData, j)].sounds[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, j)].sounds, x)].volume = (float)0;
                        if (externalAudio.type == ExternalAudioType.Music)
                        {
                            // The speed is set for the whole group, so its other sources also fade
                            // at 0.1 until Update resets it.
                            soundData[RuntimeServices.NormalizeArrayIndex(soundData, j)].soundFadeSpeed = 0.1f;
                        }
                        else
                        {
                            // Audio sets the group to the normal speed of 0.5, which also ends any
                            // slowed fade already running on that group.
                            soundData[RuntimeServices.NormalizeArrayIndex(soundData, j)].soundFadeSpeed = 0.5f;
                        }
                        // Setting this to 0 keeps Update's change check from treating the zeroed
                        // volume as a new base volume.
                        soundData[RuntimeServices.NormalizeArrayIndex(soundData, j)].currentSoundVolumes[RuntimeServices.NormalizeArrayIndex(soundData[RuntimeServices.NormalizeArrayIndex(soundData, j)].currentSoundVolumes, x)] = 0;
                    }
                }
                x++;
            }
            j++;
        }
    }
    
    public virtual void Main()
    {
    }
    
}
