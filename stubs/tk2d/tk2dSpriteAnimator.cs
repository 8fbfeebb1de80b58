// Stands in for 2D Toolkit's sprite animation library, clips and animator: clips played over frames onto the tk2dSprite beside it.
using System;
using UnityEngine;

[Serializable]
public class tk2dSpriteAnimationFrame
{
	public tk2dSpriteCollectionData spriteCollection; // null: the sprite's own collection
	public int spriteId;
}

[Serializable]
public class tk2dSpriteAnimationClip
{
	public enum WrapMode { Loop, LoopSection, Once, PingPong, Single }
	public string name;
	public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
	public float fps = 30f;
	public int loopStart;
	public WrapMode wrapMode = WrapMode.Loop;
}

public class tk2dSpriteAnimation : MonoBehaviour
{
	public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];

	public tk2dSpriteAnimationClip GetClipByName(string name)
	{
		return Array.Find(clips, c => c != null && c.name == name);
	}
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	public tk2dSpriteAnimation Library;
	tk2dSpriteAnimationClip clip;
	float clipTime;
	bool playing, paused;

	public bool Playing { get { return playing; } } // stays true while paused, as tk2d's does

	public void PlayFromFrame(string name, int startFrame)
	{
		tk2dSpriteAnimationClip c = Library != null ? Library.GetClipByName(name) : null;
		if (c == null || c.frames.Length == 0) { Debug.LogWarning("tk2dSpriteAnimator: no clip \"" + name + "\""); return; }
		clip = c;
		playing = c.wrapMode != tk2dSpriteAnimationClip.WrapMode.Single;
		paused = false;
		clipTime = c.wrapMode == tk2dSpriteAnimationClip.WrapMode.Single ? 0 : startFrame;
		ShowFrame(FrameAt((int)clipTime));
	}

	public void Stop() { playing = false; paused = false; }
	public void Pause() { paused = true; }
	public void Resume() { paused = false; }

	void Update()
	{
		if (!playing || paused || clip == null) return;
		clipTime += Time.deltaTime * clip.fps;
		int f = (int)(clipTime + 1e-4f);
		ShowFrame(FrameAt(f));	// a Once clip holds its last frame and stops there
		// Only playing is cleared when a Once clip ends; tk2d would also call its
		// AnimationCompleted delegate, which this stub lacks.
		if (clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once && f >= clip.frames.Length) playing = false;
	}

	int FrameAt(int f)
	{
		int n = clip.frames.Length;
		switch (clip.wrapMode)
		{
			case tk2dSpriteAnimationClip.WrapMode.LoopSection:
				int start = Math.Min(clip.loopStart, n - 1);
				return f < start ? f : start + (f - start) % (n - start);
			case tk2dSpriteAnimationClip.WrapMode.PingPong:
				if (n < 2) return 0;
				int k = f % (2 * n - 2);
				return k < n ? k : 2 * n - 2 - k;
			case tk2dSpriteAnimationClip.WrapMode.Loop:
				return f % n;
			default:
				return Math.Min(f, n - 1);
		}
	}

	void ShowFrame(int f)
	{
		tk2dSprite sprite = GetComponent<tk2dSprite>();
		tk2dSpriteAnimationFrame fr = clip.frames[f];
		if (sprite != null && fr != null) sprite.SetSprite(fr.spriteCollection != null ? fr.spriteCollection : sprite.Collection, fr.spriteId);
	}
}
