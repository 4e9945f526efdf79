/*
 * Turns this object in every late update, in edit mode too, so that it faces target_T.
 */
using UnityEngine;

/// <summary>
/// 自動看向目標Transform
/// </summary>

[ExecuteInEditMode]
public class AutoLookAt : MonoBehaviour
{
    public Transform target_T;

    public void Setup( Transform in_Target)
    {
        target_T = in_Target;
    }

	public void LateUpdate()
    {
        if (target_T != null)
        {
            var dir = -transform.position + target_T.position;
            // The turn is skipped when both positions coincide, because LookRotation needs a
            // non-zero direction.
            if(dir != Vector3.zero)
                transform.rotation = Quaternion.LookRotation(dir);
        }
    }
}
