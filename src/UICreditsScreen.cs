/*
 * Returns to the start screen when the credits okay button is pressed.
 */
using UnityEngine;

public class UICreditsScreen : MonoBehaviour
{
	void Start()
	{

	}

	void Update()
	{

	}

	public void OkayButtonPressed() {

		UIHandler uic = GameHelper.GetUIHandlerClass();
		uic.ShowStart();
	}
}
