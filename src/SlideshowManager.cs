/*
 * Runs a looping slideshow driven by a floating queue position, which advances with time or
 * follows an Animation clip. That position picks the previous, current and next images from a
 * shuffled queue, assigns movement slots to them, and derives each slot's pan progress and the
 * cross-fade between neighbours. Every image, the transition and every movement then apply
 * themselves. Update is the only per-frame driver and also runs in edit mode, while texture
 * loading, hiding of inactive images and direction tracking happen only during play.
 * UpdateMovementQueue runs before UpdateImageQueueProgress within a frame, so slot assignment uses
 * the queue positions left from the previous frame.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class SlideshowManager : MonoBehaviour
{
	public kCameraControl		slideshowCamera;

	// ---

	[Range(0.0f, 1.0f)]
    public float				imageLeanWeight					= 0.5f;

	/// <summary>
	/// Overwritten with the screen size on every Update.
	/// </summary>
	public Vector2				screenSize						= Vector2.zero;

	// ---

	public SlideshowImageData[]	imageData						= new SlideshowImageData[0];
	/// <summary>
	/// Read without a null check by UpdateImageQueueProgress and Update, so it has to be assigned.
	/// </summary>
	public SlideshowTransitionData	transitionData;
	/// <summary>
	/// Slots that pan images. Three are needed to cover the previous, current and next images, and
	/// the progress mapping only runs when all three have one.
	/// </summary>
	public SlideshowMovementData[]	movementData					= new SlideshowMovementData[0];

	/// <summary>
	/// A permutation of the imageData indices, built once whenever it is empty.
	/// </summary>
	public int[]				imageQueue						= new int[0];

	/// <summary>
	/// Positions in imageQueue around the current one, wrapping at both ends.
	/// </summary>
	public int					previousQueueIndex				= 0;
	public int					currentQueueIndex				= 0;
	public int					nextQueueIndex					= 0;

	/// <summary>
	/// Indices into movementData of the slots holding each neighbour's image, or -1 when no slot
	/// holds it.
	/// </summary>
	public int					previousMovementIndex			= 0;
	public int					currentMovementIndex			= 0;
	public int					nextMovementIndex				= 0;

	/// <summary>
	/// Position in the queue, measured in images: the integer part selects the current image and
	/// the fraction is the progress through it.
	/// </summary>
	public float				imageQueueProgress				= 0;
	public float				animatedImageQueueProgress		= 0;
	/// <summary>
	/// Added to imageQueueProgress before wrapping, which shifts which image is current.
	/// </summary>
	[Range(0.0f, 1.0f)]
	public float				imageQueueProgressOffset		= 0;
	/// <summary>
	/// Fraction of one image's time spent cross-fading, split into half at the end of one image and
	/// half at the start of the next.
	/// </summary>
	[Range(0.0f, 1.0f)]
	public float				transitionLength				= 0.2f;

	/// <summary>
	/// Images per second when no Animation drives progress.
	/// </summary>
	public float				movementSpeed					= 0.1f;

	/// <summary>
	/// Base size around which movement zoom swings.
	/// </summary>
	public float				apparentSize					= 0.8f;

	public kText2DGlobalSettings	text2DGlobalSettings;

	public bool					printTextXml					= false;

	// ---

	private float				usedImageQueueProgress			= 0.0f;
	/// <summary>
	/// Fraction through the current image, from 0 to 1.
	/// </summary>
	private float				normalizedImageQueueProgress	= 0;
	private float				lastImageQueueProgress			= 0;

	/// <summary>
	/// +1 or -1 from the last progress change; fades only start or advance while it is +1.
	/// </summary>
	private int					movementDirection				= 1;

	private bool				transitionTime					= false;
	/// <summary>
	/// How far the fraction has passed the start of the end-of-image fade window; positive inside
	/// that window.
	/// </summary>
	private float				tanstionRemainder				= 0;
	private float				lastTanstionRemainder			= 0;
	/// <summary>
	/// True only on the frame the remainder turns positive.
	/// </summary>
	private bool				transitionActiveSwitch			= false;

	private ImageLoader			imageLoader						= null;
	private ImageLoader[]		imageLoaders					= new ImageLoader[0];
	/// <summary>
	/// One flag per loader entry, set once an image's texture has been replaced.
	/// </summary>
	private bool[]				imagesYoinked					= new bool[0];
	private string[]			imagePathChunks					= new string[0];

	public virtual void Awake()
	{
		if(Application.isPlaying)
		{

			
		}

		// Gathers the ImageLoader objects present at Awake; loaders created later are not seen.
		imageLoaders	= (ImageLoader[])FindObjectsOfType(typeof(ImageLoader));
		
	}

	/// <summary>
	/// False while the flag array is empty, so replacement keeps being attempted until the flags
	/// are sized and all set.
	/// </summary>
	public virtual bool AllImagesYoinked()
	{
		return imagesYoinked.Length > 0 && Array.TrueForAll(imagesYoinked, imageYoinked => imageYoinked);
	}

	public virtual void UpdateImageLoader()
	{		
		
		int foundImageLoaders = 0;
		for(int i = 0; i < imageLoaders.Length; i++)
		{
			// Any loader with at least as many entries as there are images qualifies, and the last
			// one found is kept.
			if(imageLoaders[i].data.Length >= imageData.Length)
			{
				imageLoader = imageLoaders[i];
				foundImageLoaders ++;
			} 
		}

		// Among several candidates an exact size match wins; if none matches exactly, the last
		// candidate stays.
		if(foundImageLoaders > 1)
		{
			for(int i = 0; i < imageLoaders.Length; i++)
			{
				if(imageLoaders[i].data.Length == imageData.Length)
				{
					imageLoader = imageLoaders[i];
				}
			}	
		}


		if(AllImagesYoinked() == false && imageLoader != null && imageLoader.data.Length > 0)
		{
			// Sized to the loader, which has at least imageData.Length entries, so index j stays
			// in range; it is recreated, and so cleared, only when that count changes.
			if(imagesYoinked.Length != imageLoader.data.Length) imagesYoinked = new bool[imageLoader.data.Length];
			imagePathChunks = new string[0];
			for(int i = 0; i < imageLoader.data.Length; i++)
			{
				if(imageLoader.data[i].image != null)
				{
					// The file name without folders and extension is the key: "a/b/photo.jpg" is
					// split on '/' to leave "photo.jpg", then split on '.' to give "photo".
					imagePathChunks = imageLoader.data[i].path.Split("/"[0]);
					if(imagePathChunks.Length > 0)
					{
						imagePathChunks = imagePathChunks[imagePathChunks.Length-1].Split("."[0]);
						if(imagePathChunks.Length > 0)
						{
							for(int j = 0; j < imageData.Length; j++)
							{
								// Replaces only images not yet replaced whose current texture name
								// equals the key.
								if(imagesYoinked[j] == false && 
								   imageData[j].material 					!= null && 
								   imageData[j].material.mainTexture 		!= null && 
								   imagePathChunks[0] == imageData[j].material.mainTexture.name && 
								   imageLoader.data[i].image != null)
								{
									
									imageData[j].image 						= (Texture2D)imageLoader.data[i].image;
									imageData[j].material.mainTexture 		= imageLoader.data[i].image;
									// Keeps the loaded texture named after the key it was matched
									// by.
									imageData[j].material.mainTexture.name 	= imagePathChunks[0];

									imagesYoinked[j] = true;
								}
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Hangs four background-coloured quads around each image renderer and registers them with
	/// AddRenderer, so they fade and toggle with the image. Each pivot sits on an image edge at
	/// ±0.5 and each quad sits another half unit outward in pivot space, so its inner edge lies on
	/// that edge. With the pivot scales, the side quads reach 10 image widths out, and the top and
	/// bottom quads reach 10 heights out and span 21 widths. Each call adds a further set.
	/// </summary>
	public virtual void CreateBorders()
	{
		GameObject	pivotRight	= null;
		GameObject	quadRight	= null;
		GameObject	pivotLeft	= null;
		GameObject	quadLeft	= null;
		GameObject	pivotTop	= null;
		GameObject	quadTop		= null;
		GameObject	pivotBottom	= null;
		GameObject	quadBottom	= null;

		
		for(int i = 0; i < imageData.Length; i ++)
		{

			pivotRight = new GameObject("pivotRight");
			pivotRight.transform.SetParent(imageData[i].renderer.transform);
			pivotRight.transform.localPosition 		= new Vector3(0.5f, 0, 0);
			pivotRight.transform.localEulerAngles 	= new Vector3(0, 0, 0);
			pivotRight.transform.localScale 		= new Vector3(10, 1, 1);

			quadRight = GameObject.CreatePrimitive(PrimitiveType.Quad);
			// The colour matches the camera background, so the quads blend in while covering
			// whatever extends past the image edge.
			quadRight.GetComponent<Renderer>().material = new Material( Shader.Find("SYDALIO | Transparent/Alphablend | Unlit/Color") );
			quadRight.GetComponent<Renderer>().material.color = slideshowCamera.GetComponent<Camera>().backgroundColor;
			quadRight.name = "quadRight";
			quadRight.transform.SetParent(pivotRight.transform);
			quadRight.transform.localPosition 		= new Vector3(0.5f, 0, 0);
			quadRight.transform.localEulerAngles 	= new Vector3(0, 0, 0);
			quadRight.transform.localScale 			= new Vector3(1, 1, 1);



			pivotLeft = new GameObject("pivotLeft");
			pivotLeft.transform.SetParent(imageData[i].renderer.transform);
			pivotLeft.transform.localPosition 		= new Vector3(-0.5f, 0, 0);
			pivotLeft.transform.localEulerAngles 	= new Vector3(0, 0, 0);
			pivotLeft.transform.localScale 			= new Vector3(10, 1, 1);

			quadLeft = GameObject.CreatePrimitive(PrimitiveType.Quad);
			quadLeft.GetComponent<Renderer>().material = new Material( Shader.Find("SYDALIO | Transparent/Alphablend | Unlit/Color") );
			quadLeft.GetComponent<Renderer>().material.color = slideshowCamera.GetComponent<Camera>().backgroundColor;
			quadLeft.name = "quadLeft";
			quadLeft.transform.SetParent(pivotLeft.transform);
			quadLeft.transform.localPosition 		= new Vector3(-0.5f, 0, 0);
			quadLeft.transform.localEulerAngles 	= new Vector3(0, 0, 0);
			quadLeft.transform.localScale 			= new Vector3(1, 1, 1);



			pivotTop = new GameObject("pivotTop");
			pivotTop.transform.SetParent(imageData[i].renderer.transform);
			pivotTop.transform.localPosition 		= new Vector3(0, 0.5f, 0);
			pivotTop.transform.localEulerAngles 	= new Vector3(0, 0, 0);
			pivotTop.transform.localScale 			= new Vector3(7, 10, 1);

			quadTop = GameObject.CreatePrimitive(PrimitiveType.Quad);
			quadTop.GetComponent<Renderer>().material = new Material( Shader.Find("SYDALIO | Transparent/Alphablend | Unlit/Color") );
			quadTop.GetComponent<Renderer>().material.color = slideshowCamera.GetComponent<Camera>().backgroundColor;
			quadTop.name = "quadTop";
			quadTop.transform.SetParent(pivotTop.transform);
			quadTop.transform.localPosition 		= new Vector3(0, 0.5f, 0);
			quadTop.transform.localEulerAngles 		= new Vector3(0, 0, 0);
			quadTop.transform.localScale 			= new Vector3(3, 1, 1);



			pivotBottom = new GameObject("pivotBottom");
			pivotBottom.transform.SetParent(imageData[i].renderer.transform);
			pivotBottom.transform.localPosition 	= new Vector3(0, -0.5f, 0);
			pivotBottom.transform.localEulerAngles 	= new Vector3(0, 0, 0);
			pivotBottom.transform.localScale 		= new Vector3(7, 10, 1);

			quadBottom = GameObject.CreatePrimitive(PrimitiveType.Quad);
			quadBottom.GetComponent<Renderer>().material = new Material( Shader.Find("SYDALIO | Transparent/Alphablend | Unlit/Color") );
			quadBottom.GetComponent<Renderer>().material.color = slideshowCamera.GetComponent<Camera>().backgroundColor;
			quadBottom.name = "quadBottom";
			quadBottom.transform.SetParent(pivotBottom.transform);
			quadBottom.transform.localPosition 		= new Vector3(0, -0.5f, 0);
			quadBottom.transform.localEulerAngles 	= new Vector3(0, 0, 0);
			quadBottom.transform.localScale 		= new Vector3(3, 1, 1);

			imageData[i].AddRenderer(quadBottom.GetComponent<Renderer>());
			imageData[i].AddRenderer(quadTop.GetComponent<Renderer>());
			imageData[i].AddRenderer(quadLeft.GetComponent<Renderer>());
			imageData[i].AddRenderer(quadRight.GetComponent<Renderer>());

		}			
		
	}

	/// <summary>
	/// Hands the camera to every image; Update repeats this each frame.
	/// </summary>
	public virtual void Start()
	{
		if(Application.isPlaying)
		{
		}

		for(int i = 0; i < imageData.Length; i ++)
		{
			imageData[i].SetSlideshowCamera(slideshowCamera);
		}
	}

	/// <summary>
	/// With 5 images, progress 6.3 and offset 0, the wrapped value is 1.3, giving current 1, next 2
	/// and previous 0; at 4.7 the current image is 4 and next wraps to 0.
	/// </summary>
	public virtual void UpdateImageQueueProgress()
	{       
		usedImageQueueProgress	= (imageQueueProgress + imageQueueProgressOffset) % imageQueue.Length;
		
		currentQueueIndex 		= (int)Mathf.Floor(usedImageQueueProgress);
		nextQueueIndex 			= currentQueueIndex + 1;
		previousQueueIndex 		= currentQueueIndex - 1;
		
		if(nextQueueIndex 		>= imageQueue.Length) 	nextQueueIndex 		= 0;
		if(previousQueueIndex 	< 0) 					previousQueueIndex 	= imageQueue.Length - 1;
		
		
		previousMovementIndex 	= -1;
		currentMovementIndex 	= -1;
		nextMovementIndex 		= -1;
		// Finds which slot holds each neighbour's image; any that stay -1 are filled by
		// UpdateMovementQueue on the next frame.
		for(int i = 0; i < movementData.Length; i++)
		{	
			if(previousQueueIndex 	> -1 && previousQueueIndex < imageQueue.Length 	&& movementData[i].index == imageQueue[previousQueueIndex]) previousMovementIndex 	= i;
			if(currentQueueIndex 	> -1 && currentQueueIndex < imageQueue.Length 	&& movementData[i].index == imageQueue[currentQueueIndex]) 	currentMovementIndex 	= i;
			if(nextQueueIndex 		< imageQueue.Length 	&& nextQueueIndex 		> -1 && movementData[i].index == imageQueue[nextQueueIndex]) 		nextMovementIndex 		= i;
		}
        
        if(currentMovementIndex > -1)
        {
			normalizedImageQueueProgress			= usedImageQueueProgress - currentQueueIndex;

			movementData[currentMovementIndex].normalizedProgress	= normalizedImageQueueProgress;
			
			// A movement spans its image's time plus half a transition on each side, 1 +
			// transitionLength in queue units, and progress 0..1 covers that whole stretch.
			float longerTransitionLength = 1.0f + transitionLength * 1.0f;
			if(currentMovementIndex > -1 && previousMovementIndex > -1 && nextMovementIndex > -1)
        	{
        		if(movementData[currentMovementIndex].normalizedProgress > (1.0f - transitionLength * 0.5f))
        		{
        			// With transitionLength 0.2 and fraction 0.95, next gets (0.95 - 0.9) / 1.2 ≈
        			// 0.042 and current gets 1.05 / 1.2 = 0.875. Current runs from 0.083 to 0.917
        			// over its image, and these formulas meet those ends, so a slot's progress
        			// continues without a jump as it moves from next to current to previous.
        			movementData[nextMovementIndex].progress		= (movementData[currentMovementIndex].normalizedProgress - (1.0f - transitionLength * 0.5f)) / (longerTransitionLength);
        		}
        		else if(movementData[currentMovementIndex].normalizedProgress < transitionLength * 0.5f)
        		{
        			movementData[previousMovementIndex].progress	= (1.0f + movementData[currentMovementIndex].normalizedProgress + transitionLength * 0.5f) / (longerTransitionLength);
        		}

        		movementData[currentMovementIndex].progress			= (movementData[currentMovementIndex].normalizedProgress + transitionLength * 0.5f) / (longerTransitionLength);
        	}

			// With transitionLength 0.2 this is positive for fractions above 0.9; a fraction of
			// 0.95 gives 0.05.
			tanstionRemainder 		= normalizedImageQueueProgress - (1.0f - transitionLength * 0.5f);
			
			
			if(tanstionRemainder > 0 && lastTanstionRemainder <= 0)
			{
				transitionActiveSwitch = true;
			}
			else
			{
				transitionActiveSwitch = false;
			}
			
			
			lastTanstionRemainder	= tanstionRemainder;
			
			// The window covers the last half-transition of this image and the first half of it:
			// fractions above 0.9 or below 0.1 when transitionLength is 0.2.
			transitionTime	= tanstionRemainder > 0 || normalizedImageQueueProgress < transitionLength * 0.5f;
			
			// Leaving the window ends a fade, but entering it starts one only on the rising edge
			// while moving forward, so moving backward into the window starts nothing.
			if(!transitionTime)
			{
				transitionData.active = false;
			}
			else if(transitionActiveSwitch && movementDirection > 0)
			{
				transitionData.active = true;
			}
			
			// Transitiondata
			if(transitionData.active)
			{
				if(tanstionRemainder > 0 && movementDirection > 0)
				{
					// A fraction of 0.95 gives 0.05 / 0.2 = 0.25, so the end half of the window
					// fills progress from 0 to 0.5.
					transitionData.progress = tanstionRemainder / transitionLength;
				}
				else if(normalizedImageQueueProgress < transitionLength * 0.5f && movementDirection > 0)
				{
					// After the wrap to the next image, a fraction of 0.05 gives 0.5 + 0.25 =
					// 0.75, so progress goes on from 0.5 to 1.
					transitionData.progress = 0.5f + normalizedImageQueueProgress / transitionLength;
				}
				else
				{
					transitionData.progress = 0;
				}
			}
			else
			{
				transitionData.progress		 = 0;
			}
			
			// The from and to images stay fixed while a fade is active, so the mid-fade wrap that
			// makes the next image current does not swap them.
			if(!transitionData.active) transitionData.indexFrom = movementData[currentMovementIndex].index;
        }
        
        if(nextMovementIndex > -1)
        {
			// Outside a fade, the next slot is held at its start.
			if(transitionData.progress == 0) movementData[nextMovementIndex].progress = 0;
			
			if(!transitionData.active) transitionData.indexTo = movementData[nextMovementIndex].index;
        }        				
	}

	/// <summary>
	/// Fills the queue with 0..n-1, then runs ten passes that swap each position with a randomly
	/// chosen one. The int overload of Random.Range excludes the upper bound, so each image still
	/// appears exactly once.
	/// </summary>
	public virtual void InitializeImageQueue()
	{
		imageQueue			= new int[imageData.Length];
		for(int i = 0; i < imageData.Length; i ++) imageQueue[i] = i;
		
		int j = 0;
		int k = 0;
		for(int h = 0; h < 10; h ++)
		{
			for(int i = 0; i < imageQueue.Length; i ++)
			{
				j = UnityEngine.Random.Range(0, imageQueue.Length);
				k = imageQueue[j];
				imageQueue[j] 	= imageQueue[i];
				imageQueue[i] 	= k;
			}
		}
	}
	
	public virtual bool IsMovementDataLinked(SlideshowMovementData movementData)
	{
		return movementData.index == previousMovementIndex || movementData.index == currentMovementIndex || movementData.index == nextMovementIndex;
	}
	
	/// <summary>
	/// Returns the first slot whose image is none of the three neighbours, or null when every slot
	/// holds one; the three queue positions must be valid indices into imageQueue.
	/// </summary>
	public virtual SlideshowMovementData GetFirstFreeMovementData()
	{
		int i = 0;
		while(i < movementData.Length)
		{
			if(movementData[i].index != imageQueue[previousQueueIndex] && movementData[i].index != imageQueue[currentQueueIndex] && movementData[i].index != imageQueue[nextQueueIndex])
			{	
				return movementData[i];
			}
			i ++;
		}
		
		return null;
	}
	
	/// <summary>
	/// Gives each neighbour without a slot the first free one by rewriting its index. That slot
	/// then counts as taken, so the three calls pick different slots, and UpdateImageQueueProgress
	/// finds them later in the same frame.
	/// </summary>
	public virtual void UpdateMovementQueue()
	{
		SlideshowMovementData movementDataToUse = null;
		
		
		if(previousMovementIndex == -1)
		{
			movementDataToUse = GetFirstFreeMovementData();
			if(movementDataToUse != null) movementDataToUse.index = imageQueue[previousQueueIndex];
		}
		
		if(currentMovementIndex == -1)
		{
			movementDataToUse = GetFirstFreeMovementData();
			if(movementDataToUse != null) movementDataToUse.index = imageQueue[currentQueueIndex];
		}
		
		if(nextMovementIndex == -1)
		{
			movementDataToUse = GetFirstFreeMovementData();
			if(movementDataToUse != null) movementDataToUse.index = imageQueue[nextQueueIndex];
		}
	}
	
	/// <summary>
	/// During a fade, every image other than its two is hidden and those two are left to the
	/// transition; otherwise only the current slot's image is fully shown. Every image needs a
	/// text2D.
	/// </summary>
	public virtual void UpdateInactiveImages()
	{
		if(Application.isPlaying)
		{
			for(int i = 0; i < imageData.Length; i ++)
			{
				if(transitionData.active)
				{
					if(i != transitionData.indexFrom && i != transitionData.indexTo)
					{
						imageData[i].SetAlpha(0);
						imageData[i].text2D.textColor.a	= 0;
					}
				}
				else
				{
					if(currentMovementIndex > -1)
					{
						if(i == movementData[currentMovementIndex].index) 
						{
							imageData[i].SetAlpha(1.0f);
							imageData[i].text2D.textColor.a	= 1.0f;
						}
						else
						{
							imageData[i].SetAlpha(0);
							imageData[i].text2D.textColor.a	= 0;
						}
					}
				}
			}
		}
	}

	public virtual void UpdateImageDepth()
	{
		if(slideshowCamera != null)
		{
			// Spreads the images evenly between the clip planes without touching either end: near
			// 0.3, far 1000 and 4 images give a step of 199.94 and depths of about 200.24, 400.18,
			// 600.12 and 800.06.
			float imageDepth		= ( (slideshowCamera.GetComponent<Camera>().farClipPlane - slideshowCamera.GetComponent<Camera>().nearClipPlane) / ( imageData.Length + 1 ) );
			float imageDepthCounter	= slideshowCamera.GetComponent<Camera>().nearClipPlane + imageDepth;
			
			for(int i = 0; i < imageData.Length; i ++)
			{
				imageData[i].depth	= imageDepthCounter;
				imageDepthCounter	+= imageDepth;
			}	
		}
	}

	/// <summary>
	/// Appends an entry that has only its image set and ignores null; imageQueue keeps its old
	/// length, because it is rebuilt only when empty.
	/// </summary>
	public virtual void AddImage(Texture2D addImage)
	{
		if(addImage != null)

		{
			SlideshowImageData imageDataAddition = new SlideshowImageData();
			imageDataAddition.image			= addImage;
			imageData = (SlideshowImageData[])RuntimeServices.AddArrays(typeof(SlideshowImageData), imageData, new SlideshowImageData[]{imageDataAddition});
		}
	}

    public virtual void Update()
    {

    	// The shuffle happens on the first frame with an empty queue, in edit mode as well.
    	if(imageQueue.Length == 0)
    	{
    		InitializeImageQueue();
    	}

        if(Application.isPlaying)
        {

            if(GetComponent<Animation>() != null)
			{
				// With an Animation, the clip's time as a fraction of its length times the image
				// count sets progress directly, so one pass of the clip covers the whole
				// slideshow, and running the clip backward turns the direction negative.
				imageQueueProgress 		 = imageData.Length * (GetComponent<Animation>()[GetComponent<Animation>().clip.name].time / GetComponent<Animation>()[GetComponent<Animation>().clip.name].length);
			}
			else
			{
                imageQueueProgress 		+= Time.deltaTime * movementSpeed;
			}

			if(imageQueueProgress 	> lastImageQueueProgress)	
			{
				movementDirection = 1;
			}

			if(imageQueueProgress 	< lastImageQueueProgress)
			{	
				movementDirection = -1;
			}

			lastImageQueueProgress = imageQueueProgress;

        	UpdateImageLoader();
        }

        // Queue logic waits until progress is above 0; in edit mode, progress changes only when
        // set by hand.
        if(imageQueueProgress > 0)
        {
			UpdateInactiveImages();
			UpdateMovementQueue();
			UpdateImageQueueProgress();
			UpdateImageDepth();
		}

        screenSize.x = Screen.width;
        screenSize.y = Screen.height;

        // Images update after slot assignment and depth spreading, and the transition and
        // movements run last, so their alpha and position take effect.
        for(int i = 0; i < imageData.Length; i ++)
        {
			imageData[i].SetSlideshowCamera(slideshowCamera);
			imageData[i].Update();
		}

		transitionData.Update(this);
		for(int i = 0; i < movementData.Length; i ++) movementData[i].Update(this);        


		if(Application.isPlaying)
		{

		}

    }

    /// <summary>
    /// Logs an XML block with one text element per image, named after its image and numbered from
    /// 1; every image must be set.
    /// </summary>
    public virtual void PrintTextXml()
    {
    	string xmlString = "<text[X] translation_id=\"text[X]\">" + "\n";

    	for(int i = 0; i < imageData.Length; i ++)
        {
        	xmlString += "\t" + "<text text=\"" + imageData[i].image.name + "\" translation_id=\"text[X].text_" + (i + 1) + "\"/>" + "\n";
        }

        xmlString += "</text[X]>" + "\n";

        Debug.Log(xmlString);
    }
}
