using UnityEngine;

/// <summary>
/// Each frame copies the parent's x and z world rotation and keeps the world y rotation at zero, so
/// turning the parent about y does not turn this object.
/// </summary>
public class CounterRotate : MonoBehaviour {
		
	// save the reference to the parent object
	private Transform m_ParentTransform;

	// Use this for initialization
	void Start () {
		
		// make sure gameObject is a child of another object
		m_ParentTransform = transform.parent;
	}

	// Update is called once per frame
	void Update () {
	
		// make sure a parent object exists
		if (m_ParentTransform == null) { return; }
		
		// update rotation
		transform.eulerAngles = new Vector3(m_ParentTransform.eulerAngles.x,
											m_ParentTransform.eulerAngles.y - m_ParentTransform.eulerAngles.y,
											m_ParentTransform.eulerAngles.z);
	}
	
}
