/*
 * Each frame, turns this object to face the Main Camera object found at start.
 */
using UnityEngine;

[System.Serializable()]
public class FaceCamera : MonoBehaviour
{
	private GameObject cam;

	public virtual void Start ()
	{
		cam = GameObject.Find ("Main Camera");
	}

	public virtual void Update ()
	{
		if (cam != null) {
			transform.LookAt (cam.transform);
		}
	}
}
