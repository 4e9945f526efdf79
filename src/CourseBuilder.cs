/*
 * Builds a race course by instantiating a scenery model and a Course object under the singleton's
 * transform, chosen by locale, track surface and, for one locale, race distance, and destroys them
 * again on clean-up. The singleton is assigned in Start, so Build and CleanUp need Start to have
 * run first. _CleanUp destroys only the pair the two fields currently hold, so calling it between
 * builds is what removes the previous course.
 */
using UnityEngine;

public class CourseBuilder : MonoBehaviour {
	private GameObject courseModel;

	private Course course;

	private static CourseBuilder _instance = null;

	public CourseBuilder() {
	}

	public static CourseBuilder instance {
		get {
			return _instance;
		}
	}

	void Start () {
		_instance = this;
	}

	/// <summary>
	/// Surface is checked before distance, and distance only matters for grass in the first locale:
	/// dirt at any distance gets the dirt prefab, grass at 1600 or 1800 gets its own prefab, and
	/// grass at 2000 falls through to the general grass prefab. The other locales ignore distance.
	/// </summary>
	public static Course Build(RaceCourse locale, RaceTrack track, int distance) {
		switch (locale) {
			case RaceCourse.HK:
				instance.courseModel = ZALLALOR_ResourcesController.Create (PrefabID.RC_ST_Model, instance.transform);
				if (track == RaceTrack.Dirt) {
					instance.course = ZALLALOR_ResourcesController.Create<Course> (PrefabID.RC_ST_Dirt, instance.transform);
				} else if (distance == 1600 || distance == 1800) {
					instance.course = ZALLALOR_ResourcesController.Create<Course> (PrefabID.RC_ST_Grass_1600_1800, instance.transform);
				} else {
					instance.course = ZALLALOR_ResourcesController.Create<Course> (PrefabID.RC_ST_Grass, instance.transform);
				}
				break;

			case RaceCourse.JP:
				instance.courseModel = ZALLALOR_ResourcesController.Create (PrefabID.RC_Tokyo_Model, instance.transform);
				if (track == RaceTrack.Dirt) {
					instance.course = ZALLALOR_ResourcesController.Create<Course> (PrefabID.RC_Tokyo_Dirt, instance.transform);
				} else {
					instance.course = ZALLALOR_ResourcesController.Create<Course> (PrefabID.RC_Tokyo_Grass, instance.transform);
				}
				break;

			case RaceCourse.EN:
				instance.courseModel = ZALLALOR_ResourcesController.Create (PrefabID.RC_Ascot_Model, instance.transform);
				instance.course = ZALLALOR_ResourcesController.Create<Course> (PrefabID.RC_Ascot, instance.transform);
				break;

			case RaceCourse.OG:
				instance.courseModel = ZALLALOR_ResourcesController.Create (PrefabID.RC_Glvck_Model, instance.transform);
				if (track == RaceTrack.Dirt) {
					instance.course = ZALLALOR_ResourcesController.Create<Course> (PrefabID.RC_Glvck_Dirt, instance.transform);
				} else {
					instance.course = ZALLALOR_ResourcesController.Create<Course> (PrefabID.RC_Glvck_Grass, instance.transform);
				}
				break;


		}

		instance.course.gameObject.SetActive (true);
		instance.course.setting.isTesting = false;
		return instance.course;
	}

	public static void CleanUp() {
		instance._CleanUp ();
	}

	public void _CleanUp() {
		if (courseModel != null) {
			GameObject.Destroy (courseModel);
			courseModel = null;
		}

		if (course != null) {
			GameObject.Destroy (course.gameObject);
			course = null;
		}
	}
}
