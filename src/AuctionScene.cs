/*
 * Puts one horse model into the auction scene. Setup first turns off both shared horse models held
 * by ModelController. It then takes either the child or the HP horse, configures it, starts its
 * idle loop and parents it at horseRoot.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the horse it last placed in `horse`.
/// </summary>
public class AuctionScene : MonoBehaviour {
	public Transform horseRoot;
	public HorseControl horse;

	/// <summary>
	/// The old model is disabled before the new one is fetched, so only the chosen horse stays
	/// active. Its local transform is reset so it sits exactly on horseRoot.
	/// </summary>
	public void Setup(bool isChild, int flurID, List<int> markList) {
		DisableHorse();

		if (isChild) {
			horse = ModelController.GetChildHorse();
		}
		else {
			horse = ModelController.GetHpHorse();
		}
		horse.Setup(flurID, markList);
		horse.IdleLoop();
		horse.transform.SetParent(horseRoot);
		horse.transform.localPosition = Vector3.zero;
		horse.transform.localEulerAngles = Vector3.zero;
		horse.transform.localScale = Vector3.one;
	}


	public void DisableHorse() {
		ModelController.DisableHpHorse();
		ModelController.DisableChildHorse();
	}
}
