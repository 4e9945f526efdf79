/*
 * A track waypoint that mirrors its local transform in serialized pos, rotation and scale fields:
 * in the editor outside play mode Update copies the transform into them, and UpdateTransform
 * writes them back. Its range is the lane width across the track, measured along the right vector.
 * The static factories instantiate the "WayPoint" resource, optionally parent it, place it
 * sideways from a centre waypoint (a random step from a previous offset, the same fraction of the
 * width, or an even spread by horse index) and copy the centre's rotation, scale and range.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Waypoint : MonoBehaviour {
	public Vector3 pos = new Vector3();
	public Vector3 rotation = new Vector3();
	public Vector3 scale = new Vector3();
	public float range = 0.0f;

	public Vector3 globalPos
	{
		get
		{
			return transform.position;
		}
		// Setting the world position also recaptures the local pos, so a following UpdateTransform
		// keeps the point where it was placed.
		set
		{
			transform.position = value;
			pos = transform.localPosition;
		}
	}

	public void CopyWaypoint(Waypoint wp)
	{
		globalPos = wp.globalPos;
		rotation = wp.rotation;
		scale = wp.scale;
		range = wp.range;
	}

	public static Waypoint CloneWaypoint(Waypoint in_wp, Transform parentTo = null)
	{
		Waypoint wp = ResourcesController.Create<Waypoint> ("WayPoint", null);

		// Parenting happens before globalPos is set, so pos is captured relative to the new
		// parent.
		if (parentTo != null) {
			wp.transform.parent = parentTo;
		}

		wp.CopyWaypoint (in_wp);
		wp.UpdateTransform ();

		return wp;
	}

	public void Adjust(Waypoint reterenceWP , float xDistance)
	{
		// Only the position follows the reference; this waypoint keeps its own rotation, scale and
		// range.
		globalPos = reterenceWP.globalPos + xDistance * reterenceWP.transform.right;
		UpdateTransform ();
	}

	public static Waypoint CreateLifeWaypoint(Waypoint in_wp, Transform parentTo = null)
	{
		Waypoint wp = ResourcesController.Create<Waypoint> ("WayPoint", null);

		if (parentTo != null) {
			wp.transform.parent = parentTo;
		}

        // Random sideways offset within ±range/2 of the source point. It is applied in world space,
        // using the source's world right vector.
        wp.globalPos = in_wp.globalPos + UnityEngine.Random.Range(-in_wp.range / 2.0f, in_wp.range / 2.0f) * in_wp.transform.right;
        wp.rotation = in_wp.rotation;
		wp.scale = in_wp.scale;
		wp.range = in_wp.range;

		wp.UpdateTransform ();
		return wp;
	}

	public static Waypoint CreateLifeWaypoint(Waypoint centerWp, Waypoint LastCenterWp , Waypoint lastWaypoint, float ranRange, out float randomResult, Transform parentTo = null)
	{
		Waypoint wp = ResourcesController.Create<Waypoint> ("WayPoint", null);

		if (parentTo != null) {
			wp.transform.parent = parentTo;
		}

		float randomMin = -ranRange / 2.0f;
		float randomMax = ranRange / 2.0f;

		float wpMin = -centerWp.range / 2.0f;
		float wpMax = centerWp.range / 2.0f;

		// Example: centre range 10 allows offsets -5..5 and ranRange 4 allows a step of ±2; a
		// previous offset of 4 could reach 6, which overshoots by 1, so the step is drawn from
		// -3..1 and lands within 1..5.
		float distanceFromCenter = GetDistanceFromCenterWP(LastCenterWp , lastWaypoint);
		if(distanceFromCenter + randomMin < wpMin)
		{
			float diff = Mathf.Abs(wpMin - (distanceFromCenter + randomMin));

			//offside
			distanceFromCenter += UnityEngine.Random.Range(randomMin + diff , randomMax + diff);
		}
		else if(distanceFromCenter + randomMax > wpMax)
		{
			float diff = Mathf.Abs(distanceFromCenter + randomMax - wpMax);

			//offside
			distanceFromCenter += UnityEngine.Random.Range(randomMin - diff , randomMax - diff);
		}
		else
		{
			distanceFromCenter += UnityEngine.Random.Range(randomMin , randomMax);
		}
			
		randomResult = distanceFromCenter;
		wp.globalPos = centerWp.globalPos + distanceFromCenter * centerWp.transform.right;
		wp.rotation = centerWp.rotation;
		wp.scale = centerWp.scale;
		wp.range = centerWp.range;

		wp.UpdateTransform ();
		return wp;
	}

	public static Waypoint CreateLifeWaypoint_BaseOnWPRange(Waypoint centerWp, Waypoint LastCenterWp, Waypoint lastWaypoint,out float xResult, Transform parentTo = null)
	{
		Waypoint wp = ResourcesController.Create<Waypoint> ("WayPoint", null);

		if (parentTo != null) {
			wp.transform.parent = parentTo;
		}

		float distanceFromCenter = GetDistanceFromCenterWP (LastCenterWp, lastWaypoint);
		// Keeps the same fraction of the half-width: an offset of 2.5 on a lane of range 10 is
		// ratio 0.5, which gives 2 on a lane of range 8.
		float lastDistanceRatio = distanceFromCenter / (LastCenterWp.range / 2.0f);
		float thisDistanceFromCenter = (centerWp.range / 2.0f) * lastDistanceRatio;
		xResult = thisDistanceFromCenter;
		wp.globalPos = centerWp.globalPos + thisDistanceFromCenter * centerWp.transform.right;
		wp.rotation = centerWp.rotation;
		wp.scale = centerWp.scale;
		wp.range = centerWp.range;

		wp.UpdateTransform ();
		return wp;
	}

	public static Waypoint CreateLifeWaypoint_BaseOnHorseID(Waypoint centerWp, int horseId,int totalHorse ,out float xResult, Transform parentTo = null)
	{
        Waypoint wp = ResourcesController.Create<Waypoint> ("WayPoint", null);

		if (parentTo != null) {
			wp.transform.parent = parentTo;
		}

		// Example: range 10 and 5 horses give a spacing of 2.5, so horse ids 0 to 4 get offsets
		// -5, -2.5, 0, 2.5 and 5.
		float defaultOffset = centerWp.range / (totalHorse - 1);
		float offset = -centerWp.range / 2.0f + defaultOffset * horseId;

		xResult = offset;
		wp.globalPos = centerWp.globalPos + offset * centerWp.transform.right;
		wp.rotation = centerWp.rotation;
		wp.scale = centerWp.scale;
		wp.range = centerWp.range;

		wp.UpdateTransform ();
		return wp;
	}

	public static float GetDistanceFromCenterWP(Waypoint centerWP , Waypoint myWP)
	{
		bool isSameDir = false;

		// The right axis comes from the stored rotation field, not from the transform. The result
		// is the full straight-line distance, made negative when the direction to myWP does not
		// match that axis, so it is a signed offset rather than a projection.
		var center_r = Quaternion.Euler(centerWP.rotation);
		var centerRightDir = center_r * Vector3.right;

		Vector3 otherWPdir = (myWP.globalPos - centerWP.globalPos).normalized;
		if(Library.MathLib.isSameDirection(centerRightDir , otherWPdir))
		{
			isSameDir = true;
		}
		else
		{
			isSameDir = false;
		}

		float distance = Vector3.Distance (centerWP.globalPos, myWP.globalPos);
		if (isSameDir == false) {
			distance *= -1;
		}

		return distance;
	}

	public void OnDrawGizmos()
	{
		Gizmos.color = new Color (1,1,1);
		// The wire sphere's radius is half the range, matching the ±range/2 offsets used above;
		// the black ray starts 10 units up and shows the forward direction.
		Gizmos.DrawWireSphere(globalPos , range / 2.0f);

		Gizmos.color = new Color(0,0,0);
		Gizmos.DrawRay (globalPos + new Vector3 (0, 10, 0), transform.forward * 50);
	}

	// Update is called once per frame
	public void Update () {
		// Runs only while editing, so moving the object in the scene stores its new transform in
		// the serialized fields.
		if (Application.isEditor && !Application.isPlaying) {
			pos = transform.localPosition;
			rotation = transform.localEulerAngles;
			scale = transform.localScale;
		}
	}

	public void UpdateTransform()
	{
		transform.localPosition = pos;
		transform.localEulerAngles = rotation;
		transform.localScale = scale;
	}
}
