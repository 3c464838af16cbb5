using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// One component for three roles chosen by collisionType: a falling meteor that kills on contact, a
/// fallen piece that blocks and fades, and a wall that blocks sideways.
/// </summary>
public class TyrannoCollisionDetector : MonoBehaviour {

    public TyrannoCharacterController character;
    [HideInInspector]
    private Collider collider;
    private BoxCollider boxCollider;
    public bool isLanded = false;
    public bool isSpawning = false;
    public bool isDestroyable = false;
    public ParticleSystem meteorParticle;
    public GameObject cinder;

    public enum CollisionType
    {
        Meteor,
        BoxColl,
        Wall
    };

    private const string METEORTAG = "meteor";
    private const string BOXCOLL = "boxcoll";
    private const string WALL = "wall";
    public CollisionType collisionType;

    public float explosionVolume = 1.0f;

    /// <summary>
    /// Lets a meteor that killed the player be returned to the pool once its explosion has
    /// finished.
    /// </summary>
    private bool isKilledPlayer;

    private TyrannoGameManager gameManager;

    private Vector2 this2DPosition;
    private Vector2 head2DPosition;
    private Vector2 body2DPosition;
    
    private float headSize;
    private float bodySize;

    private float distanceFromHead;
    private float distanceFromBody;

    /// <summary>
    /// Counts only while the game is playing, so a paused game also pauses cooling and fading.
    /// </summary>
    private float timeSinceSpawn = 0f;
    private Color dyingColor;
    private float animSpeed;
    private Color cinderCoolingColor;

    private Animation thisAnimation;
    private MeshRenderer thisMeshRenderer;
    private SpriteRenderer thisSpriteRenderer;
    private AnimateOwnSprite thisAos;
    private SpriteRenderer cinderSpriteRenderer;
	private AudioSource particleAudioSource;

    /// <summary>
    /// Every reuse from the pool starts not yet due for return.
    /// </summary>
    void OnEnable()
    {
        isDestroyable = false;
    }

    // Use this for initialization
    void Start()
    {
        character = FindObjectOfType<TyrannoCharacterController>();
        gameManager = TyrannoGameManager.current;
        this2DPosition = new Vector2(0, 0);
        head2DPosition = new Vector2(0, 0);
        body2DPosition = new Vector2(0, 0);
        if (CollisionType.Meteor == collisionType)
        {
            collider = gameObject.GetComponent<MeshCollider>();
            // Each meteor gets its own random animation speed, stored so it can be restored after
            // a pause.
            animSpeed = 1f + Random.Range(gameManager.animSpeedModifierMin, gameManager.animSpeedModifierMax);

            foreach (AnimationState state in GetComponent<Animation>())
            {
                state.speed = animSpeed;
            }
			thisAnimation = GetComponent<Animation>();
            thisMeshRenderer = GetComponent<MeshRenderer>();
            particleAudioSource = meteorParticle.GetComponent<AudioSource>();
        }
        else if (CollisionType.BoxColl == collisionType)
        {
            boxCollider = gameObject.GetComponent<BoxCollider>();
            thisSpriteRenderer = GetComponent<SpriteRenderer>();
            thisAos = GetComponent<AnimateOwnSprite>();
            cinderSpriteRenderer = cinder.GetComponent<SpriteRenderer>();

		} else if (CollisionType.Wall == collisionType)
		{
			boxCollider = gameObject.GetComponent<BoxCollider>();
	
		}

		//Get the character's head and body transform to compare
        headSize = character.head.localScale.x * character.head.gameObject.GetComponent<SphereCollider>().radius;
        bodySize = character.body.localScale.x * character.body.gameObject.GetComponent<SphereCollider>().radius;
    }

