/*
 * Bobs this object up and down around its starting height over game time.
 */
using UnityEngine;

[System.Serializable()]
public class OceanWaves : MonoBehaviour
{
	private double startY;
	public double rate = 1;
	public double amount = 1;

	public virtual void Start ()
	{
		startY = transform.position.y;
	}

	public virtual void Update ()
	{
		// Amount sets the swing in units either side of startY; rate scales time.
		var height = startY + (amount * Mathf.Sin ((float)(rate * Time.time)));
		var pos = transform.position;
		pos.y = (float)height;
		transform.position = pos;
	}
}
