/*
 * Declares a private integer sum and an Action callback; no methods.
 */
using UnityEngine;
using System;



public class ParentalGateBehaviour: MonoBehaviour {
	private int parentsOnlySum = 0;
	private Action parentalGateCallback;
}