    // Update is called once per frame
    void Update()
    {
        //Constantly updating the Z and Y position values of 2d vector positions
        this2DPosition.x = transform.position.z;
        this2DPosition.y = transform.position.y;

		//Constantly updating the Z and Y position values of 2d vector positions
        head2DPosition.x = character.head.position.z;
        head2DPosition.y = character.head.position.y;

		//Constantly updating the Z and Y position values of 2d vector positions
        body2DPosition.x = character.body.position.z;
        body2DPosition.y = character.body.position.y;

		//Calculating distances from current vector position:
        distanceFromBody = Vector2.Distance(this2DPosition, body2DPosition);
        distanceFromHead = Vector2.Distance(this2DPosition, head2DPosition);


        // A hit is two circles overlapping in the z-y plane, using head or body radius against the
        // meteor's centre.
        if(CollisionType.Meteor == collisionType)
        {
            //If the collider is currently enabled (made like this for easier pooling) and the character is not already dead
            if (collider.enabled && !character.isDead)
            {
                //If the distance from the character's centers is less or equal to their sizes.
                if (distanceFromHead <= headSize || distanceFromBody <= bodySize)
                {
                    //Disabling the animation and hiding the meteor
					thisAnimation.enabled = false;
                    thisMeshRenderer.enabled = false;

                    //Enable the meteor hit explosion
                    meteorParticle.gameObject.SetActive(true);
					particleAudioSource.volume = explosionVolume;
                    //Change character's death flag to true
                    character.isDead = true;

                    //Update flag that the meteor killed the player
                    isKilledPlayer = true;

                    // Called once, since character.isDead then stops any other meteor from
                    // hitting.
                    gameManager.PauseGameWhenPlayerDead();

                }
            }

            //If the meteorite has reached the ground level
            if (isLanded && !isSpawning)
            {
                //50% chance to have a fallen meteor
                if (Random.Range(0, 1.0f) > .5f)
                {
                    //Check if the meteor is not too far from the edges of the screen
                    if (Camera.main.WorldToScreenPoint(transform.position).x > (0 - Screen.width) && Camera.main.WorldToScreenPoint(transform.position).x < (2 * Screen.width))
                    {
                        Spawn(transform.position);
                    }
                }
                //Update flag to not accept any more spawns (helpful for rogue meteorites)
                isSpawning = true;

            }
        }
        else if (CollisionType.BoxColl == collisionType)
        {

            if (boxCollider.enabled) {
            
				//If the collider is close enough on horizontal side to a character's body (right side)
                if (distanceFromBody <= bodySize + transform.localScale.z && character.foot.transform.position.y <= this2DPosition.y + transform.localScale.y  && body2DPosition.x < this2DPosition.x)
                {
                    //If the collider of the blocker is not added to the "right" list check list, add it
                    if (!character.blockingObjectsFromRight.Contains(this.gameObject))
                        character.blockingObjectsFromRight.Add(this.gameObject);

                } else if (distanceFromHead <= headSize + transform.localScale.z && character.foot.transform.position.y <= this2DPosition.y && head2DPosition.x < this2DPosition.x)
                {
                    //If the collider of the blocker is not added to the "right" list check list, add it
                    if (!character.blockingObjectsFromRight.Contains(this.gameObject))
                        character.blockingObjectsFromRight.Add(this.gameObject);
                }
                else
                {
                    //If the collider of the blocker is in the list already but the positions are not overlapping anymore remove it
                    if (character.blockingObjectsFromRight.Contains(this.gameObject))
                        character.blockingObjectsFromRight.Remove(this.gameObject);

                }

				//If the collider is close enough on horizontal side to a character's body (left side)
                if (distanceFromBody <= bodySize + transform.localScale.z && character.foot.transform.position.y <= this2DPosition.y + transform.localScale.y && body2DPosition.x > this2DPosition.x)
                {
                    //If the collider of the blocker is not added to the "left" list check list, add it
                    if (!character.blockingObjectsFromLeft.Contains(this.gameObject))
                        character.blockingObjectsFromLeft.Add(this.gameObject);

                }
                else if (distanceFromHead <= headSize + transform.localScale.z && character.foot.transform.position.y <= this2DPosition.y  && head2DPosition.x > this2DPosition.x)
                {
                    //If the collider of the blocker is not added to the "left" list check list, add it
                    if (!character.blockingObjectsFromLeft.Contains(this.gameObject))
                        character.blockingObjectsFromLeft.Add(this.gameObject);
                }
                else
                {
                    //If the collider of the blocker is in the list already but the positions are not overlapping anymore remove it
                    if (character.blockingObjectsFromLeft.Contains(this.gameObject))
                        character.blockingObjectsFromLeft.Remove(this.gameObject);
                }

				//If the collider is close enough on vertical side to a character's body to be able to jump above or stand on and in the same line as the character
                if (Mathf.Abs(transform.position.y - character.foot.transform.position.y) <= transform.localScale.y + 1f && character.foot.transform.position.z >= transform.position.z - (transform.localScale.z + 1.0f) && character.foot.transform.position.z <= transform.position.z + (transform.localScale.z + 1.0f)) 
                {
                    //if the collider of the blocker is not added to the "below" list check list, add it
					if (!character.blockingObjectsFromBelow.Contains (this.gameObject)) {
						character.blockingObjectsFromBelow.Add(this.gameObject);
					}

				} else {
					//Else if the character is escaping the block, remove it from the below list
                    if (character.blockingObjectsFromBelow.Contains(this.gameObject)) {
                        character.blockingObjectsFromBelow.Remove(this.gameObject);
                    }
                }
            }

            if (gameManager.isPlaying)
            {
				// Read every frame so the fade starts from the sprite's current alpha.
				dyingColor = thisSpriteRenderer.color;

                //Begin cooling, timer counting
                timeSinceSpawn += Time.deltaTime;

                // The cinder fades after meteoriteCoolsAfter seconds, by one alpha unit per
                // second, so a full cinder is gone in about a second.
                if (cinder != null && timeSinceSpawn >= gameManager.meteoriteCoolsAfter) 
                {
                    if (cinderSpriteRenderer.color.a > 0)
                    {
                        cinderCoolingColor = cinderSpriteRenderer.color;
                        cinderCoolingColor.a -= Time.deltaTime;
                        cinderSpriteRenderer.color = cinderCoolingColor;
                    }

                }

                if (cinder != null)
                {
                    if (cinderSpriteRenderer.color.a <= 0)
                    {
                        cinder.SetActive(false);
                    }
                }

                // After meteoriteDiesAfter the piece plays its own sprite animation; only when
                // that is done does it stop blocking and fade out.
                if (timeSinceSpawn >= gameManager.meteoriteDiesAfter)
                {
                    thisAos.enabled = true;
                    if (thisAos.isDone) {
                        boxCollider.enabled = false;

						// The collider is off, so the checks above no longer run; the piece has to
						// remove itself from the lists.
						ClearFromBlockingLists();
                        dyingColor.a -= Time.deltaTime;
                        thisSpriteRenderer.color = dyingColor;
                    }
                    if (dyingColor.a <= 0)
                    {
                        isDestroyable = true;
                    }

                }
            }
        }
        else if (CollisionType.Wall == collisionType)
        {
			//If the collider is close enough on horizontal side to a character's body (right side)
            if (distanceFromBody <= bodySize + transform.localScale.z + boxCollider.size.x && body2DPosition.x < this2DPosition.x)
            {
				//If the collider of the blocker is not added to the "right" list check list, add it
                if (!character.blockingObjectsFromRight.Contains(this.gameObject))
                    character.blockingObjectsFromRight.Add(this.gameObject);

            }
            else if (distanceFromHead <= headSize + transform.localScale.z + boxCollider.size.x && head2DPosition.x < this2DPosition.x)
            {
				//If the collider of the blocker is not added to the "right" list check list, add it
                if (!character.blockingObjectsFromRight.Contains(this.gameObject))
                    character.blockingObjectsFromRight.Add(this.gameObject);
            }
            else
            {
				//If the collider of the blocker is in the list already but the positions are not overlapping anymore remove it
                if (character.blockingObjectsFromRight.Contains(this.gameObject))
                    character.blockingObjectsFromRight.Remove(this.gameObject);

            }

			//If the collider is close enough on horizontal side to a character's body (left side)
            if (distanceFromBody <= bodySize + transform.localScale.z + boxCollider.size.x && body2DPosition.x > this2DPosition.x)
            {
				//If the collider of the blocker is not added to the "left" list check list, add it
                if (!character.blockingObjectsFromLeft.Contains(this.gameObject))
                    character.blockingObjectsFromLeft.Add(this.gameObject);

            }
            else if (distanceFromHead <= headSize + transform.localScale.z + boxCollider.size.x && head2DPosition.x > this2DPosition.x)
            {
				//If the collider of the blocker is not added to the "left" list check list, add it
                if (!character.blockingObjectsFromLeft.Contains(this.gameObject))
                    character.blockingObjectsFromLeft.Add(this.gameObject);
            }
            else
            {
				//If the collider of the blocker is in the list already but the positions are not overlapping anymore remove it
                if (character.blockingObjectsFromLeft.Contains(this.gameObject))
                    character.blockingObjectsFromLeft.Remove(this.gameObject);

            }
		}
			
		//Check for desyncs
		if (isKilledPlayer && !meteorParticle.isPlaying)
        {
            isDestroyable = true;
        }

        //Return the object to the pool once it can be destroyed
        if (isDestroyable)
        {
            if (CollisionType.Meteor == collisionType)
            {
				thisAnimation.Stop();
                // A meteor's pooled object is its parent, so the parent is deactivated.
                transform.parent.gameObject.SetActive(false);
				//Re-enabling the animation and the renderer for the next use
				thisAnimation.enabled = true;
                thisMeshRenderer.enabled = true;
                meteorParticle.gameObject.SetActive(false);
				// Killing hits play at explosionVolume; the next use starts back at 0.15.
				particleAudioSource.volume = 0.15f;
                isKilledPlayer = false;
                isSpawning = false;
            }
            else if (CollisionType.BoxColl == collisionType)
            {
                // Deactivated first, then reset so it comes back cooling again with a full cinder
                // and a working collider.
                gameObject.SetActive(false);
                timeSinceSpawn = 0;
                boxCollider.enabled = true;
                thisAos.Reset();
                thisAos.enabled = false;
                dyingColor.a = 1;
                thisSpriteRenderer.color = dyingColor;
                if (cinder != null)
                {
                    cinderCoolingColor.a = 1;
                    cinderSpriteRenderer.color = cinderCoolingColor;
                    cinder.SetActive(true);
                }
                ClearFromBlockingLists();
            }
            isDestroyable = false;
        }

        //Updating animation speed according to the stop and start of the game
        if (gameManager.isPlaying)
        {
            if (thisAnimation != null) {
                foreach (AnimationState state in GetComponent<Animation>())
                {
                    state.speed = animSpeed;
                }
            }
        }
        else
        {
            if (thisAnimation != null) {
                foreach (AnimationState state in GetComponent<Animation>())
                {
                    state.speed = 0;
                }
            }
        }
    }

