/*
 * Exposes PlayOpenAnimation, which does nothing when called.
 */
using UnityEngine;

public class GateNode : MonoBehaviour {


	public void PlayOpenAnimation () {
		
	}
}
