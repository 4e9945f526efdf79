/*
 * Sets up the house scene. It shows the decoration group that matches the user's house level, then
 * places the shared HP horse under horseRoot in its idle loop.
 */
using UnityEngine;
using System.Collections.Generic;

public class HouseScene : MonoBehaviour {
	public Transform lv1Root;
	public Transform lv2Root;
	public Transform lv3Root;

	public Transform horseRoot;

	public void Setup(int furID, List<int> markList) {
		// Exactly one root stays active: level 5 or higher shows lv3, levels 3 and 4 show lv2, and
		// anything lower shows lv1. For example, houseLV 4 shows lv2Root.
		if (Game.RuntimeData.user.houseLV >= 5) {
			lv1Root.gameObject.SetActive(false);
			lv2Root.gameObject.SetActive(false);
			lv3Root.gameObject.SetActive(true);
		}
		else if (Game.RuntimeData.user.houseLV >= 3) {
			lv1Root.gameObject.SetActive(false);
			lv2Root.gameObject.SetActive(true);
			lv3Root.gameObject.SetActive(false);
		}
		else {
			lv1Root.gameObject.SetActive(true);
			lv2Root.gameObject.SetActive(false);
			lv3Root.gameObject.SetActive(false);
		}

		var horse = ModelController.GetHpHorse();
		horse.Setup(furID, markList);
		horse.IdleLoop();
		horse.transform.SetParent(horseRoot);
		horse.transform.localPosition = Vector3.zero;
		horse.transform.localEulerAngles = Vector3.zero;
		horse.transform.localScale = Vector3.one;
	}

}