    /// <summary>
    /// Must run whenever a piece stops blocking, or the character stays stuck against it.
    /// </summary>
    public void ClearFromBlockingLists()
    {
        if (character.blockingObjectsFromAbove.Contains(this.gameObject))
            character.blockingObjectsFromAbove.Remove(this.gameObject);

        if (character.blockingObjectsFromRight.Contains(this.gameObject))
            character.blockingObjectsFromRight.Remove(this.gameObject);

        if (character.blockingObjectsFromBelow.Contains(this.gameObject))
            character.blockingObjectsFromBelow.Remove(this.gameObject);


        if (character.blockingObjectsFromLeft.Contains(this.gameObject))
            character.blockingObjectsFromLeft.Remove(this.gameObject);
    }

    /// <summary>
    /// Places a pooled piece at y=1 under the landing point, turned -90 degrees about y; does
    /// nothing when the pool is used up.
    /// </summary>
    public void Spawn(Vector3 spawnPosition) {
        GameObject box = ObjectPooler.current.GetPooledFallenMeteorite();
        if (box == null)
            return;

        Vector3 position = spawnPosition;
        position.y = 1;

        Quaternion rotation = Quaternion.Euler(0, -90, 0);

        box.transform.position = position;
        box.transform.rotation = rotation;
        box.SetActive(true);

    }
}
