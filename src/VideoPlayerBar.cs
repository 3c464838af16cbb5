/*
 * Draws an auto-hiding playback bar over the video of the VideoPlayerWindow on the same GameObject
 * and drives that window's MoviePlayer. The window calls Content with the video box rect. Content
 * refreshes a visibility timer from the mouse position and page state and returns once the timer
 * reaches uptime. Otherwise it pads the bar to the picture and lays out a play/pause button, time
 * labels and a seek slider.
 */
using System;
using UnityEngine;

[Serializable]
public class VideoPlayerBar : kPlayer
{
	private VideoPlayerWindow videoPlayerWindow;

	private MoviePlayer moviePlayer;

	private GUIStyle playerStyle;

	private RectOffset playerRectOffset;

	private Texture2D playerTexture;

	public VideoPlayerBar()
	{
		playerRectOffset = new RectOffset();
	}

	public override void Awake()
	{
		k.events.AddToReceivers(gameObject, MessageSendingMethod.Send);
		videoPlayerWindow = (VideoPlayerWindow)GetComponent(typeof(VideoPlayerWindow));
		// Needs a VideoPlayerWindow on this GameObject whose videoGameObject is already assigned
		// and carries a MoviePlayer.
		moviePlayer = (MoviePlayer)videoPlayerWindow.videoGameObject.GetComponent(typeof(MoviePlayer));
		SetPlayButtonState();
	}

	public virtual void SetPlayButtonState()
	{
		if (moviePlayer.play)
		{
			SetState(PlayerState.Playing);
		}
		else
		{
			SetState(PlayerState.Paused);
		}
	}

	public override void OnSkinChanged()
	{
		playerTexture = k.skinManager.LoadTextureFromSkin("GUI Help Link");
	}

	public override void Start()
	{
		SetPlayButtonState();
	}

	public virtual void Content(Rect rect, bool isRTL, Event @event, Rect windowRect, Rect headerRect)
	{
		base.Content(isRTL, @event);
		CheckPlayerBarVisibility(windowRect, headerRect);
		// currentTime grows below while the bar is drawn and hovering resets it to 0, so the bar
		// vanishes after uptime seconds without hover.
		if (currentTime >= uptime)
		{
			return;
		}
		PlaceBarCorrectly(rect, windowRect);
		playerStyle = new GUIStyle((GUIStyle)"label");
		playerStyle.normal.background = playerTexture;
		playerStyle.padding = playerRectOffset;
		DrawPlayerBarGUI(rect, isRTL);
		// At the end of a non-looping video the state is set to Paused, then SetPlayButtonState
		// syncs it with moviePlayer.play.
		if (!(moviePlayer.videoTime < moviePlayer.movie.demux.videoStreamInfo.lengthSeconds) && !moviePlayer.loop)
		{
			SetState(PlayerState.Paused);
		}
		SetPlayButtonState();
		currentTime += Time.deltaTime;
	}

	public virtual void CheckPlayerBarVisibility(Rect windowRect, Rect headerRect)
	{
		Rect screenRect = windowRect;
		// The hover area is the window minus its header, so hovering the header does not keep the
		// bar shown.
		screenRect.y += headerRect.height;
		screenRect.height -= headerRect.height;
		PageState pageState = PageState.None;
		if ((bool)k.pageManager.GetCurrentPage())
		{
			pageState = k.pageManager.GetCurrentPage().GetPageState();
		}
		if (pageState == PageState.Opening || pageState == PageState.Closing)
		{
			// While the page is opening or closing the bar is hidden at once, whatever the mouse
			// does.
			currentTime = uptime;
		}
		else if (screenRect.Contains(kUtils.ReverseY(Input.mousePosition)))
		{
			currentTime = 0;
		}
	}

	public virtual void PlaceBarCorrectly(Rect rect, Rect windowRect)
	{
		if (!(videoPlayerWindow.screenRectAspectRatio <= videoPlayerWindow.videoAspectRatio))
		{
			int videoWidth = (int)(rect.height * videoPlayerWindow.videoAspectRatio);
			// With rect 1000x400 and aspect 1.5, videoWidth is 600 and each side inset is 500 -
			// 300 + 8 = 208, which keeps the bar within the picture width.
			int leftInset = (int)(rect.width / 2f - videoWidth / 2 + 8f);
			int rightInset = (int)(rect.width / 2f - videoWidth / 2 + 8f);
			AdjustPlayerBarOffset(leftInset, rightInset, 0, 10);
		}
		else
		{
			int videoHeight = (int)(rect.width / videoPlayerWindow.videoAspectRatio);
			// In the letterboxed case the bottom inset is half the unused height plus 10.
			int bottomInset = (int)(rect.height / 2f - videoHeight / 2 + 10f);
			AdjustPlayerBarOffset(8, 8, 0, bottomInset);
		}
	}

	public virtual void AdjustPlayerBarOffset(int left, int right, int top, int bottom)
	{
		playerRectOffset.left = left;
		playerRectOffset.right = right;
		playerRectOffset.top = top;
		playerRectOffset.bottom = bottom;
	}

	public virtual void DrawPlayerBarGUI(Rect rect, bool isRTL)
	{
		GUILayout.BeginArea(rect);
		GUILayout.BeginVertical(new GUILayoutOption[0]);
		// The flexible space pushes the bar to the bottom of the area.
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal(playerStyle, new GUILayoutOption[0]);
		if (GUILayout.Button(string.Empty, GetCurrentButtonStyle(isRTL), new GUILayoutOption[0]))
		{
			moviePlayer.play = !moviePlayer.play;
			OnButtonPress();
		}
		GUILayout.Label(FormatTime(moviePlayer.videoTime), (GUIStyle)"Player Label Time", new GUILayoutOption[0]);
		GUILayout.Label("/", (GUIStyle)"Player Label Slash", new GUILayoutOption[0]);
		GUILayout.Label(FormatTime(moviePlayer.movie.demux.videoStreamInfo.lengthSeconds), (GUIStyle)"Player Label Length", new GUILayoutOption[0]);
		// The slider's return value is written back on every call, so dragging it seeks between 0
		// and the stream length.
		moviePlayer.videoTime = GUILayout.HorizontalSlider(moviePlayer.videoTime, 0f, moviePlayer.movie.demux.videoStreamInfo.lengthSeconds, (GUIStyle)"Player Slider", (GUIStyle)"Player Slider Thumb", new GUILayoutOption[0]);
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
		GUILayout.EndArea();
	}

	public virtual void OnButtonPress()
	{
		// Pressing the button at or after the end rewinds to 0, so playback restarts from the
		// start.
		if (moviePlayer.videoTime >= moviePlayer.movie.demux.videoStreamInfo.lengthSeconds)
		{
			moviePlayer.videoTime = 0f;
		}
	}

	public virtual void OnVideoPlayerWindowDisable()
	{
		moviePlayer.play = false;
		OnButtonPress();
	}
}
