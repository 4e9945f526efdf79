/*
 * Per-course settings read by the builder and the camera controller, including the group the race
 * starts with and an optional snipe field of view.
 */
using UnityEngine;
using System.Collections.Generic;

public class CourseSetting : MonoBehaviour {
	public bool isTesting;
	public static readonly Color[] entryColors = new Color[]{
		new Color32 (255, 255, 255, 255),
		new Color32 (255, 255, 255, 255),
		new Color32 (42 , 42 , 42 , 255),
		new Color32 (42 , 42 , 42 , 255),
		new Color32 (237, 26 , 61 , 255),
		new Color32 (237, 26 , 61 , 255),
		new Color32 (0  , 103, 192, 255),
		new Color32 (0  , 103, 192, 255),
		new Color32 (255, 212, 0  , 255),
		new Color32 (255, 212, 0  , 255),
		new Color32 (0  , 128, 0  , 255),
		new Color32 (0  , 128, 0  , 255),
		new Color32 (245, 130, 32 , 255),
		new Color32 (245, 130, 32 , 255),
		new Color32 (248, 171, 166, 255),
		new Color32 (248, 171, 166, 255),
	};
	public List<Course.PointRange> pointRangeOverwriteList = new List<Course.PointRange> ();

	public CameraGroup startCameraGroup = CameraGroup.SnipeCamera;

	/// <summary>
	/// -1 means no override; CourseCameraController.Setup applies any other value to every snipe
	/// camera.
	/// </summary>
	public float defaultSnipeFieldOfView = -1;
}
