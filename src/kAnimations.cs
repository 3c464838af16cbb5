/*
 * Drives legacy Animation components that kUtils finds by object name, as overrides of kAsset
 * hooks. Each name-taking method returns early on an empty name, then acts on each matching
 * component that has a default clip, while GetFrame reads only the first match. Play with a frame
 * range copies the current clip into a ranged state and makes it the default. Later Play, Stop,
 * Rewind, SetSpeed, SetFrame and GetFrame calls look up the state by the default clip's name, so
 * they act on that ranged copy. All playback state lives on the components, since the class keeps
 * no fields.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Deprecated/Animations")]
public class kAnimations : kAsset
{
    public override void SetClip(string objectName, string clipName)
    {
	    if (kUtils.StringEmpty(objectName) || kUtils.StringEmpty(clipName))
            return;
        
		foreach (Animation animation in kUtils.GetObjectComponents(objectName, typeof(Animation)))
        {
            // Needs both a default clip and a state named clipName; the indexer gives null for an
            // unknown name, so components without that clip are skipped.
            if (animation.clip && animation[clipName])
            {
                // The current pose is sampled, the named state is reset to its start and its clip
                // becomes the default, but nothing starts playing here.
                animation.Sample();
                animation[clipName].time = 0;
                animation.clip = animation[clipName].clip;
            }
        }
	}

    public override void SetClipWithFade(
        string objectName, string clipName, float fadeLength)
    {
	    if (kUtils.StringEmpty(objectName) || kUtils.StringEmpty(clipName))
            return;
        
		foreach (Animation animation in kUtils.GetObjectComponents(objectName, typeof(Animation)))
        {
            if (animation.clip && animation[clipName])
            {
                // Makes sure the component is playing before the cross-fade.
                if (!animation.isPlaying)
                    animation.Play();

                animation.Sample();
                animation[clipName].time = 0;
                // CrossFade blends to clipName over fadeLength seconds, and the default clip is
                // then switched so the other methods act on the new clip.
                animation.CrossFade(clipName, fadeLength);
                animation.clip = animation[clipName].clip;
            }
        }
	}

    public override void Play(
        string objectName, int startFrame, int endFrame, 
        bool loop, float speed)
    {
	    if (kUtils.StringEmpty(objectName))
            return;
		
		foreach (Animation animation in 
            kUtils.GetObjectComponents(objectName, typeof(Animation)))
        {
            if (animation.clip)
            {
                animation.Stop();

                // Direction is reversed when the frames arrive backwards or speed is negative; the
                // swap below then puts the range in ascending order for AddClip, so start 30 and
                // end 10 become the range 10..30 played backwards.
                bool reversed = (startFrame > endFrame) || (speed < 0);
                if (startFrame > endFrame)
                {
                    int tempFrame = startFrame;
                    startFrame = endFrame;
                    endFrame = tempFrame;
                }

                // The current default clip is copied to serve as the source of the ranged state.
                AnimationClip newClip = 
                    UnityEngine.Object.Instantiate(animation.clip);
                newClip.name = "PlayAnimation (Clone)";

                // Non-looping playback uses ClampForever, so the state holds its last frame at the
                // end.
                newClip.wrapMode =
                    loop ? WrapMode.Loop : WrapMode.ClampForever;

                // Registers a state under the copy's name, limited to frames startFrame..endFrame.
                // Making the copy the default means every later lookup by animation.clip.name
                // reaches this ranged state.
                animation.AddClip(
		            newClip, newClip.name, startFrame, endFrame, loop);
                animation.clip = newClip;

		        // Backward playback starts at the state's end; with a length of 2 seconds, time is
		        // set to 2 and the negative speed runs it toward 0.
		        if (reversed)
                {
		            animation[animation.clip.name].time = animation[
                        animation.clip.name].length;
		        }
		
                // The sign of the speed comes from the direction alone, so Play(obj, 10, 30,
                // false, -2) and Play(obj, 30, 10, false, 2) both run at speed -2.
                animation[animation.clip.name].speed =
                    (reversed ? -Mathf.Abs(speed) : Mathf.Abs(speed));

        		if (!reversed)
		            animation[animation.clip.name].time = 0;
                
		        animation.Play(animation.clip.name);
            }
        }
	}
	    
    public override void Play(
        string objectName, int startFrame, int endFrame, bool loop)
    {
		Play(objectName, startFrame, endFrame, loop, 1f);
	}
	    
    public override void Play(
        string objectName, int startFrame, int endFrame, int speed)
    {
		Play(objectName, startFrame, endFrame, false, speed);
	}
	    
    public override void Play(string objectName, int startFrame, int endFrame)
    {
		Play(objectName, startFrame, endFrame, false, 1f);
	}
	    
    public override void Play(string objectName)
    {
	    if (kUtils.StringEmpty(objectName))
            return;
		
		foreach (Animation animation in 
            kUtils.GetObjectComponents(objectName, typeof(Animation)))
        {
            if (animation.clip)
            {
                animation.Sample();

		        // A clip that neither loops nor ping-pongs and has run off its end is wrapped
		        // first. With negative speed and time <= 0 it jumps to its length, and with
		        // non-negative speed and time >= length it jumps to 0, so calling Play again
		        // replays it.
		        if ((animation[animation.clip.name].wrapMode != 
                     WrapMode.Loop) && (animation[animation.clip.name].wrapMode
                     != WrapMode.PingPong))
                    if (animation[animation.clip.name].speed < 0 && 
                        animation[animation.clip.name].time <= 0)
                        animation[animation.clip.name].time = 
                            animation[animation.clip.name].length;
                    else if (animation[animation.clip.name].speed >= 0 && 
                             animation[animation.clip.name].time >= 
                             animation[animation.clip.name].length)
                        animation[animation.clip.name].time = 0;
                
		        // Play is only called when the clip is not already playing, so a running clip
		        // keeps its position; re-enabling the state then undoes Stop or SetSpeed.
		        if (!animation.IsPlaying(animation.clip.name))
		            animation.Play(animation.clip.name);
		        
                animation[animation.clip.name].enabled = true;
            }
        }
	}
	
    public override void Stop(string objectName)
    {
	    if (kUtils.StringEmpty(objectName))
            return;
		
		foreach (Animation animation in 
            kUtils.GetObjectComponents(objectName, typeof(Animation)))
        {
            if (animation.clip)
            {
                animation.Sample();
                // Stop only disables the state after sampling, leaving its time as it was, so
                // Play(objectName) continues from the same point.
                animation[animation.clip.name].enabled = false;
            }
        }
	}
	
    public override void Rewind(string objectName)
    {
	    if (kUtils.StringEmpty(objectName))
            return;

		foreach (Animation animation in 
            kUtils.GetObjectComponents(objectName, typeof(Animation)))
        {
            if (animation.clip)
            {
		        // A state that is not playing is started, sampled and disabled first, so that its
		        // time can be set and sampled below.
		        if (!animation.IsPlaying(animation.clip.name))
                {
		            animation.Play(animation.clip.name);
		            animation.Sample();
                    animation[animation.clip.name].enabled = false;
                }
            
                // The enabled flag is saved, and the state is enabled briefly so Sample applies
                // the new pose. The flag is then restored, so a stopped clip shows its start frame
                // but stays stopped.
                bool enable = 
                    animation[animation.clip.name].enabled;
 
		        animation[animation.clip.name].enabled = true;

		        // The start depends on direction: time 0 for forward speed, the clip's length for
		        // negative speed.
		        if (animation[animation.clip.name].speed >= 0)
		            animation[animation.clip.name].time = 0;
		        else
		            animation[animation.clip.name].time =
                        animation[animation.clip.name].length;

		        animation.Sample();
		        if (!enable)
		            animation[animation.clip.name].enabled = false;
            }
        }
	}
	
    public override void SetSpeed(string objectName, float speed)
    {
	    if (kUtils.StringEmpty(objectName))
            return;

		foreach (Animation animation in 
            kUtils.GetObjectComponents(objectName, typeof(Animation)))
        {
            if (animation.clip)
            {
                animation.Sample();
                animation[animation.clip.name].speed = speed;
		        // Changing the speed also disables the state, so playback halts until
		        // Play(objectName) enables it again.
		        animation[animation.clip.name].enabled = false;
            }
        }
	}
	    
    public override void SetFrame(string objectName, float frameNum)
    {
	    if (kUtils.StringEmpty(objectName))
            return;

		foreach (Animation animation in 
            kUtils.GetObjectComponents(objectName, typeof(Animation)))
        {
            if (animation.clip)
            {
		        if (!animation.IsPlaying(animation.clip.name))
                {
		            animation.Play(animation.clip.name);
		            animation.Sample();
                    animation[animation.clip.name].enabled = false;
                }
            
                // Same save, enable, sample and restore sequence as Rewind.
                bool enable = animation[animation.clip.name].enabled;
 
		        animation[animation.clip.name].enabled = true;

		        // The frame number is turned into seconds through the frame count. At 30 fps and a
		        // length of 2 s there are 60 frames, so frame 15 gives (15 / 60) * 2 = 0.5 s.
		        animation[animation.clip.name].time =
		            (frameNum / (animation[animation.clip.name].length * 
                    animation.clip.frameRate)) * 
                    animation[animation.clip.name].length;

		        animation.Sample();
		        if (!enable)
		            animation[animation.clip.name].enabled = false;
            }
        }
	}
	
    public override int GetFrame(string objectName)
    {
		float frame = 0;

	    if (kUtils.StringEmpty(objectName))
		    return (int)Mathf.Round(frame);
 
		// Only the first matching component is read; with none the result stays 0.
		Animation animation = (Animation) kUtils.GetObjectComponent(
            objectName, typeof(Animation));

        if (animation && animation.clip)
        {
		    float time = animation[animation.clip.name].time;

		    // Time is clamped into 0..length before conversion, so a state whose time has run past
		    // its length reports the last frame.
		    if (time < 0)
		        time = 0;
		    else
                if (time > animation[animation.clip.name].length)
		            time = animation[animation.clip.name].length;

		    // Inverse of SetFrame: with a length of 2 s, 30 fps and a time of 0.5 s, 2 * 30 * (0.5
		    // / 2) = 15, which is rounded to the nearest int.
		    frame = animation[animation.clip.name].length * 
                    animation.clip.frameRate * 
                    (time / animation[animation.clip.name].length);
        }

		return (int)Mathf.Round(frame);
	}
	
    public override void Main()
    {}
}
