/*
 * SlowTime halves the game's time scale; PowerupScript calls it by message when clicked.
 */
using UnityEngine;

[System.Serializable()]
public class PowerupManagerScript : MonoBehaviour
{
	[System.NonSerialized]
	public static float bulletTime = 1f;

	public virtual void Start ()
	{
	}

	public virtual void Update ()
	{
	}

	public virtual void SlowTime ()
	{
		Time.timeScale = 0.5f;
	}
}
