// Stand-in for 2D Toolkit's animated sprite: named clips, one of them playing; no picture.
using UnityEngine;

public class tk2dAnimatedSprite : MonoBehaviour
{
	public string[] clipNames = new string[0];
	public int clipId;
	public bool playing;

	public int GetClipIdByName(string name) { return System.Array.IndexOf(clipNames, name); }

	public void Play() { Play(clipId); }
	public void Play(int id)
	{
		clipId = id;
		playing = true;
	}
}
