/*
 * Clicking this object tells the PowerupManager object to slow time, then destroys this object.
 */
using UnityEngine;

[System.Serializable()]
public class PowerupScript : MonoBehaviour
{
	public virtual void Start ()
	{
	}

	public virtual void Update ()
	{	
	}


	public virtual void OnMouseDown ()
	{
		GameObject.Find ("PowerupManager").SendMessage ("SlowTime");
		Destroy (gameObject);
	}
}
