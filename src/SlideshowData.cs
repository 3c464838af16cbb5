/*
 * Holds the serializable per-slide state that SlideshowManager drives each frame.
 * SlideshowImageData sizes and places one image quad in front of the slideshow camera.
 * SlideshowMovementData pans and zooms one image between two anchor points by its progress, and
 * SlideshowTransitionData cross-fades two images. The manager calls SetSlideshowCamera and Update
 * on every image first, then Update on the transition and on every movement, so their position and
 * alpha replace what the image step has just set. Movements and transitions reach their image
 * through an index into manager.imageData and do nothing when that index is not below the array
 * length.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class SlideshowTransitionData
{
	public	bool				active;
	public	int					indexFrom;
	public	int					indexTo;
	/// <summary>
	/// 0 shows only indexFrom and 1 shows only indexTo; Update turns this into quad and text alpha.
	/// </summary>
	[Range( 0, 1)]
	public	float				progress;

	private	SlideshowManager	manager;

	public virtual void Update( SlideshowManager _manager)
	{
		if( _manager != null)
		{
			this.manager = _manager;

			// Both images must exist in manager.imageData before any alpha is written.
			if( this.indexFrom < manager.imageData.Length && this.indexTo < manager.imageData.Length)
			{
				// The incoming quad fades in linearly, but its text stays hidden until progress
				// passes 0.5 and then fades in twice as fast: at progress 0.75 the quad alpha is
				// 0.75 and the text alpha is (0.75 - 0.5) * 2 = 0.5.
				manager.imageData[ this.indexTo].SetAlpha( this.progress);
				manager.imageData[ this.indexTo].text2D.textColor.a = Mathf.Max( 0, this.progress - 0.5f)*2;

				// The outgoing image mirrors this on 1 - progress, so its text is gone by progress
				// 0.5, before the quad finishes fading; at progress 0.25 its text alpha is (0.75 -
				// 0.5) * 2 = 0.5.
				manager.imageData[ this.indexFrom].SetAlpha( 1.0f - this.progress);
				manager.imageData[ this.indexFrom].text2D.textColor.a = Mathf.Max( 0, (1.0f - this.progress) - 0.5f)*2;
			}
		}
	}
}

[System.Serializable]
public class SlideshowMovementData
{
	/// <summary>
	/// Rebuilt on every Update as a text progress bar: index 3 at progress 0.1 gives "3 ] ", then 5
	/// '|' and 45 '-', then " [".
	/// </summary>
	[HideInInspector]
	public	string				name;
	public	bool				active;
	public	int					index;
	public	TextAnchor			anchorFrom;
	public	TextAnchor			anchorTo;
	/// <summary>
	/// Total swing of apparent size across a movement, centred on manager.apparentSize; 0 or less
	/// keeps the manager's size.
	/// </summary>
	public	float				zoom = 0.2f;
	/// <summary>
	/// Multiplier on the anchor offsets from GetPositionVector; at 0 the image stays centred
	/// whatever the anchors are.
	/// </summary>
	public	float				magnitude;
	[Range( 0, 1)]
	public	float				progress;
	/// <summary>
	/// Written by the manager as the fraction through the current image; progress is the remapped
	/// value that actually drives the pan.
	/// </summary>
	[Range( 0, 1)]
	public	float				normalizedProgress;
	private	Vector3				positionFrom;
	private	Vector3				positionTo;
	private	SlideshowManager	manager;
	/// <summary>
	/// Unit for the anchor offsets, recomputed for each image: x carries the screen and quad aspect
	/// ratios, while y and z stay 1.
	/// </summary>
	public	Vector3				scale;

	public virtual void Update( SlideshowManager _manager)
	{
		int h = 50;
		this.name = this.index + " ] ";
		// One character per 1/50 of progress; positions with j below progress * 50 draw '|'.
		for( int j=0; j<h; ++j)
		{
			if( j < this.progress*h)
				this.name += "|";
			else
				this.name += "-";
		}
		this.name += " [";

		manager = _manager;

		// The bar is refreshed even when the movement is inactive; only active movements move
		// their image.
		if( active && manager != null)
		{
			if( this.index < manager.imageData.Length)
				Update( manager.imageData[ this.index]);
		}
	}

	/// <summary>
	/// Maps an anchor onto a 3x3 grid: x is -1, 0 or +1 times scale.x * magnitude, y works the same
	/// way with scale.y, and z is the given depth. UpperLeft with scale (1.78, 1, 1) and magnitude
	/// 0.1 gives (-0.178, 0.1, depth).
	/// </summary>
	public virtual Vector3 GetPositionVector( TextAnchor textAnchor, Vector3 scale, float _magnitude, float _depth)
	{
		Vector3	position = Vector3.zero;
		position.z = _depth;

		switch( textAnchor)
		{
			case TextAnchor.UpperLeft:
				position.x = scale.x * -1 * _magnitude;
				position.y = scale.y *  1 * _magnitude;
				break;
			case TextAnchor.UpperCenter:
				position.x = 0;
				position.y = scale.y *  1 * _magnitude;
				break;
			case TextAnchor.UpperRight:
				position.x = scale.x *  1 * _magnitude;
				position.y = scale.y *  1 * _magnitude;
				break;
			case TextAnchor.MiddleLeft:
				position.x = scale.x * -1 * _magnitude;
				position.y = 0;
				break;
			case TextAnchor.MiddleCenter:
				position.x = 0;
				position.y = 0;
				break;
			case TextAnchor.MiddleRight:
				position.x = scale.x * 1 * _magnitude;
				position.y = 0;
				break;				
			case TextAnchor.LowerLeft:
				position.x = scale.x * -1 * _magnitude;
				position.y = scale.y * -1 * _magnitude;
				break;
			case TextAnchor.LowerCenter:
				position.x = 0;
				position.y = scale.y * -1 * _magnitude;
				break;
			case TextAnchor.LowerRight:
				position.x = scale.x *  1 * _magnitude;
				position.y = scale.y * -1 * _magnitude;
				break;
		}
		
		return( position);
	}

	public virtual void Update( SlideshowImageData imageData)
	{
		scale = Vector3.zero;

		// The horizontal unit is the screen aspect ratio. In play mode, once k.service reports it
		// is initialized, the divisor becomes kScreen.rect.bottom - top instead of the raw screen
		// height.
		if( Application.isPlaying && k.service.IsInitialized())
			scale.x = ( manager.screenSize.x + 0) / ( kScreen.rect.bottom - kScreen.rect.top);
		else
			scale.x = ( manager.screenSize.x + 0) / ( manager.screenSize.y);

		// Widens travel by the quad's own width-to-height ratio when both scales are positive: a
		// 1920x1080 screen gives 1.778, and a quad 1.5 by 1 raises that to 2.667.
		if( imageData.renderer.transform.localScale.x > 0)
			if( imageData.renderer.transform.localScale.y > 0)
				scale.x *= ( imageData.renderer.transform.localScale.x / imageData.renderer.transform.localScale.y);

		scale.y = 1.0f;
		scale.z = 1.0f;
		
		if( imageData != null)
		{
			positionFrom = GetPositionVector( anchorFrom, scale, magnitude, imageData.depth);
			positionTo = GetPositionVector( anchorTo, scale, magnitude, imageData.depth);

			// Replaces the whole local position, including the z that the image's own Update set,
			// using imageData.depth for z.
			imageData.renderer.transform.localPosition = Vector3.Lerp( positionFrom, positionTo, progress);

			if( zoom > 0)
				imageData.apparentSize = Mathf.Lerp( manager.apparentSize - zoom*0.5f, manager.apparentSize + zoom*0.5f, progress);
			else
				imageData.apparentSize = manager.apparentSize;

			if( manager.slideshowCamera != null)
			{
				// The aim point blends from the spot straight ahead of the camera at the image's
				// depth (weight 0) to the image itself (weight 1). The image's forward axis then
				// points from the camera to that spot, so weight 0 keeps it parallel to the
				// camera's forward and weight 1 turns it along the line of sight.
				Vector3	p = Vector3.Lerp( manager.slideshowCamera.transform.position + manager.slideshowCamera.transform.forward * imageData.depth, imageData.renderer.transform.position, manager.imageLeanWeight);
				Debug.DrawLine( p, manager.slideshowCamera.transform.position, Color.red);
				imageData.renderer.transform.rotation = Quaternion.LookRotation( p - manager.slideshowCamera.transform.position);
			}
		}
	}
}

[System.Serializable]
public class SlideshowImageData
{
	/// <summary>
	/// Copied from the material's name on every Update.
	/// </summary>
	[HideInInspector]
	public	string				name;
	public	Renderer			renderer;
	public	Texture2D			image;
	public	Material			material;
	/// <summary>
	/// Distance in front of the camera, set by the manager's UpdateImageDepth and clamped into the
	/// camera's clip range in Update.
	/// </summary>
	public	float				depth;
	/// <summary>
	/// Fraction of the full view height at this depth that the quad covers.
	/// </summary>
	public	float				apparentSize = 0.8f;
	
	public	kText2D				text2D;

	private	float				imageAspectRatio;
	private	kCameraControl		slideshowCamera;
	/// <summary>
	/// Extra renderers, such as the border quads, that SetAlpha fades and toggles together with the
	/// main renderer.
	/// </summary>
	private	Renderer[]			renderers = new Renderer[0];

	public virtual void SetSlideshowCamera( kCameraControl _slideshowCamera)
	{
		this.slideshowCamera = _slideshowCamera;
	}

	public virtual void AddRenderer( Renderer _renderer)
	{
		// Grows the array by one on each call; adding the same renderer twice stores it twice.
		System.Array.Resize( ref renderers, renderers.Length + 1);
		renderers[ renderers.Length - 1] = _renderer;
	}

	public virtual void SetAlpha( float _alpha)
	{
		material.color = new Color( material.color.r, material.color.g, material.color.b, _alpha);

		// Only an alpha of exactly 0 deactivates the object, and any positive alpha reactivates
		// it, so a fade through small values keeps it visible.
		if( _alpha == 0 && renderer.gameObject.activeSelf)
			renderer.gameObject.SetActive( false);
		if( _alpha > 0 && renderer.gameObject.activeSelf == false)
			renderer.gameObject.SetActive( true);

		for( int i=0; i<renderers.Length; ++i)
		{
			if( _alpha == 0 && renderers[i].gameObject.activeSelf)
				renderers[i].gameObject.SetActive( false);
			if( _alpha > 0 && renderers[i].gameObject.activeSelf == false)
				renderers[i].gameObject.SetActive( true);

			renderers[i].material.color = new Color( renderers[i].material.color.r, renderers[i].material.color.g, renderers[i].material.color.b, _alpha);
		}
	}

	/// <summary>
	/// The aspect ratio is read before the material's texture may be copied into image, so an image
	/// taken from the material only gets its ratio on the next call.
	/// </summary>
	public virtual void Update()
	{
		// correct aspect rati of the plane to match the image on it
		if( image != null)
			imageAspectRatio = ((float) image.width + 0) / image.height;
		else 
			imageAspectRatio = 0;

		if( material != null)
		{
			if( Application.isPlaying)
				if( image == null)
					image = (Texture2D) material.mainTexture;

			name = material.name;
		}

		// Depth clamping, height fitting and width fitting need both a renderer and a camera;
		// without them only the material is assigned.
		if( renderer != null && slideshowCamera != null)
		{
			// clamp depth within camera range
			depth = Mathf.Clamp( depth, slideshowCamera.GetComponent<Camera>().nearClipPlane + 0.01f, slideshowCamera.GetComponent<Camera>().farClipPlane - 0.01f);

			// position image on the Z axis starting from camera
			if( depth > 0)
			{
				Vector3	position = renderer.transform.localPosition;
				position.z = depth;
				renderer.transform.localPosition = position;
			}

			// determine view height at given distance from camera and scale image to match that
			float h = 2.0f * Mathf.Tan( slideshowCamera.GetOriginals().fieldOfView * 0.5f * Mathf.PI / 180.0f)* depth;

			// A field of view of 60 at depth 10 gives h = 2 * tan(30°) * 10 ≈ 11.55, the full view
			// height at that distance.
			Vector3	s = renderer.transform.localScale;
			s.y = h;
			renderer.transform.localScale = s;

			// An apparentSize of 0.8 shrinks that 11.55 to about 9.24.
			if( apparentSize > 0)
			{
				float s2 = renderer.transform.localScale.y * apparentSize;
				Vector3 p = renderer.transform.localScale;
				p.y = s2;
				renderer.transform.localScale = p;
			}

			// Width follows height times the image aspect, so a 1920x1080 image at height 9.24 is
			// about 16.43 wide; with no image, the x scale keeps its previous value.
			if( imageAspectRatio > 0)
			{
				float s2 = renderer.transform.localScale.y * imageAspectRatio;
				Vector3 p = renderer.transform.localScale;
				p.x = s2;
				renderer.transform.localScale = p;
			}
		}

		if( renderer != null)
			if( Application.isPlaying)
				renderer.material = material;
			else
				renderer.sharedMaterial = material;
	}
}
