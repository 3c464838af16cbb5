/*
 * Moves a character forward by the horizontal motion of whichever foot is lower, and plays a
 * footstep sound and particles each time the lower foot changes. Awake collects every transform
 * under this object as a bone and finds the assigned feet. If either foot is unassigned, Update
 * calls RealTimeSetup every frame to choose the feet from bone names and the lowest heights seen
 * so far. Awake also clones one pair of audio sources per footstep type. On each foot change,
 * SeekZone raycasts downward to pick the zone, and with it the sounds and particles, and then
 * StepSound plays them. The script runs in edit mode, but Awake stops early there and Update does
 * nothing unless playing.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class CharacterWalk : MonoBehaviour
{
    public Animation anim;
    public GameObject leftFoot;
    public GameObject rightFoot;
    public AnimationClip walkClip;
    public float footstepVolume = 0.5f;
    public float stepDampening = 8;

    /// <summary>
    /// When false, steps are still tracked and sounded, but the character's position is left alone;
    /// SetMoveCharacter sets this.
    /// </summary>
    private bool moveCharacter = true;
    /// <summary>
    /// Smoothed per-frame forward distance. It eases toward the anchor foot's horizontal motion and
    /// is added along the character's forward axis.
    /// </summary>
    private float stepMagnitude = 0;

    private bool realTimeSetup = false;
    /// <summary>
    /// RealTimeSetup looks for these substrings in bone names; the spaces mean a name must hold the
    /// letter with a space on each side.
    /// </summary>
    private string leftToken = " L ";
    private string rightToken = " R ";

    /// <summary>
    /// A step of 0 means the left foot is planted and 1 the right. lastStep starts at -1, so the
    /// first foot Update sees counts as a new step.
    /// </summary>
    private int step = -1;
    private int lastStep = -1;

    /// <summary>
    /// The foot treated as planted, and its position last frame; its horizontal displacement drives
    /// movement.
    /// </summary>
    private GameObject anchorObject;
    private Vector3 anchorStartPosition;

    /// <summary>
    /// Indices into bones; each stays -1 until that foot is found.
    /// </summary>
    private int leftFootId = -1;
    private float leftLowestY = Mathf.Infinity;

    private int rightFootId = -1;
    private float rightLowestY = Mathf.Infinity;

    /// <summary>
    /// All transforms under this object, in GetComponentsInChildren order, with each bone's lowest
    /// world Y seen so far; the Y array is sized only when realtime setup is on.
    /// </summary>
    private GameObject[] bones = new GameObject[0];
    private float[] boneLowestYs = new float[0];

    private FootstepHandler compFootstepHandler;
    /// <summary>
    /// Footstep type index chosen by SeekZone, used to index the per-type sound and offset arrays.
    /// lastZone starts at -1, so the first SeekZone always rebuilds the particle lists.
    /// </summary>
    private int currentZone;
    private int lastZone = -1;

    /// <summary>
    /// Playback volume is the current zone type's footstepsVolume times volumeScale. volumeScale
    /// eases toward footstepVolume and drops to 0 while another animation is active.
    /// </summary>
    private float footstepsVolume = 1;
    private float volumeScale = 0.5f;

    private AudioSource leftFootSound;
    private AudioSource rightFootSound;

    /// <summary>
    /// One entry per footstep type, matching compFootstepHandler.footstepTypes by index; types with
    /// no sounds leave null entries.
    /// </summary>
    private AudioSource[] leftFootSounds = new AudioSource[0];
    private AudioSource[] rightFootSounds = new AudioSource[0];

    private float[] leftFootSoundOffsets = new float[0];
    private float[] rightFootSoundOffsets = new float[0];

    private CharacterPathManager characterPathManager;
    private Component[] particleComponents;
    private ParticleSystem particleComponent;

    private ParticleSystem[] leftFootParticles = new ParticleSystem[0];
    private ParticleSystem[] rightFootParticles = new ParticleSystem[0];

    private AudioManager audioManager;

    /// <summary>
    /// Returns a new array one longer with the item appended and leaves the input unchanged, so
    /// callers must reassign. Each call copies the whole array.
    /// </summary>
    private static T[] AddItem<T>(T[] array, T item)
    {
        T[] result = new T[array.Length + 1];
        System.Array.Copy(array, result, array.Length);
        result[array.Length] = item;
        return result;
    }

    /// <summary>
    /// First lowers each bone's recorded Y to its current height if it is below. Then, for each
    /// side, it picks the token-matching bone whose recorded Y beats the best so far. Feet are
    /// assigned only once both sides have a match. Example: left bones at lowest 0.10 and 0.05 make
    /// the second one the left foot.
    /// </summary>
    public virtual void RealTimeSetup()
    {
        float boneLowestY;
        int b;

        // Bounded by both lengths because boneLowestYs is sized only when realtime setup is on.
        for (b = 0; b < bones.Length && b < boneLowestYs.Length; b++)
        {
            boneLowestY = bones[b].transform.position.y;

            if (boneLowestYs[b] > boneLowestY)
                boneLowestYs[b] = boneLowestY;
        }

        for (b = 0; b < bones.Length && b < boneLowestYs.Length; b++)
        {
            boneLowestY = boneLowestYs[b];

            if (bones[b].name.IndexOf(leftToken) > -1 && boneLowestY < leftLowestY)
            {
                leftLowestY = boneLowestY;
                leftFootId = b;
            }

            if (bones[b].name.IndexOf(rightToken) > -1 && boneLowestY < rightLowestY)
            {
                rightLowestY = boneLowestY;
                rightFootId = b;
            }
        }

        if (leftFootId > -1 && rightFootId > -1)
        {
            if (leftFootId > -1)
                leftFoot = bones[leftFootId];

            if (rightFootId > -1)
                rightFoot = bones[rightFootId];
        }
    }

    /// <summary>
    /// Looks up the path manager, audio manager, Animation and walk clip in both modes; everything
    /// after the play-mode check needs play mode.
    /// </summary>
    public virtual void Awake()
    {
        characterPathManager = (CharacterPathManager) GetComponent(typeof(CharacterPathManager));
        audioManager = (AudioManager) FindObjectOfType(typeof(AudioManager));

        if (!anim)
        {
            if (GetComponent<Animation>())
                anim = GetComponent<Animation>();
        }

        // With no walk clip set, the Animation's default clip is used.
        if (!walkClip)
        {
            if (anim)
            {
                if (anim.clip)
                    walkClip = anim.clip;
            }
        }

        if (Application.isPlaying == false)
            return;

        // GetComponentsInChildren includes this object's own transform, so the root is among the
        // bones as well.
        Component[] traArray = gameObject.GetComponentsInChildren(typeof(Transform));

        bones = new GameObject[0];

        foreach (Transform tra in traArray)
        {
            bones = AddItem(bones, tra.gameObject);

            // Stores the bone index of each assigned foot, because Update reads the feet through
            // bones[leftFootId] and bones[rightFootId].
            if (bones[bones.Length - 1] == leftFoot)
                leftFootId = bones.Length - 1;

            if (bones[bones.Length - 1] == rightFoot)
                rightFootId = bones.Length - 1;
        }

        // A missing foot turns on per-frame detection. Recorded lows start at infinity so that the
        // first frame's heights become the lowest.
        if (!leftFoot || !rightFoot)
            realTimeSetup = true;

        if (realTimeSetup)
        {
            leftLowestY = Mathf.Infinity;
            rightLowestY = Mathf.Infinity;

            boneLowestYs = new float[bones.Length];

            for (var b = 0; b < boneLowestYs.Length; b++)
                boneLowestYs[b] = Mathf.Infinity;
        }

        // The handler type is resolved by name, and the scene search runs only if that type is
        // found.
        System.Type footstepH = System.Type.GetType("FootstepHandler");

        if (footstepH != null)
            compFootstepHandler = (FootstepHandler) FindObjectOfType(footstepH);

        if (compFootstepHandler)
        {
            leftFootSounds = new AudioSource[compFootstepHandler.footstepTypes.Length];
            rightFootSounds = new AudioSource[compFootstepHandler.footstepTypes.Length];

            leftFootSoundOffsets = new float[compFootstepHandler.footstepTypes.Length];
            rightFootSoundOffsets = new float[compFootstepHandler.footstepTypes.Length];

            // For each type that has sounds, the left source clones sounds[0]. The right source
            // clones sounds[1] if there is one, or else the left clone. Offsets work the same way:
            // left takes soundOffsets[0], and right takes [1] or falls back to [0]. Example: one
            // sound with offsets {0.2} gives both feet a copy that starts 0.2 s in.
            for (var b = 0; b < compFootstepHandler.footstepTypes.Length; b++)
            {
                if (compFootstepHandler.footstepTypes[b].sounds.Length > 0)
                {
                    if (audioManager != null)
                        leftFootSounds[b] = audioManager.GetClone(compFootstepHandler.footstepTypes[b].sounds[0], "footstep_L_" + b);
                    else
                    {
                        leftFootSounds[b] = (AudioSource) Instantiate(compFootstepHandler.footstepTypes[b].sounds[0]);
                        leftFootSounds[b].gameObject.name = "footstep_L_" + b;
                    }

                    if (compFootstepHandler.footstepTypes[b].soundOffsets.Length > 0)
                    {
                        leftFootSoundOffsets[b] = compFootstepHandler.footstepTypes[b].soundOffsets[0];

                        if (compFootstepHandler.footstepTypes[b].soundOffsets.Length > 1)
                            rightFootSoundOffsets[b] = compFootstepHandler.footstepTypes[b].soundOffsets[1];
                        else
                            rightFootSoundOffsets[b] = compFootstepHandler.footstepTypes[b].soundOffsets[0];
                    }

                    if (compFootstepHandler.footstepTypes[b].sounds.Length > 1)
                    {
                        if (audioManager != null)
                            rightFootSounds[b] = audioManager.GetClone(compFootstepHandler.footstepTypes[b].sounds[1], "footstep_R_" + b);
                        else
                        {
                            rightFootSounds[b] = (AudioSource) Instantiate(compFootstepHandler.footstepTypes[b].sounds[1]);
                            rightFootSounds[b].gameObject.name = "footstep_R_" + b;
                        }
                    }
                    else
                    {
                        if (audioManager != null)
                            rightFootSounds[b] = audioManager.GetClone(leftFootSounds[b], "footstep_R_" + b);
                        else
                        {
                            rightFootSounds[b] = (AudioSource) Instantiate(leftFootSounds[b]);
                            rightFootSounds[b].gameObject.name = "footstep_R_" + b;
                        }
                    }

                    // Parented to the character at its origin; StepSound later moves each source
                    // to the foot that stepped.
                    leftFootSounds[b].transform.parent = transform;
                    leftFootSounds[b].transform.localPosition = Vector3.zero;
                    rightFootSounds[b].transform.parent = transform;
                    rightFootSounds[b].transform.localPosition = Vector3.zero;
                }
            }
        }
    }

    public virtual void AddBlockObject(Transform @object, float distance, bool ignoreYDistance)
    {
    }

    /// <summary>
    /// Compares by reference and returns false for an empty array.
    /// </summary>
    public virtual bool IsClipInArray(AnimationClip clip, AnimationClip[] array)
    {
        foreach (AnimationClip c in array)
        {
            if (c == clip)
                return true;
        }

        return false;
    }

    public virtual void Update()
    {
        // Movement is applied to the path manager's character transform when there is one, and
        // otherwise to this transform.
        Transform characterTransform = null;

        if (characterPathManager)
            characterTransform = characterPathManager.characterTransform;
        else
            characterTransform = transform;

        if (Application.isPlaying)
        {
            if (realTimeSetup)
                RealTimeSetup();

            // Draws the skeleton in the scene view, one line from each bone to its parent,
            // skipping this object.
            for (var b = 0; b < bones.Length; b++)
            {
                if (bones[b].transform.parent && bones[b] != gameObject)
                    Debug.DrawLine(bones[b].transform.position, bones[b].transform.parent.position, new Color(1, 1, 1, 0.5f));
            }

            // Any other enabled animation state sets lastStep to -1 and volumeScale to 0. The
            // lower foot then counts as a new step this frame, and its sound starts from a scale
            // near zero.
            if (anim && walkClip)
            {
                foreach (AnimationState state in anim)
                {
                    if (state.name != walkClip.name && state.enabled)
                    {
                        lastStep = - 1;
                        volumeScale = 0;

                        break;
                    }
                }
            }

            if (leftFoot && rightFoot)
            {
                // With t equal to deltaTime, the scale closes about 1/60 of the gap per frame at
                // 60 fps.
                volumeScale = Mathf.Lerp(volumeScale, footstepVolume, Time.deltaTime);

                // The foot with the smaller world Y is the planted anchor; a tie goes to the right
                // foot.
                if (bones[leftFootId].transform.position.y < bones[rightFootId].transform.position.y)
                {
                    step = 0;
                    anchorObject = leftFoot;
                }
                else
                {
                    step = 1;
                    anchorObject = rightFoot;
                }

                // A time scale of zero pauses step tracking and movement.
                if (anchorObject && (Time.timeScale > 0))
                {
                    // On a foot change, the start position is reset so this frame's delta is zero,
                    // then the zone is chosen and the sound played.
                    if (lastStep != step)
                    {
                        anchorStartPosition = anchorObject.transform.position;

                        lastStep = step;

                        SeekZone(anchorObject.transform.position);
                        StepSound(anchorObject);
                    }

                    // Height is dropped. Example: anchor motion of (0.03, 0.01, -0.04) gives a
                    // magnitude of 0.05.
                    Vector3 delta = anchorObject.transform.position - anchorStartPosition;
                    delta.y = 0;

                    // Eases at rate deltaTime × stepDampening; with the default of 8 at 60 fps,
                    // about 0.13 of the gap closes per frame.
                    stepMagnitude = Mathf.Lerp(stepMagnitude, delta.magnitude, Time.deltaTime * stepDampening);

                    // A magnitude is never negative, so any motion of the planted foot pushes the
                    // character along its own forward axis.
                    if (moveCharacter)
                        characterTransform.position += characterTransform.forward * stepMagnitude;

                    if (characterPathManager)
                    {
                        // When the moved transform is this object's parent, local rotation is
                        // cleared and then world X and Z are zeroed. This leaves only the parent's
                        // yaw.
                        if (characterPathManager.characterTransform != transform)
                        {
                            if (characterPathManager.characterTransform == transform.parent)
                            {
                                transform.localEulerAngles = Vector3.zero;

                                float ea1x = 0;
                                Vector3 eulerAnglesX = transform.eulerAngles;
                                eulerAnglesX.x = ea1x;
                                transform.eulerAngles = eulerAnglesX;

                                float ea1z = 0;
                                Vector3 eulerAnglesZ = transform.eulerAngles;
                                eulerAnglesZ.z = ea1z;
                                transform.eulerAngles = eulerAnglesZ;
                            }
                        }
                    }

                    // The start is reset every frame, so delta measures per-frame motion rather
                    // than motion since the foot was planted.
                    anchorStartPosition = anchorObject.transform.position;
                    // Debug rays are scaled by 100 so that small per-frame distances can be seen.
                    Debug.DrawLine(characterTransform.position, characterTransform.position + characterTransform.forward * delta.magnitude * 100, Color.red);
                    Debug.DrawLine(characterTransform.position, characterTransform.position + characterTransform.forward * stepMagnitude * 100, Color.blue);
                }
            }
        }
    }

    /// <summary>
    /// Casts an infinite ray straight down and keeps only hits carrying a FootstepCollider. It
    /// reads the FootstepZone from each collider's parent and clamps the zone layer to 0–9. For
    /// each layer it keeps the nearest hit's zoneTypeID. Only layer 0 changes currentZone, so a
    /// layer of 12 counts as 9 and is ignored. With no layer-0 hit, the previous zone stays.
    /// </summary>
    public virtual void SeekZone(Vector3 stepPosition)
    {
        Ray stepRay = new Ray();
        stepRay.origin = stepPosition;
        stepRay.direction = new Vector3(0, -1, 0);

        float[] zoneMagnitudes = new float[10];
        int[] zoneIds = new int[10];

        int z;

        for (z = 0; z < zoneIds.Length; z++)
        {
            zoneIds[z] = -1;
            zoneMagnitudes[z] = Mathf.Infinity;
        }

        RaycastHit[] hits = Physics.RaycastAll(stepRay, Mathf.Infinity);

        for (z = 0; z < hits.Length; z++)
        {
            if (hits[z].collider.gameObject.GetComponent(typeof(FootstepCollider)))
            {
                int layer = Mathf.Clamp((hits[z].collider.transform.parent.GetComponent(typeof(FootstepZone)) as FootstepZone).layer, 0, zoneIds.Length - 1);

                if (Vector3.Distance(stepRay.origin, hits[z].point) < zoneMagnitudes[layer])
                {
                    zoneMagnitudes[layer] = Vector3.Distance(stepRay.origin, hits[z].point);
                    zoneIds[layer] = (hits[z].collider.transform.parent.GetComponent(typeof(FootstepZone)) as FootstepZone).zoneTypeID;
                }
            }
        }

        if (compFootstepHandler)
        {
            for (z = 0; z < zoneIds.Length; z++)
            {
                if (zoneIds[z] > -1)
                {
                    if (z == 0)
                    {
                        currentZone = zoneIds[z];
                        footstepsVolume = compFootstepHandler.footstepTypes[zoneIds[z]].footstepsVolume;
                    }
                }
            }
        }

        // The selected sources change only when the zone indexes into the per-type arrays.
        if (currentZone > -1 && currentZone < leftFootSounds.Length)
        {
            leftFootSound = leftFootSounds[currentZone];
        }

        if (currentZone > -1 && currentZone < rightFootSounds.Length)
        {
            rightFootSound = rightFootSounds[currentZone];
        }

        // On a zone change, the particle lists are rebuilt from the particle systems under the
        // selected source objects.
        if (currentZone != lastZone)
        {
            if (leftFootSound != null)
            {
                particleComponents = leftFootSound.gameObject.GetComponentsInChildren(typeof(ParticleSystem));
                leftFootParticles = new ParticleSystem[0];

                foreach (Component c in particleComponents)
                    leftFootParticles = AddItem(leftFootParticles, c as ParticleSystem);
            }

            if (rightFootSound != null)
            {
                particleComponents = rightFootSound.gameObject.GetComponentsInChildren(typeof(ParticleSystem));
                rightFootParticles = new ParticleSystem[0];

                foreach (Component c in particleComponents)
                    rightFootParticles = AddItem(rightFootParticles, c as ParticleSystem);
            }
        }

        lastZone = currentZone;
    }

    /// <summary>
    /// Needs the footstep handler. The left foot uses the left set, and any other anchor the right
    /// set. Each source is moved to the foot, given the zone volume times volumeScale, seeked to
    /// its offset and played. Particles emit one each, even when no clip plays.
    /// </summary>
    public virtual void StepSound(GameObject anchorObject)
    {
        if (compFootstepHandler)
        {
            if (anchorObject == leftFoot)
            {
                if (leftFootSound)
                {
                    if (leftFootSound.clip)
                    {
                        leftFootSound.transform.parent = transform;

                        leftFootSound.transform.position = leftFoot.transform.position;

                        leftFootSound.volume = footstepsVolume * volumeScale;
                        leftFootSound.time = leftFootSoundOffsets[currentZone];
                        leftFootSound.Play();
                    }
                }

                for (var f = 0; f < leftFootParticles.Length; f++)
                    leftFootParticles[f].Emit(1);
            }
            else
            {
                if (rightFootSound)
                {
                    if (rightFootSound.clip)
                    {
                        rightFootSound.transform.parent = transform;

                        rightFootSound.transform.position = rightFoot.transform.position;

                        rightFootSound.volume = footstepsVolume * volumeScale;
                        rightFootSound.time = rightFootSoundOffsets[currentZone];
                        rightFootSound.Play();
                    }
                }

                for (var f = 0; f < rightFootParticles.Length; f++)
                    rightFootParticles[f].Emit(1);
            }
        }
    }

    public virtual void SetMoveCharacter(bool _moveCharacter)
    {
        moveCharacter = _moveCharacter;
    }
}
