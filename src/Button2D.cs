/*
 * Turns this object's collider into a clickable button. Each frame it casts a ray from the camera
 * tagged MainCamera through the mouse position. When the nearest hit within 100 units is this
 * collider and the left button is released, it sends the Message string to MessageTarget.
 * DisableButton and ResetButton change state only when the given ID matches m_ButtonID, so one
 * broadcast call affects only the matching button.
 */
using UnityEngine;

public class Button2D : MonoBehaviour {
	public GameObject MessageTarget;
	public string Message;
	
	public bool m_ButtonEnabled = true;
	public int m_ButtonID;
	
	// control fields
	[HideInInspector]
	public Camera m_Camera;
	
	// Use this for initialization
	void Start () {
		InitGameObjects();
	}
	
	void InitGameObjects()
	{
		if (!m_ButtonEnabled)
		{
			DisableButton(m_ButtonID);
		}
		
		// set camera
		GameObject cameraObj = GameObject.FindGameObjectWithTag("MainCamera");
		if (cameraObj != null)
		{
			m_Camera = cameraObj.GetComponent<Camera>();
		}
	}

	// Update is called once per frame
	void Update () {		
		if (m_ButtonEnabled == false || gameObject.active == false || m_Camera == null)
		{
			return;
		}
		
		Ray mouseRay = m_Camera.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		// Only the nearest hit counts, so another collider in front of this one blocks the click.
		if (Physics.Raycast(mouseRay, out hit, 100.0f))
		{
			if (hit.collider == collider)
			{
				if (Input.GetMouseButtonUp(0))
				{
					MouseUp();
				}
			}
		}
	}
	
	void MouseUp()
	{
		if (m_ButtonEnabled == false || MessageTarget == null || Message.Length <= 0)
		{
			return;
		}
		
		MessageTarget.SendMessage(Message);
	}
	
	public void DisableButton(int buttonID)
	{
		if (buttonID != m_ButtonID)
		{
			return;	
		}
		
		m_ButtonEnabled = false;
	}
	
	public void ResetButton(int buttonID)
	{
		if (buttonID != m_ButtonID)
		{
			return;	
		}
		
		m_ButtonEnabled = true;
	}
}
