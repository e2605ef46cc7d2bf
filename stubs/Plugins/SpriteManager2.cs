// A small working replacement of SpriteManager 2 (an outside library), written from the scripts' calls:
// sprites (PackedSprite, SuperSprite) that hold named animations and play them frame by frame on
// Time.deltaTime, and call a complete delegate when a non-looping one ends. Nothing is drawn.
using System;
using UnityEngine;

// One named animation of a sprite, as the inspector sets it.
[Serializable]
public class SpriteAnimation
{
	public string name = "";
	public int frameCount = 1;
	public float framerate = 15;
	public bool loop;
}

// The field type EnemySpawner declares; the scripts use nothing of it.
public class SpriteManager : MonoBehaviour
{
}

// Plays one animation of a list at a time; shared by SpriteBase and SuperSprite.
internal sealed class SpriteAnimator
{
	internal SpriteAnimation current;
	internal int frame;
	internal bool playing, paused;
	bool reverse;
	// Time sums in float fall a hair short (five steps of 0.02 make less than 0.1): this much is let pass.
	const float Slack = 1e-4f;
	float elapsed;

	internal string CurrentName { get { return current == null ? null : current.name; } }
	internal bool Animating { get { return playing && !paused; } }

	internal void Play (SpriteAnimation[] list, string name, bool restart, bool backwards, Component owner)
	{
		if (list != null)
			foreach (SpriteAnimation a in list)
				if (a != null && a.name == name) { Play(a, restart, backwards); return; }
		Debug.Log("Sprite " + owner.name + " has no animation \"" + name + "\"");
	}

	internal void Play (SpriteAnimation[] list, int index, bool restart, Component owner)
	{
		if (list != null && index >= 0 && index < list.Length && list[index] != null) { Play(list[index], restart, false); return; }
		Debug.Log("Sprite " + owner.name + " has no animation number " + index);
	}

	// Starts the animation from its first frame (its last when backwards); unless restart is set,
	// one that is already playing goes on as it is.
	void Play (SpriteAnimation anim, bool restart, bool backwards)
	{
		if (!restart && anim == current && Animating) return;
		current = anim;
		reverse = backwards;
		frame = backwards ? Frames - 1 : 0;
		elapsed = 0;
		playing = true;
		paused = false;
	}

	int Frames { get { return Math.Max(1, current.frameCount); } }

	internal void Stop () { playing = false; paused = false; }

	// Advances by the time passed; true when a non-looping animation has just ended.
	internal bool Advance (float deltaTime)
	{
		if (!Animating || current.framerate <= 0) return false;
		elapsed += deltaTime;
		float frameTime = 1f / current.framerate;
		while (elapsed >= frameTime - Slack)
		{
			elapsed -= frameTime;
			frame += reverse ? -1 : 1;
			if (frame >= 0 && frame < Frames) continue;
			if (current.loop) { frame = reverse ? Frames - 1 : 0; continue; }
			frame = reverse ? 0 : Frames - 1;
			playing = false;
			return true;
		}
		return false;
	}
}

public class SpriteBase : MonoBehaviour
{
	public delegate void AnimCompleteDelegate (SpriteBase sprite);

	// The sprite's animations, as the inspector sets them.
	public SpriteAnimation[] animations = new SpriteAnimation[0];

	readonly SpriteAnimator animator = new SpriteAnimator();
	AnimCompleteDelegate onComplete;
	bool hidden;

	public string CurrentAnimationName { get { return animator.CurrentName; } }
	public int CurrentFrame { get { return animator.frame; } }
	public bool IsAnimating { get { return animator.Animating; } }
	public bool IsHidden { get { return hidden; } }

	public void SetAnimCompleteDelegate (AnimCompleteDelegate del) { onComplete = del; }

	public void PlayAnim (string name) { animator.Play(animations, name, true, false, this); }
	public void PlayAnim (int index) { animator.Play(animations, index, true, this); }
	public void DoAnim (string name) { animator.Play(animations, name, false, false, this); }
	public void DoAnim (int index) { animator.Play(animations, index, false, this); }
	public void PlayAnimInReverse (string name) { animator.Play(animations, name, true, true, this); }
	public void StopAnim () { animator.Stop(); }

	public void Hide (bool hide)
	{
		hidden = hide;
		if (renderer != null) renderer.enabled = !hide;
	}

	void Update ()
	{
		if (animator.Advance(Time.deltaTime) && onComplete != null) onComplete(this);
	}
}

public class PackedSprite : SpriteBase
{
}

public class SuperSprite : MonoBehaviour
{
	public delegate void AnimCompleteDelegate (SuperSprite sprite);

	// The sprite's animations, as the inspector sets them.
	public SpriteAnimation[] animations = new SpriteAnimation[0];

	readonly SpriteAnimator animator = new SpriteAnimator();
	AnimCompleteDelegate onComplete;

	public string CurrentAnimationName { get { return animator.CurrentName; } }
	public int CurrentFrame { get { return animator.frame; } }
	public bool IsAnimating { get { return animator.Animating; } }
	public bool IsPaused { get { return animator.playing && animator.paused; } }

	public void SetAnimCompleteDelegate (AnimCompleteDelegate del) { onComplete = del; }

	public void PlayAnim (string name) { animator.Play(animations, name, true, false, this); }
	public void DoAnim (string name) { animator.Play(animations, name, false, false, this); }
	public void StopAnim () { animator.Stop(); }
	public void PauseAnim () { if (animator.playing) animator.paused = true; }
	public void UnpauseAnim () { animator.paused = false; }

	void Update ()
	{
		if (animator.Advance(Time.deltaTime) && onComplete != null) onComplete(this);
	}
}
