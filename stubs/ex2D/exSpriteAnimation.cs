// Stand-in for ex2D 1.x's exSpriteAnimation (not ex2D's code): plays named frame clips on a timeline over scaled time; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

// A clip as scene data gives it. A name no clip has plays as a blank clip with these defaults.
[Serializable]
public class exSpriteAnimClip
{
	public string name = "";
	public int frameCount = 6;
	public float frameRate = 12f;
	public bool loop;
	public float length { get { return frameRate > 0f ? frameCount / frameRate : 0f; } }
}

public class exSpriteAnimation : MonoBehaviour
{
	public List<exSpriteAnimClip> animations = new List<exSpriteAnimClip>();
	public string defaultAnimation = "";

	private exSpriteAnimClip current;
	private float time;
	private bool playing, paused;

	private exSpriteAnimClip Find(string name)
	{
		exSpriteAnimClip clip = animations.Find(c => c.name == name);
		if (clip == null) animations.Add(clip = new exSpriteAnimClip { name = name });
		return clip;
	}

	public void Play(string name) { Play(name, 0); }

	public void Play(string name, int frame)
	{
		current = Find(name);
		time = frame / Mathf.Max(current.frameRate, 0.0001f);
		playing = true;
		paused = false;
	}

	public void PlayDefault()
	{
		if (!string.IsNullOrEmpty(defaultAnimation)) Play(defaultAnimation);
	}

	public void Stop() { playing = false; paused = false; current = null; time = 0f; }
	public void Pause() { paused = true; }
	public void Resume() { paused = false; }

	// Shows the given frame of a clip, not playing.
	public void SetFrame(string name, int index)
	{
		current = Find(name);
		time = index / Mathf.Max(current.frameRate, 0.0001f);
		playing = false;
	}

	public bool IsPlaying(string name)
	{
		return playing && current != null && (string.IsNullOrEmpty(name) || current.name == name);
	}

	public int GetCurFrameIndex()
	{
		if (current == null) return 0;
		return Mathf.Clamp((int)(time * current.frameRate), 0, Mathf.Max(current.frameCount - 1, 0));
	}

	private void Update()
	{
		if (!playing || paused || current == null) return;
		time += Time.deltaTime;
		if (time < current.length) return;
		if (current.loop && current.length > 0f) time %= current.length;
		else { time = current.length; playing = false; }
	}
}
