/*
 * Holds a box collider and a HorseControl reference; both trigger handlers are empty.
 */
using UnityEngine;

public class HorseHeadCollider : MonoBehaviour {

	public BoxCollider headCollider;
	public HorseControl control;

	public void OnTriggerEnter(Collider other)
	{
	}

	public void OnTriggerExit(Collider other)
	{
	}
}
