/*
 * Pins an object's local position and rotation to stored values, axis by axis, and reapplies them
 * every frame.
 */
using UnityEngine;

public class LockCoordinates : MonoBehaviour {

	public Vector3 m_LockPosition;
	public Vector3 m_LockRotation;

	public bool m_LockPositionX = true;
	public bool m_LockPositionY = true;
	public bool m_LockPositionZ = true;

	public bool m_LockRotationX = true;
	public bool m_LockRotationY = true;
	public bool m_LockRotationZ = true;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (m_LockRotation != transform.localRotation.eulerAngles)
		{
			if (!m_LockRotationX)
				m_LockRotation.x = transform.localRotation.eulerAngles.x;
			if (!m_LockRotationY)
				m_LockRotation.y = transform.localRotation.eulerAngles.y;
			if (!m_LockRotationZ)
				m_LockRotation.z = transform.localRotation.eulerAngles.z;
			
			transform.localRotation = Quaternion.Euler(m_LockRotation);
		}
		
		// Unlocked axes copy the current value into the stored target, locked axes keep it, and
		// the result is written back. For example, with only X locked at 0, a move to (3, 5, 1)
		// becomes (0, 5, 1).
		if (m_LockPosition != transform.localPosition)
		{
			if (!m_LockPositionX)
				m_LockPosition.x = transform.localPosition.x;
			if (!m_LockPositionY)
				m_LockPosition.y = transform.localPosition.y;
			if (!m_LockPositionZ)
				m_LockPosition.z = transform.localPosition.z;
			
			transform.localPosition = m_LockPosition;
		}
	}
}
