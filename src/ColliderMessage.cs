using UnityEngine;

// sends a specific method name to a target object
// when a collider object collides with this collider
public class ColliderMessage : MonoBehaviour {
	
	/// <summary>
	/// Target receives m_MessageName with the entering collider as its argument.
	/// </summary>
	public GameObject m_MessageTarget;
	public string m_MessageName;
	
	public void OnTriggerEnter(Collider other)
	{
		// are all fields valid?
		if (other == null || m_MessageTarget == null || m_MessageName == string.Empty) { return; }
			
		// send message to target game"object"
		m_MessageTarget.SendMessage(m_MessageName, other);
	}
}
