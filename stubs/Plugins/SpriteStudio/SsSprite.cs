// Stands in for SpriteStudio's SsSprite: the component that plays an SsAnimation (timing, parts, keys and bounds; nothing is drawn).
using System;
using UnityEngine;

public class SsSprite : MonoBehaviour
{
	public delegate void AnimationCallback(SsSprite sprite);

	/// <summary>Raised once when the sprite has played PlayCount times.</summary>
	public AnimationCallback AnimationFinished;

	[SerializeField]
	SsAnimation current;
	[SerializeField]
	int playCount;
	SsPart[] parts = new SsPart[0];
	bool paused;
	bool finished;
	double position;	// frames played since the count started
	int nextKeyFrame;	// first frame (counted as position) whose keys are not raised yet

	/// <summary>Setting it builds the parts and plays from the first frame.</summary>
	public SsAnimation Animation {
		get { return current; }
		set {
			current = value;
			parts = new SsPart[value != null ? value.Parts.Count : 0];
			for (int i = 0; i < parts.Length; i++) {
				var res = value.Parts[i];
				parts[i] = new SsPart(res, string.IsNullOrEmpty(res.Image) ? null : value.GetMaterial(res.Image));
			}
			ResetAnimationStatus();
		}
	}

	// A copy made by Instantiate gets the animation only: its parts are built again here.
	void Awake()
	{
		if (current != null) {
			Animation = current;
		}
	}

	int Length { get { return current != null ? Math.Max(current.FrameCount, 0) : 0; } }

	/// <summary>How many times to play: 0 = loop forever. Setting it starts the count again from the current play.</summary>
	public int PlayCount {
		get { return playCount; }
		set {
			playCount = value;
			if (finished) {
				ResetAnimationStatus();
			} else if (Length > 0) {
				int start = (int)(position / Length) * Length;
				position -= start;
				nextKeyFrame -= start;
			}
		}
	}

	public SsPart[] GetParts()
	{
		return parts;
	}

	public SsPart GetPart(int index)
	{
		return index >= 0 && index < parts.Length ? parts[index] : null;
	}

	public SsPart GetPart(string name)
	{
		return Array.Find(parts, p => p._res.Name == name);
	}

	public void Play()
	{
		paused = false;
	}

	public void Pause()
	{
		paused = true;
	}

	/// <summary>Back to the first frame with the count started again.</summary>
	public void ResetAnimationStatus()
	{
		position = 0;
		nextKeyFrame = 0;
		finished = false;
	}

	/// <summary>Advances by this frame's Time.deltaTime unless paused or finished.</summary>
	public void UpdateSprite()
	{
		if (!paused && !finished) {
			Advance(current != null ? Time.deltaTime * current.FPS : 0);
		}
	}

	/// <summary>Updates the sprite at its current frame even when paused: nothing is drawn, so the state stays as it is.</summary>
	public void UpdateAlways()
	{
		if (!finished) {
			Advance(0);
		}
	}

	void Advance(double frames)
	{
		int length = Length;
		double end = playCount > 0 ? (double)length * playCount : double.PositiveInfinity;
		position = Math.Min(position + frames, end);
		if (length > 0) {
			// Keys of every frame reached since the last update, across loops.
			for (; nextKeyFrame <= position && nextKeyFrame < end; nextKeyFrame++) {
				foreach (var part in parts) {
					part.RaiseKeys(nextKeyFrame % length);
				}
			}
			if (playCount == 0 && position >= length) {
				int start = (int)(position / length) * length;
				position -= start;
				nextKeyFrame -= start;
			}
		}
		if (position >= end) {
			finished = true;
			if (AnimationFinished != null) {
				AnimationFinished(this);
			}
		}
	}

	/// <summary>Whether the point (world coordinates) lies in the sprite's bounds; ignoreZ compares x and y only.</summary>
	public bool ContainsPoint(Vector3 point, bool ignoreZ)
	{
		if (current == null) {
			return false;
		}
		var a = current;
		Vector3 min = Vector3.one * float.MaxValue, max = Vector3.one * float.MinValue;
		foreach (var corner in new[] { new Vector3(a.Left, a.Top), new Vector3(a.Left + a.Width, a.Top), new Vector3(a.Left, a.Top + a.Height), new Vector3(a.Left + a.Width, a.Top + a.Height) }) {
			var w = transform.TransformPoint(corner);
			min = Vector3.Min(min, w);
			max = Vector3.Max(max, w);
		}
		return point.x >= min.x && point.x <= max.x && point.y >= min.y && point.y <= max.y && (ignoreZ || (point.z >= min.z && point.z <= max.z));
	}
}
