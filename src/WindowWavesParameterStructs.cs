/*
 * Holds the setup and live state of a waves parameter window, and each Update turns four slider
 * values in 0 to 4 into frozen animation times. Frequency and wave length are kept summing to 4,
 * and only a value that changed since the last Update moves its animations. Audio pitch and the
 * target frequency follow the audio source's local height. SetWindow must come before Update,
 * which otherwise only warns; Setup loads a content's defaults and runs one Update.
 */
using UnityEngine;

using Boo.Lang;

/// <summary>
/// Per-content choices: which renderers and sliders show, the slider start values, and how many
/// wave-front arrows may appear.
/// </summary>
[System.Serializable]
public class WindowWavesParameterContentSetup {
	public string name;
	public bool soundEnabled;
	public bool playButtonVisible;
	public bool sinusWaveVisible;
	public int waveFrontCount;
	public bool propagationSpeedVisible;
	public float propagationSpeedDefaultValue;
	public bool frequencyVisible;
	public float frequencyDefaultValue;
	public bool amplitudeVisible;
	public float amplitudeDefaultValue;
	public bool waveLengthVisible;
	public float waveLengthDefaultValue;
	public WindowWavesParameterContentSetup () {
		name = string.Empty;
	}
}

[System.Serializable]
public class WindowWavesParameterControlStruct {
	[Range (0, 4)]
	public float propagationSpeed;
	[Range (0, 4)]
	public float frequency;
	[Range (0, 4)]
	public float amplitude;
	[Range (0, 4)]
	public float waveLength;
	public Animation animationPropagationSpeed;
	public Animation animationFrequency;
	public Animation animationAmplitude;
	public Animation animationWaveLength;
	public bool textsEnabled;
	public bool paused = false;
	public WavesParametersAnimationSpeedAnimator animationSpeedAnimator;
	public WavesParametersLineManager wavesParametersLineManager;
	public Renderer[] sinusMeshRenderers = new Renderer[0];
	public Renderer[] sinusArrowMeshRenderers = new Renderer[0];
	public Renderer waverLengthArrowMeshRenderer;
	public kText2D[] waverLengthArrowText2Ds;
	public Renderer baseSinusArrowMeshRenderer;
	public WindowWavesParameterContentSetup contentSetup;
	public AudioSource audioSource;
	public float audioFrequency = 440;
	public float audioSpeed = 170;
	public float audioFrequencyMinimum = 20;
	public float audioFrequencyMaximum = 6800;
	public float targetFrequency;
	public float targetWaveLength;
	public float waveLengthMinimum;
	public float waveLengthMaximum;
	/// <summary>
	/// Upper ends of the propagation speed and amplitude sliders, the top of their Range (0, 4).
	/// </summary>
	public float propagationSpeedMaximum = 4;
	public float amplitudeMaximum = 4;
	public float audioPitch = 1;
	public float[] audioFrequencySamples = new float[0];
	/// <summary>
	/// -1 means no sample is chosen; setting an index from outside picks that sample's frequency on
	/// the next Update.
	/// </summary>
	public int audioFrequencySampleIndex = -1;
	private int lastAudioFrequencySampleIndex = -1;
	private bool lastTextsEnabled = false;
	private AnimateAnimation animationPropagationSpeedAnimateAnimation;
	private AnimateAnimation animationFrequencyAnimateAnimation;
	private AnimateAnimation animationAmplitudeAnimateAnimation;
	private AnimateAnimation animationWaveLengthAnimateAnimation;
	private float lastPropagationSpeed = -1;
	private float lastFrequency = -1;
	private float lastAmplitude = -1;
	private float lastWaveLength = -1;

	private int resetFrequencySampleIndex;

	private WindowWavesParameters windowWavesParameters;


	/// <summary>
	/// Arrow visibility follows the line manager's SkipOffsetCorrection only after a delay, counted
	/// in skipOffsetCorrectionCounter (-1 when idle).
	/// </summary>
	private bool skipOffsetCorrection;
	private int skipOffsetCorrectionCounter = -1;
	private bool skipOffsetCorrectionTarget;

