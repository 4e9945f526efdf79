/*
 * Every late update, in edit mode too, sets the rotation to X = forceX and Z = 0 and keeps the
 * current Y angle.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FixUp : MonoBehaviour
{
    public float forceX = 0;
    private Transform _transform;
    /// <summary>
    /// Hides Component.transform with a property that caches the GetComponent lookup.
    /// </summary>
    public new Transform transform
    {
        get
        {
            if (_transform == null)
                _transform = GetComponent<Transform>();
            return _transform;
        }
    }

	public void LateUpdate()
    {
        if (transform != null)
        {
            // transform.transform reads the Transform's own transform property, which is the same
            // object.
            var orgEul = transform.transform.eulerAngles;
            transform.transform.eulerAngles = new Vector3( forceX, orgEul.y, 0);
        }
    }
}
