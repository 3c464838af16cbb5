/*
 * Runs a chariot race: the player clicks a cart under the menu camera, a start sign plays on that
 * cart's camera, and every cart then follows a path animation whose speed Update sets each frame.
 * On the player's cart, horses come due for attention in turn. A horse that is due turns red and
 * drags gameSuccessRate toward -1 until it is clicked, which whips it and later resets the rate to
 * speedBoost. The smoothed rate adds to that cart's speed and camera FOV. Requests arrive through
 * the overridden hooks or as flags polled by Update, and end-line crossings by the player's cart
 * drive a counter animation and then the win or lose sign.
 */
using System;
using LitJson;
using Boo.Lang;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class RaceLogicCircusMaximus : Logic
{
    /// <summary>
    /// This is the value gameSuccessRate is reset to on a whip or at race start, and also its upper
    /// clamp in Update.
    /// </summary>
    public float speedBoost = 0.05f;
    public float[] difficultyBoostSpeeds;
    public bool[] difficulty;
    /// <summary>
    /// Target speed bonus for the player's cart. Update clamps it between -0.25 and speedBoost, and
    /// it falls toward -1 while a due horse is left unattended.
    /// </summary>
    public float gameSuccessRate = 1F;
    /// <summary>
    /// Smoothed copy of gameSuccessRate, eased at 2.5 × deltaTime per frame. This is the value
    /// actually added to the player cart's speed and FOV.
    /// </summary>
    public float gameSuccessRateAprox = 1F;
    public float gameSuccesRateDropSpeed = 0.5F;
    /// <summary>
    /// Index into carts of the player's cart, or -1 when none is chosen. Every player-only branch
    /// checks it against carts.Length.
    /// </summary>
    public int playerIndex = -1;
    /// <summary>
    /// Parallel to horseAttentionTimes and to the player cart's horses array, and sized when a race
    /// starts.
    /// </summary>
    public bool[] horseAttentionNeeded = new bool[0];
    /// <summary>
    /// Time.time at which each horse starts needing attention. Mathf.Infinity means that horse
    /// never comes due.
    /// </summary>
    public float[] horseAttentionTimes = new float[0];
    public float horseAttentionIntervalMin = 4;
    public float horseAttentionIntervalMax = 10;
    public float raceStartTime;
    public float raceCountDownTime = 3;
    public CartRaceData[] carts = new CartRaceData[0];
    public float randomStableSoundIntervalMin = 2;
    public float randomStableSoundIntervalMax = 6;
    public int randomStableSoundIndex;
    /// <summary>
    /// Time.time after which the next idle stable sound may be picked.
    /// </summary>
    public float randomStableSoundTime;
    public AnimationClip animOstorStop;
    public AnimationClip animOstorStart;
    public AnimationClip[] animOstorCsapas;
    public GameObject animatedSign;
    public AnimationClip animatedSignStart;
    public AnimationClip animatedSignWin;
    public AnimationClip animatedSignLoose;
    public AudioSource[] animatedSignWinSounds;
    public AudioSource[] animatedSignLooseSounds;
    public Light animatedSignLight;
    public bool startSignsAnimation;
    public bool animateWin;
    public bool animateLoose;
    public bool debugEnd;
    public bool sounds;
    public float maxVolume = 1;
    public AudioSource ostorSound;
    /// <summary>
    /// Set by a whip click. Update clears it once the whip sound has ended or is past 0.7 s.
    /// </summary>
    private bool ostorozas;
    public AnimationClip kocsiStart;
    public AnimationClip kocsiStop;
    public AnimationClip loStart;
    public AnimationClip loStop;
    public bool startRace;
    public bool stopRace;
    public bool playerSelect;
    public Animation animDelfin;
    public AnimationClip[] animDelfinClips;
    public GameObject endLine;
    /// <summary>
    /// Counts the player cart's end-line crossings in the current race. It picks the counter clip
    /// and triggers the result on the last crossing.
    /// </summary>
    public int endLineReach;
    public Camera menuCamera;
    public RaceInfoWindowCircusMaximus infoWindow;
    public GameObject horseCollider;
    /// <summary>
    /// Read from the first cart's camera in Awake. FOV changes in Update are offsets from this
    /// value.
    /// </summary>
    private float defaultPlayerFOV = 50;
    private float currentPlayerFOV = 50;

    public override void DoEnterLogic(bool needReset)
    {
        base.DoEnterLogic(needReset);        
        PlayerSelect();
    }

    public override void DoExitLogic(bool needReset)
    {
        base.DoExitLogic(needReset);
        ResetRace();
    }

    public override void DoContinueLogic()
    {
        base.DoContinueLogic();

        PlayerSelect();
    }

    public override void DoGetCurrentQuestion() { base.DoGetCurrentQuestion(); }
    public override void DoStartCurrentQuestion() { base.DoStartCurrentQuestion(); }

    public override void Start() {base.Start();}
    public override void ResetLogic() {base.ResetLogic();}
    public override void ResetData() {base.ResetData();}
    public override void ResetWindows() {base.ResetWindows();}

    public override void PlayerSelect()
    {
        // Cancels pending delayed cart starts and sign sounds, so none of them fires after the
        // reset.
        StopAllCoroutines();
        playerIndex = -1;
        
        ResetRace();
        ResetSigns();

        if (k.cameraManager.GetCurrentCamera().GetComponent<Camera>() != menuCamera)
            k.cameraManager.Switch(menuCamera.gameObject.name);

        infoWindow.Show();        
    }

    public override void SetRaceVolume(float to) { maxVolume = to; }

    public override void DoClick(params object[] ps)
    {
        // Expects the clicked GameObject as the first argument and forwards its Collider. Objects
        // without a collider are ignored.
        GameObject clickedObject = (GameObject)ps[0];
        if (clickedObject && clickedObject.GetComponent<Collider>()) {
            DoClick(clickedObject.GetComponent<Collider>());
        }
    }

    public override void DoClick(Collider collider)
    {
        int i = 0, j = 0;

        //Ha még nincs választása a játékos
        if (k.cameraManager.GetCurrentCamera().GetComponent<Camera>() == menuCamera)
        for (i = 0; i < carts.Length; i++) {
            // Cart selection only happens while the menu camera is current. Clicking a cart's menu
            // object makes that cart the player's.
            if (carts[i].menuClickObject == collider)
            {
                playerIndex = i;
                (carts[i].camera.GetComponent<kCameraControl>() as kCameraOrbit).animatedTarget = false;
                // Matches to the cart's camera. Its orbit target stays static until the race start
                // sets animatedTarget back to true.
                k.cameraManager.Match(carts[i].camera.name, true);
                raceStartTime = Time.time + raceCountDownTime;
                startSignsAnimation = true;
                infoWindow.Hide();

                // The start sign is attached to the player's camera at its origin, turned 180° to
                // face it.
                animatedSign.transform.parent = carts[playerIndex].camera.transform;
                animatedSign.transform.localPosition = new Vector3(0, 0, 0);
                animatedSign.transform.localRotation = Quaternion.Euler(0, 180, 0);
                Animation animAnimatedSign = (Animation)animatedSign.GetComponentInChildren(typeof(Animation));
                animAnimatedSign.clip = animatedSignStart;
                // The sign is played and then frozen at frame 0 with speed 0. Update sets the
                // speed to 1 once the camera stops flying, and requests the race start when the
                // clip passes 3 s.
                animAnimatedSign.Play();
                animAnimatedSign[animAnimatedSign.clip.name].time = 0;
                animAnimatedSign[animAnimatedSign.clip.name].speed = 0;

                startRace = false;
            }
        }

        //Ha már van választása a játékosnak
        if (playerIndex > -1 && playerIndex < carts.Length)
        {
            for (i = 0; i < horseAttentionNeeded.Length; i++)
            {
                // Matches when the clicked collider's grandparent is this horse, which fits the
                // colliders Awake instantiates under each horse mesh. It only matches while that
                // horse is flagged as due.
                if (collider.transform.parent.parent == carts[playerIndex].horses[i].transform && horseAttentionNeeded[i])
                {
                    // Integer Random.Range excludes 4, so one index in 0–3 gets a due time a
                    // random interval ahead. Every other horse gets Infinity, so at most one horse
                    // is scheduled.
                    int horseIndex = UnityEngine.Random.Range(0, 4);

                    for (j = 0; j < horseAttentionNeeded.Length; j++)
                    {
                        if (j == horseIndex)
                            horseAttentionTimes[j] = Time.time + UnityEngine.Random.Range(horseAttentionIntervalMin, horseAttentionIntervalMax);
                        else
                            horseAttentionTimes[j] = Mathf.Infinity;
                    }

                    // The whip sound and strike clip start only when this horse's strike clip
                    // isn't already set, so repeated clicks don't restart them.
                    if (carts[playerIndex].animOstor.clip != animOstorCsapas[i])
                    {
                        ostorSound.Play();
                        carts[playerIndex].animOstor.clip = animOstorCsapas[i];
                        carts[playerIndex].animOstor.Play();
                    }

                    ostorozas = true;
                }

            }
        }



    }

    public override void ResetParticles()
    {
        GameObject fogObject;
        Component[] particles;

        //Köd kiürítése
        fogObject = GameObject.Find("verseny_pivot");
        // Clears the live legacy particles under the object named verseny_pivot, if that object
        // exists.
        if (fogObject)
        {
            particles = fogObject.GetComponentsInChildren(typeof(ParticleEmitter));
            foreach (ParticleEmitter emitter in particles)
            {
                emitter.ClearParticles();
            }
        }

    }

    public override void ResetRace()
    {
        int i, j;

        startRace = false;
        

        ResetParticles();

        raceStartTime = 0;

        // Holds the counter animation's first clip on its last frame by setting its time to the
        // clip length and its speed to 0.
        animDelfin.clip = animDelfinClips[0];
        animDelfin[animDelfin.clip.name].time = animDelfin[animDelfin.clip.name].length;
        animDelfin[animDelfin.clip.name].speed = 0;
        animDelfin.Play();

        for (i = 0; i < carts.Length; i++)
        {
            // StopCart clears running and standing. The zero-length crossfades then snap the cart,
            // horses and whip straight to their stop poses.
            StopCart(carts[i]);

            carts[i].animKocsi.CrossFade(kocsiStop.name, 0);
            carts[i].animLo.CrossFade(loStop.name, 0);
            carts[i].animOstor.CrossFade(animOstorStop.name, 0);

            // Rewinds the cart's path animation to the start and freezes it there.
            carts[i].animation[carts[i].animation.clip.name].time = 0;
            carts[i].animation[carts[i].animation.clip.name].speed = 0;

            // Restores the colours captured in Awake, undoing any red attention marking.
            for (j = 0; j < carts[i].horses.Length; j++)
                carts[i].horses[j].GetComponent<Renderer>().material.color = carts[i].horseColors[j];

        }

        infoWindow.Hide();

    }

    public override void ResetSigns()
    {
        startSignsAnimation = false;
        animateWin = false;
        animateLoose = false;
        Animation animAnimatedSign = (Animation)animatedSign.GetComponentInChildren(typeof(Animation));
        // Rewinds whichever clip the sign currently holds and samples it, so frame 0 shows even
        // though nothing is playing.
        animAnimatedSign[animAnimatedSign.clip.name].time = 0;
        animAnimatedSign.Sample();
    }

    public override void Awake()
    {
		base.Awake();

        // Three difficulty slots, with only the middle one set.
        difficulty = new bool[3];
        difficulty[1] = true;
        endLineReach = 0;
        animDelfin.clip = animDelfinClips[0];
        animDelfin[animDelfin.clip.name].time = animDelfin[animDelfin.clip.name].length;
        animDelfin[animDelfin.clip.name].speed = 0;
        animDelfin.Play();
        defaultPlayerFOV = carts[0].camera.fieldOfView;

        for (int i = 0; i < carts.Length; i++){
            carts[i].sound.Stop();

            // Hides the menu click object's renderer. DoClick still compares against its collider.
            carts[i].menuClickObject.GetComponent<Renderer>().enabled = false;

            carts[i].animKocsi.clip = kocsiStop;
            carts[i].animLo.clip = loStop;
            carts[i].animOstor.clip = animOstorStop;
            carts[i].animOstor.Play();
            carts[i].animKocsi.Play();
            carts[i].animLo.Play();

            ((ParticleEmitter)carts[i].animation.GetComponentInChildren(typeof(ParticleEmitter))).emit = false;

            carts[i].animation[carts[i].animation.clip.name].speed = 0;
            carts[i].sound.volume = 0;

            // Mirrors desiredSpeed around 1: for example, desiredSpeed 0.8 gives endSpeed 1.2.
            // Update blends toward this value as the race progresses.
            carts[i].endSpeed = 1 + (1 - carts[i].desiredSpeed);

            // Marks the cart as idle at the start. Update's braking logic and the stable sounds
            // read this flag.
            carts[i].standing = true;
            playerIndex = -1;


            // The horse lists are rebuilt from empty. Each skinned mesh under the horse animation
            // whose name contains horse_mesh gets an instantiated horseCollider at its origin and
            // is appended to horses. Its current material colour is stored at the same index in
            // horseColors.
            carts[i].horses = new GameObject[0];
            carts[i].horseColors = new Color[0];

            Component[] rendererer = carts[i].animLo.gameObject.GetComponentsInChildren(typeof(SkinnedMeshRenderer));

            foreach (SkinnedMeshRenderer render in rendererer)
            {
                if (render.gameObject.name.IndexOf("horse_mesh") > -1)
                {
                    GameObject horseCollider2 = (GameObject)Instantiate(horseCollider);
                    horseCollider2.transform.parent = render.transform;
                    horseCollider2.transform.localPosition = Vector3.zero;
                    horseCollider2.transform.localRotation = Quaternion.identity;

                    // AddArrays returns a new concatenated array, so both arrays grow by one
                    // element per horse found.
                    carts[i].horses = (GameObject[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(GameObject), carts[i].horses, new GameObject[]{ render.gameObject });
                    carts[i].horseColors = (Color[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(Color), carts[i].horseColors, new Color[] { render.material.color });
                }
            }

        }

    }

    public override void StopRace()
    {
        playerIndex = -1;
        startRace = false;
        playerSelect = false;

        ResetRace();
        ResetSigns();

        // Coroutines are stopped after the reset, which cancels any pending StartCart and
        // PlaySound calls.
        StopAllCoroutines();

    }

    public override void StartRace()
    {        
        StopAllCoroutines();
        // With playerIndex -1, the race starts on the next Update with no player cart. Every cart
        // runs on its own speeds, and no attention checks run.
        playerIndex = -1;
        startRace = true;
    }

    public override void StopCart(CartRaceData cart)
    {
        // Both flags false is the braking state. Update slows the cart down and sets standing once
        // its speed drops under 0.01.
        cart.standing = false;
        cart.running = false;
    }
    public override void StartCart(CartRaceData cart) { StartCoroutine(StartCart(cart, 0)); }
    public override IEnumerator StartCart(CartRaceData cart, float wait)
    {
        yield return new WaitForSeconds(wait);

        // This only starts playback. Update sets the path speed every frame while the cart is
        // running.
        cart.animation.Play();
        if (cart.sound) cart.sound.Play();
        if (cart.standingSound) cart.standingSound.Stop();
        // 0.6 s crossfades into the running clips for the cart, horses and whip.
        cart.animKocsi.CrossFade(kocsiStart.name, 0.6F);
        cart.animLo.CrossFade(loStart.name, 0.6F);
        cart.animOstor.CrossFade(animOstorStart.name, 0.6F);

        // The vagta state starts at speed 1. Update then eases it toward the path speed.
        cart.animLo["vagta"].speed = 1F;

        ((ParticleEmitter)cart.animation.GetComponentInChildren(typeof(ParticleEmitter))).emit = true;

        // Once running is true, Update takes over speed control.
        cart.running = true;
        cart.standing = false;
    }

    public override void EndLineEnter(Collider collider)
    {

        for (int i = 0; i < carts.Length; i++)
        {
            // A collider needs a parent and a grandparent, and the grandparent must be the player
            // cart's animation object. Crossings by other carts are ignored.
            if (!collider.transform.parent)
                return;

            if (!collider.transform.parent.parent)            
                return;

            if (carts[i].animation.gameObject == collider.transform.parent.parent.gameObject && i == playerIndex) {

                // Before the last crossing, the counter clip for this crossing plays backwards
                // from its end. For example, with 4 clips, crossings 0–2 play clips 0–2 and
                // crossing 3 decides the race.
                if (endLineReach > -1)
                if (endLineReach < animDelfinClips.Length - 1)
                {
                    animDelfin.clip = animDelfinClips[endLineReach];
                    animDelfin[animDelfin.clip.name].time = animDelfin[animDelfin.clip.name].length;
                    animDelfin[animDelfin.clip.name].speed = -1;
                    animDelfin.Play();
                }
                else
                {
                    // The leader is the cart with the largest played fraction of its path clip.
                    // Ties, or all carts at zero, leave cart 0 as the leader.
                    float i3 = 0;
                    int w = 0;


                    for (int i2 = 0; i2 < carts.Length; i2++)
                        if (carts[i2].animation[carts[i2].animation.clip.name].time / carts[i2].animation[carts[i2].animation.clip.name].length > i3)
                        {
                            i3 = carts[i2].animation[carts[i2].animation.clip.name].time / carts[i2].animation[carts[i2].animation.clip.name].length;
                            w = i2;
                        }
                        
                    if (w == playerIndex) animateWin = true;
                    else animateLoose = true;
	            
                    //Playbeck logika
                    if (playerIndex > -1 && playerIndex < carts.Length) {
                        if (animateWin || animateLoose)
                        {
                            Animation animAnimatedSign = (Animation)animatedSign.GetComponentInChildren(typeof(Animation));
                            // Unfreezes the sign if the start setup left it at speed 0.
                            if (animAnimatedSign[animAnimatedSign.clip.name].speed == 0) animAnimatedSign[animAnimatedSign.clip.name].speed = 1;
                            if (animateWin)
                            {                                
                                animAnimatedSign.clip = animatedSignWin;
                                // A random sound from the array starts through PlaySound after a
                                // random delay of up to 0.5 s.
                                StartCoroutine(PlaySound(animatedSignWinSounds[(int)Mathf.Floor(UnityEngine.Random.Range(0, animatedSignWinSounds.Length))], UnityEngine.Random.Range(0,0.5F)));
                            }
                            else
                            {
                                animAnimatedSign.clip = animatedSignLoose;
                                StartCoroutine(PlaySound(animatedSignWinSounds[(int)Mathf.Floor(UnityEngine.Random.Range(0, animatedSignWinSounds.Length))], UnityEngine.Random.Range(0,0.25F)));
                                StartCoroutine(PlaySound(animatedSignLooseSounds[(int)Mathf.Floor(UnityEngine.Random.Range(0, animatedSignLooseSounds.Length))], UnityEngine.Random.Range(0,0.5F)));
                            }

                            animAnimatedSign.Play();
                            animAnimatedSign[animAnimatedSign.clip.name].time = 0;

                        }
                    }
                }
                
                // Counted after the check, so the first crossing uses index 0.
                endLineReach++;

            }
        }

    }


    public override IEnumerator PlaySound(AudioSource sound, float wait)
    {
        yield return new WaitForSeconds(wait);

        sound.Play();
    }

    public override void Update()
    {
        bool b = true;        

		base.Update();

        if (playerSelect) {
            PlayerSelect();
            playerSelect = false;
        }

        int i;

        //input
        if (ostorozas)
        if (!ostorSound.isPlaying ||
            ostorSound.isPlaying && ostorSound.time > 0.7f)
        {
            // Runs once the whip sound has ended or passed 0.7 s. It restores the bonus and clears
            // every attention flag, while the next horse's due time was already set in DoClick.
            gameSuccessRate = speedBoost;

            ostorozas = false;
            for (i = 0; i < horseAttentionNeeded.Length; i++)
                horseAttentionNeeded[i] = false;
        }

        

        //Verseny
        if (playerIndex > -1 && playerIndex < carts.Length) {

            // FOV widens by 30° per unit of the smoothed bonus: 0.05 adds 1.5°, and -0.25 narrows
            // it by 7.5°. Lerp by deltaTime eases the camera toward that target.
            currentPlayerFOV = defaultPlayerFOV + gameSuccessRateAprox * 30;
            carts[playerIndex].camera.fieldOfView = Mathf.Lerp(carts[playerIndex].camera.fieldOfView, currentPlayerFOV, Time.deltaTime);

            // Keeps the whip animating by replaying the start or stop clip, depending on whether
            // the cart runs.
            if (!carts[playerIndex].animOstor.isPlaying) {
                if (carts[playerIndex].running) carts[playerIndex].animOstor.clip = animOstorStart;
                else carts[playerIndex].animOstor.clip = animOstorStop;
                carts[playerIndex].animOstor.Play();
            }

            if (debugEnd) {
                // Simulates an end-line crossing using the collider of the first Rigidbody under
                // the player cart's animation object.
                EndLineEnter(((Rigidbody)carts[playerIndex].animation.gameObject.GetComponentInChildren(typeof(Rigidbody))).GetComponent<Collider>());
                debugEnd = false;
            }
            
            Animation animAnimatedSign = (Animation)animatedSign.GetComponentInChildren(typeof(Animation));
            // Because b is true, this tests startSignsAnimation. The sign waits while the camera
            // is still flying in.
            if (startSignsAnimation == b &&
                !k.cameraManager.GetCurrentCamera().IsFlying())
            {
                if (animAnimatedSign[animAnimatedSign.clip.name].speed == 0) animAnimatedSign[animAnimatedSign.clip.name].speed = 1;
                if (!animAnimatedSign.isPlaying) {                    
                    animAnimatedSign.Play();
                    animAnimatedSign[animAnimatedSign.clip.name].time = 0;                    
                }
            }

            // Once the sign clip passes 3 s, the race start is requested and the sign stops
            // driving it.
            if (animAnimatedSign[animAnimatedSign.clip.name].time > 3 && startSignsAnimation)
            {
                startRace = true;
                startSignsAnimation = false;
            }
        }

        // The race start waits until the camera has finished flying. ResetRace first puts every
        // cart back at the start.
        if (startRace && !playerSelect && !k.cameraManager.GetCurrentCamera().IsFlying())
        {

            ResetRace();

            

            gameSuccessRate = speedBoost;
            endLineReach = 0;
            animDelfin.clip = animDelfinClips[0];
            animDelfin.Play();

            for (i = 0; i < carts.Length; i++)
            {
                // The smoothed speed starts from 0, so each cart accelerates in.
                carts[i].desiredSpeedAprox = 0;
                
                if (i == playerIndex)
                {
                    // The attention arrays follow the player cart's horse count. With no player
                    // cart, they keep their previous size.
                    horseAttentionNeeded = new bool[carts[i].horses.Length];
                    horseAttentionTimes = new float[carts[i].horses.Length];
                    
                }
                
                // A random ±0.1 on the final speed, which Update applies only to non-player carts.
                carts[i].endSpeedOffset = UnityEngine.Random.Range(-0.1F, 0.1F);
                (carts[i].camera.GetComponent<kCameraControl>() as kCameraOrbit).animatedTarget = true;

                // Path and vagta speeds are zeroed so nothing moves before StartCart runs after
                // its random 0–0.5 s delay.
                carts[i].animation[carts[i].animation.clip.name].speed = 0;
                carts[i].animLo["vagta"].speed = 0;
                StartCoroutine(StartCart(carts[i], UnityEngine.Random.Range(0,0.5F)));
            }

            // Same scheduling as in DoClick: one index in 0–3 gets a due time, and the rest get
            // Infinity.
            int horseIndex = UnityEngine.Random.Range(0, 4);            

            for (i = 0; i < horseAttentionNeeded.Length; i++)
                if (i == horseIndex)
                    horseAttentionTimes[i] = Time.time + UnityEngine.Random.Range(horseAttentionIntervalMin, horseAttentionIntervalMax);
                else
                    horseAttentionTimes[i] = Mathf.Infinity;


            startRace = false;

        }

        if (stopRace) {
            StopRace();
            stopRace = false;
        }

        // Smooths the bonus first, then clamps its target to the range -0.25 to speedBoost. The
        // failure Lerp below can dip under -0.25 until the next frame's clamp.
        gameSuccessRateAprox = Mathf.Lerp(gameSuccessRateAprox, gameSuccessRate, Time.deltaTime * 2.5F);
		if (gameSuccessRate > speedBoost) gameSuccessRate = speedBoost;
		if (gameSuccessRate < -0.25F) gameSuccessRate = -0.25F;

        if (playerIndex > -1 && playerIndex < carts.Length) {
            bool failed = false;
            // A horse past its due time is flagged. While the cart runs, flagged horses are tinted
            // red and pull the bonus toward -1 at deltaTime × gameSuccesRateDropSpeed. Otherwise
            // they get their stored colour back.
            for (i = 0; i < horseAttentionTimes.Length; i++)
			{
                if (horseAttentionTimes[i] < Time.time)
                    horseAttentionNeeded[i] = true;
                
                if (horseAttentionNeeded[i] && carts[playerIndex].running)
				{
					failed = true;
					carts[playerIndex].horses[i].GetComponent<Renderer>().material.color = Color.red;
				}
				else
                    carts[playerIndex].horses[i].GetComponent<Renderer>().material.color = carts[playerIndex].horseColors[i];
			}
			if (failed) gameSuccessRate = Mathf.Lerp(gameSuccessRate, -1, Time.deltaTime * gameSuccesRateDropSpeed);
        }


		for (i = 0; i < carts.Length; i++) {

            // A cart marked both running and standing is started again through StartCart.
            if (carts[i].running && carts[i].standing) {
                StartCart(carts[i]);
                carts[i].standing = false;
            }

            if (carts[i].running) {
                carts[i].desiredSpeedAprox = Mathf.Lerp(carts[i].desiredSpeedAprox, carts[i].desiredSpeed, Time.deltaTime*2);
                // Speed blends from the smoothed desiredSpeed toward endSpeed, plus the offset for
                // non-player carts, weighted by cart 0's played fraction. The player's cart also
                // adds the smoothed bonus. For example, with desiredSpeed 0.8, endSpeed 1.2 and
                // cart 0 halfway, speed is 1.0, plus 0.05 for the player.
                carts[i].animation[carts[i].animation.clip.name].speed = Mathf.Lerp(carts[i].desiredSpeedAprox, carts[i].endSpeed + (i != playerIndex ? carts[i].endSpeedOffset : 0),carts[0].animation[carts[0].animation.clip.name].time / carts[0].animation[carts[0].animation.clip.name].length) + (i != playerIndex ? 0 : gameSuccessRateAprox);
                // Progress as a whole percentage of the path clip.
                carts[i].animProgressPercent = (int)(carts[i].animation[carts[i].animation.clip.name].time / carts[i].animation[carts[i].animation.clip.name].length * 100);
                // Engine volume follows the speed, capped by maxVolume.
                carts[i].sound.volume = Mathf.Min(maxVolume, carts[i].animation[carts[i].animation.clip.name].speed);
                
                carts[i].animLo["vagta"].speed = Mathf.Lerp(carts[i].animLo["vagta"].speed, carts[i].animation[carts[i].animation.clip.name].speed, Time.deltaTime);
               
                
            }
            else
            {
                //Stop animációs logika
                if (!carts[i].standing)
                {
                    ((ParticleEmitter)carts[i].animation.GetComponentInChildren(typeof(ParticleEmitter))).emit = false;

                    // Braking has three bands. Between 0.01 and 0.3, the stop clips crossfade in
                    // and speed decays at 5 × deltaTime. Below 0.01, the cart is marked standing
                    // and frozen. Above 0.3, speed decays at 2.5 × deltaTime and vagta runs at
                    // twice the path speed, capped at 1.
                    if (carts[i].animation[carts[i].animation.clip.name].speed < 0.3F
                        &&
                        carts[i].animation[carts[i].animation.clip.name].speed > 0.01F) {

                        carts[i].animKocsi.CrossFade(kocsiStop.name, 0.6F);
                        carts[i].animLo.CrossFade(loStop.name, 0.6F);
                        carts[i].animOstor.CrossFade(animOstorStop.name, 0.6F);
                        carts[i].animLo["stop"].speed = 1F;
                        carts[i].sound.volume = 0;

                        carts[i].animation[carts[i].animation.clip.name].speed = Mathf.Lerp(carts[i].animation[carts[i].animation.clip.name].speed, 0, Time.deltaTime * 5);
                    }
                    else if (carts[i].animation[carts[i].animation.clip.name].speed < 0.01F)
                    {
                        carts[i].standing = true;
                        carts[i].animation[carts[i].animation.clip.name].speed = 0;
                    }
                    else
                    {
                        carts[i].animation[carts[i].animation.clip.name].speed = Mathf.Lerp(carts[i].animation[carts[i].animation.clip.name].speed, 0, Time.deltaTime*2.5F);
                        carts[i].animLo["vagta"].speed = Mathf.Clamp(carts[i].animation[carts[i].animation.clip.name].speed*2, 0, 1);
                    }
                }
                else
                    carts[i].sound.Stop();

                if (carts[i].standingSound) {                    
                    // The standing sound stays at full volume for 3 s, then fades to 0 by 4 s; for
                    // example, at 3.5 s the volume is 0.5.
                    if (carts[i].standingSound.isPlaying) {
                        UnityEngine.Debug.DrawLine(carts[i].standingSound.transform.position, carts[i].standingSound.transform.position + Vector3.up, Color.red);


                        //csökkentjük a hangerőt a 3. másodperctől 0-ig
                        carts[i].standingSound.volume = 1 - Mathf.Max(0, carts[i].standingSound.time - 3);
                    }

                    // Up to carts.Length × 3 random picks look for a standing cart, and if none is
                    // found the last pick is used. The sound only plays if that cart is standing,
                    // has a standing sound and isn't already playing it. The next attempt is
                    // scheduled between the min and max interval later.
                    if (randomStableSoundTime < Time.time) {
                        for (int ii = 0; ii < carts.Length * 3; ii++) {
                            randomStableSoundIndex = UnityEngine.Random.Range(0, carts.Length);
                            if (carts[randomStableSoundIndex].standing) {
                                break;
                            }
                        }
                        

                        if (carts[randomStableSoundIndex].standingSound &&
                            carts[randomStableSoundIndex].standing &&
                            !carts[randomStableSoundIndex].standingSound.isPlaying)
                            carts[randomStableSoundIndex].standingSound.Play();
                        randomStableSoundTime = Time.time + UnityEngine.Random.Range(randomStableSoundIntervalMin, randomStableSoundIntervalMax);
                    }
                }
            }


            
            
            
            //Ha a végéhez ér
            if (carts[i].animation[carts[i].animation.clip.name].time >= carts[i].animation[carts[i].animation.clip.name].length - 1F) {

                // Stops the cart once its path clip is within 1 s of its end, handing it over to
                // the braking logic.
                StopCart(carts[i]);


            }
         }
        
    }
}
