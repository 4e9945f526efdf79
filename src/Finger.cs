/*
 * Keeps one static pointer object. Create builds it once from its prefab. MoveFromTo places it at
 * from and loops an iTween move to to over 1.5 seconds. Disable stops the tween and destroys the
 * object.
 */
using UnityEngine;

public class Finger : MonoBehaviour
{
    public static Finger instance;

    public static Finger Create()
    {
        // 沒有則創建
        if (instance == null)
        {
            instance = ZALLALOR_ResourcesController.Create<Finger>(PrefabID.Finger);
        }
        return instance;
    }

    public static void MoveFromTo(Vector3 from, Vector3 to)
    {
        // Create stores the new object in instance, so the lines below can use it.
        if (instance == null)
            Create();

        instance.transform.position = from;
        iTween.MoveTo(instance.gameObject, iTween.Hash("position", to, "time", 1.5f, "looptype", iTween.LoopType.loop));
    }

    public static void Disable()
    {
        if (instance != null)
        {
            iTween.Stop(instance.gameObject);
            // After Destroy, Unity's == reports instance as null, so the next Create or MoveFromTo
            // builds a fresh one.
            Destroy(instance.gameObject);
        }
    }
}