	public virtual void SetWindow (WindowWavesParameters _windowWavesParameters) {
		windowWavesParameters = _windowWavesParameters;
	}
	public virtual void Update () {
		if (windowWavesParameters) {

			// A changed frequency wins over a changed wave length in the same Update, e.g.
			// frequency 1.5 gives waveLength 2.5. As the last values start at -1, the first Update
			// derives the wave length from the frequency, unless the frequency is -1.
			if (frequency != lastFrequency) {
				waveLength = 4 - frequency;
			} else if (waveLength != lastWaveLength) {
				frequency = 4 - waveLength;
			}

			// Each AnimateAnimation is looked up once on its Animation's object; if none is found
			// it stays null, SetTime ignores it, and the lookup runs again next Update.
			if (animationPropagationSpeed != null) {
				if (animationPropagationSpeedAnimateAnimation == null) {
					animationPropagationSpeedAnimateAnimation = (AnimateAnimation)(animationPropagationSpeed.gameObject.GetComponent (typeof(AnimateAnimation)));
				}
			}
			if (animationFrequency != null) {
				if (animationFrequencyAnimateAnimation == null) {
					animationFrequencyAnimateAnimation = (AnimateAnimation)(animationFrequency.gameObject.GetComponent (typeof(AnimateAnimation)));
				}
			}
			if (animationAmplitude != null) {
				if (animationAmplitudeAnimateAnimation == null) {
					animationAmplitudeAnimateAnimation = (AnimateAnimation)(animationAmplitude.gameObject.GetComponent (typeof(AnimateAnimation)));
				}
			}
			if (animationWaveLength != null) {
				if (animationWaveLengthAnimateAnimation == null) {
					animationWaveLengthAnimateAnimation = (AnimateAnimation)(animationWaveLength.gameObject.GetComponent (typeof(AnimateAnimation)));
				}
			}

			// A paused line manager does not refresh on its own, so it is refreshed here for the
			// change to show.
			if (propagationSpeed != lastPropagationSpeed) {
				if (wavesParametersLineManager != null) {
					if (wavesParametersLineManager.paused) {
						wavesParametersLineManager.UpdateObjects ();
					}
				}
				SetTime (animationPropagationSpeedAnimateAnimation, propagationSpeed);
			}
			if (frequency != lastFrequency) {
				if (wavesParametersLineManager != null) {
					if (wavesParametersLineManager.paused) {
						wavesParametersLineManager.UpdateObjects ();
					}
				}
				SetTime (animationFrequencyAnimateAnimation, frequency);
			}
			// Below frequency 1 every arrow is hidden; the base arrow is switched only in this
			// branch, so it keeps its last state there.
			if (frequency >= 1) {
				SetSinusArrowMeshRenderers (contentSetup.waveFrontCount > 0 && textsEnabled, 0.1f);
				baseSinusArrowMeshRenderer.enabled = textsEnabled;
			} else {
				SetSinusArrowMeshRenderers (false, 0);
			}
			if (amplitude != lastAmplitude) {
				SetTime (animationAmplitudeAnimateAnimation, amplitude);
			}
			if (waveLength != lastWaveLength) {
				SetTime (animationWaveLengthAnimateAnimation, waveLength);
			}

			// Stored after every change check, so each change drives SetTime exactly once.
			lastPropagationSpeed = propagationSpeed;
			lastFrequency = frequency;
			lastAmplitude = amplitude;
			lastWaveLength = waveLength;

			if (wavesParametersLineManager != null) {
				wavesParametersLineManager.paused = paused;
			}

			if (animationSpeedAnimator != null) {
				animationSpeedAnimator.paused = paused;
			}

			// The arrow checks above read the value stored here on the previous Update.
			textsEnabled = kGlobals.texts;
			if (textsEnabled != lastTextsEnabled) {
				lastTextsEnabled = textsEnabled;
			}

			if (audioSource != null) {
				// Sound plays only when the content enables it, the window component is enabled
				// and nothing is paused; Play restarts it each time it is switched on.
				if (audioSource.enabled != (contentSetup.soundEnabled && windowWavesParameters.enabled && !paused)) {
					audioSource.enabled = (contentSetup.soundEnabled && windowWavesParameters.enabled && !paused);
					if (audioSource.enabled) {
						audioSource.Play ();
					}
				}
				if (audioFrequencySampleIndex != lastAudioFrequencySampleIndex) {
					if (audioFrequencySampleIndex < audioFrequencySamples.Length) {
						if (audioFrequencySampleIndex > -1) {
							targetFrequency = audioFrequencySamples [audioFrequencySampleIndex];
							// Maps the sample onto the 0 to 4 slider, e.g. with 20 and 6800 a
							// sample of 3410 gives (3390 / 6780) * 4 = 2.
							frequency = (targetFrequency - audioFrequencyMinimum) / (audioFrequencyMaximum - audioFrequencyMinimum) * 4;
							lastAudioFrequencySampleIndex = audioFrequencySampleIndex;
						}
					}
				}

				// The index is found again by an exact match on targetFrequency, staying -1 when
				// no sample equals it.
				audioFrequencySampleIndex = -1;
				lastAudioFrequencySampleIndex = -1;
				for (int i = 0; i < audioFrequencySamples.Length; i++) {
					if (audioFrequencySamples [i] == targetFrequency) {
						audioFrequencySampleIndex = i;
						lastAudioFrequencySampleIndex = i;
						break;
					}
				}


				// Local height 0 gives the minimum and 1 the maximum, e.g. y 0.5 gives 3410, a
				// pitch of 3410 / 440 ≈ 7.75 and a wave length of 170 / 3410 ≈ 0.05.
				// waveLengthMinimum holds the longer length (170 / 20 = 8.5), as the length falls
				// while the frequency rises.
				targetFrequency = audioFrequencyMinimum + audioSource.transform.localPosition.y * (audioFrequencyMaximum - audioFrequencyMinimum);
				targetWaveLength = audioSpeed / targetFrequency;
				waveLengthMinimum = audioSpeed / audioFrequencyMinimum;
				waveLengthMaximum = audioSpeed / audioFrequencyMaximum;
				audioPitch = targetFrequency / audioFrequency;
				audioSource.pitch = audioPitch;
			}

		} else {
			Debug.LogWarning ("windowWavesParameters == null");
		}

		// A differing value takes effect on the third Update in a row that it differs; an Update
		// in which the two agree resets the count.
		if (wavesParametersLineManager != null && skipOffsetCorrection != wavesParametersLineManager.SkipOffsetCorrection()) {
			skipOffsetCorrectionTarget = wavesParametersLineManager.SkipOffsetCorrection ();
			if (skipOffsetCorrectionCounter == -1)
				skipOffsetCorrectionCounter = 0;
		} else {
			skipOffsetCorrectionCounter = -1;
		}

		if (skipOffsetCorrectionCounter > -1) {
			if (skipOffsetCorrectionCounter > 1) {
				skipOffsetCorrection = skipOffsetCorrectionTarget;
				skipOffsetCorrectionCounter = -1;
			}
			skipOffsetCorrectionCounter++;
		}
	}
	/// <summary>
	/// Replaces the content, then loads its defaults.
	/// </summary>
	public virtual void Setup (WindowWavesParameterContentSetup _contentSetup) {
		contentSetup = _contentSetup;
		Setup ();
	}
	public virtual void SetSinusMeshRenderers (bool _active) {
		for (int i = 0; i < sinusMeshRenderers.Length; i++) {
			sinusMeshRenderers [i].enabled = _active;
		}
	}
	public virtual void SetSinusArrowMeshRenderers (bool _active, float delay) {
		DoSetSinusArrowMeshRenderers (_active);
	}
	public virtual void DoSetSinusArrowMeshRenderers (bool _active) {
		bool autoActive;
		autoActive = _active;
		// With exactly two wave fronts, skipping the offset correction hides every arrow.
		if (contentSetup.waveFrontCount == 2) {
			if (skipOffsetCorrection) {
				autoActive = false;
			}
		}
		for (int i = 0; i < sinusArrowMeshRenderers.Length; i++) {
			// An arrow is shown only if its index is below waveFrontCount and it lies left of the
			// line manager's maximum X, when there is a line manager.
			sinusArrowMeshRenderers [i].enabled =
				autoActive &&
				(wavesParametersLineManager == null || sinusArrowMeshRenderers [i].transform.position.x < wavesParametersLineManager.GetMaxPositionX ()) &&
				i < contentSetup.waveFrontCount;
		}
		// The wave length arrow needs the first two arrows shown; its texts show only while its
		// material is not fully transparent, and their lines also need the arrows active.
		if (sinusArrowMeshRenderers.Length > 1) {
			
			if (waverLengthArrowMeshRenderer != null) {
				waverLengthArrowMeshRenderer.enabled =
					sinusArrowMeshRenderers [0].enabled &&
					sinusArrowMeshRenderers [1].enabled &&
					!skipOffsetCorrection;

				for (int i = 0; i < waverLengthArrowText2Ds.Length; i++) {
					waverLengthArrowText2Ds [i].visible = waverLengthArrowMeshRenderer.enabled && (waverLengthArrowMeshRenderer.material.color.a > 0);
					for (int ii = 0; ii < waverLengthArrowText2Ds [i].lines.Length; ii++) {
						if (waverLengthArrowText2Ds [i].lines [ii] != null) {
							waverLengthArrowText2Ds [i].lines [ii].visible = waverLengthArrowText2Ds [i].visible && autoActive;
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// Overwrites the live slider values with the content's defaults; the Update then applies them
	/// through SetTime.
	/// </summary>
	public virtual void Setup () {
		SetSinusMeshRenderers (contentSetup.sinusWaveVisible);

		amplitude = contentSetup.amplitudeDefaultValue;
		frequency = contentSetup.frequencyDefaultValue;
		propagationSpeed = contentSetup.propagationSpeedDefaultValue;
		waveLength = contentSetup.waveLengthDefaultValue;

		Update ();
	}
	/// <summary>
	/// Plays the clip, then freezes it at speed 0, so the slider value becomes the time in seconds
	/// into the clip.
	/// </summary>
	public virtual void SetTime (Animation anim, float time) {
		if (anim != null) {
			anim.Play ();
			anim [anim.clip.name].speed = 0;
			anim [anim.clip.name].time = time;
		}
	}
	/// <summary>
	/// Applies the same time to the Animation on the AnimateAnimation's own object and to each one
	/// it lists.
	/// </summary>
	public virtual void SetTime (AnimateAnimation animateAnimation, float time) {
		if (animateAnimation != null) {
			SetTime (animateAnimation.GetComponent<Animation> (), time);
			for (int i = 0; i < animateAnimation.animations.Length; i++) {
				SetTime (animateAnimation.animations [i], time);
			}
		}
	}
}
