/*
 * Runs the startup sequence in order: caps the frame rate, loads the database, starts purchasing,
 * applies saved audio mutes, then shows the landing background and view.
 */
using UnityEngine;

public class BootLoader : MonoBehaviour {

	void Start () {
		Application.targetFrameRate = 30;

		Game.Database.Load ();

        IAPController.init();

		AudioController.SFXMute = PlayerPrefController.muteSFX;
		AudioController.BGMMute = PlayerPrefController.muteBGM;
		BackgroundController.SetBackground (BackgroundController.backgroundID.landing);

		ViewController.Show (ViewIdentifier.Landing_View, null);


    }
}
