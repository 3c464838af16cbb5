using UnityEngine;

public class AnimateOwnSprite : MonoBehaviour {

	#region Public Vars
	public Sprite[] sprites;
	public float duration;
	public bool isDone = false;		// if animation done
	#endregion
	
	#region Private Vars
	private SpriteRenderer spriteRenderer;
	private float timeBetweenSprites;	// how long one sprite stays between ticks
	private int currentSprite;
	private float timeSpent;			// how long animation has been going
	private Color originalColor;		// the original color
	#endregion

	void Start () {
		
		// get sprite renderer
		spriteRenderer = GetComponent<SpriteRenderer>();
		originalColor = spriteRenderer.color;

		// calculate time between each sprite tick
		timeBetweenSprites = duration / sprites.Length;

	}

	void FixedUpdate () {
		// if we haven't show all the sprites already
		if(currentSprite < sprites.Length-1)
		{
			// update how much time this animation has used
			timeSpent+=Time.deltaTime;

			// if we've used up the time for this tick
			if(timeSpent >= timeBetweenSprites)
			{
				// Time beyond the tick is dropped rather than carried over.
				timeSpent = 0f;
				currentSprite++;
			}
		}

		// if this is the last sprite
		if(currentSprite == sprites.Length-1)
		{
			// we are done
			isDone = true;
		}

		// update the sprite
		spriteRenderer.sprite = sprites[currentSprite];
	}

	/// <summary>
	/// Reset
	/// </summary>
	public void Reset(){
		currentSprite = 0;
		spriteRenderer.sprite = sprites[0];
		spriteRenderer.color = originalColor;
		timeSpent = 0;
		isDone = false;
	}
}
