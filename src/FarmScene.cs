/*
 * Places the shared child horse from ModelController under horseRoot, applies its ID and mark
 * list, starts its idle loop and resets its local transform.
 */
using UnityEngine;
using System.Collections.Generic;

public class FarmScene : MonoBehaviour {
	public Transform horseRoot;

	public void Setup(int flurID, List<int> markList) {
		var horse = ModelController.GetChildHorse();
		horse.Setup(flurID, markList);
		horse.IdleLoop();
		horse.transform.SetParent(horseRoot);
		horse.transform.localPosition = Vector3.zero;
		horse.transform.localEulerAngles = Vector3.zero;
		horse.transform.localScale = Vector3.one;
	}
}
