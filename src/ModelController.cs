/*
 * Keeps one scene-wide instance that shows one 3D model at a time in front of its own camera.
 * Setup clears the previous model and places the camera from a per-type table. It enables bloom
 * only for the farm, creates the type's prefab under this object and records it as the current
 * model. Two horse objects are created lazily and moved back under this object before each clear,
 * so destroying the current model leaves them alive. MoveCamera tweens the camera from its present
 * pose to a given setting.
 */
using UnityEngine;
using System.Collections.Generic;


public class ModelController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. Every static member that reaches instance throws NullReferenceException if it
    /// is called before this component has woken.
    /// </summary>
    public static ModelController instance;

    public new Camera camera;
    public Camera3Dto2D camera3D;
    /// <summary>
    /// Destroyed by the next Clear, which _Setup always calls first.
    /// </summary>
    public static GameObject currentGameObject;
    private static HorseControl hpHorse;
    private static HorseControl childHorse;

    #region Camera Transform
	private Vector3 _originPos;
	private Vector3 _originRotation;
	private float _originFov;
	#endregion

    /// <summary>
    /// Read by indexer, so a ModelType missing here makes _Setup throw KeyNotFoundException after
    /// the old model is cleared but before a new one is created.
    /// </summary>
    public static readonly Dictionary<ModelType, ModelSetting> modalSetting = new Dictionary<ModelType, ModelSetting>()
    { 
        { ModelType.LuckyDraw,  new ModelSetting(PrefabID.LuckyDrawScene,  new CameraSetting(new Vector3(0,2.25f,-6),new Vector3(10,0,0),60 )) },
        { ModelType.Auction,    new ModelSetting(PrefabID.AuctionScene,  new CameraSetting(new Vector3(0f,3.6f,-10f),new Vector3(10,0,0),22 )) },
        { ModelType.House,      new ModelSetting(PrefabID.HouseScene,  new CameraSetting(new Vector3(1.233f,1.83f,-4.382f),new Vector3(5,-22.84f,0),60 )) },
        { ModelType.Farm,       new ModelSetting(PrefabID.FarmScene,  new CameraSetting(new Vector3(-29.2f,1.3f,17.9f),new Vector3(4f,135f,0),40 )) },
        { ModelType.JockeySilk, new ModelSetting(PrefabID.JockeySilkScene,  new CameraSetting(new Vector3(0,0,0),new Vector3(0,0,0),60 )) },
    };

    /// <summary>
    /// Same position as the LuckyDraw entry with a different rotation and a field of view of 30, so
    /// tweening to it from a LuckyDraw setup only turns and zooms the camera.
    /// </summary>
    public static readonly CameraSetting gachaZoomIn = new CameraSetting(new Vector3(0,2.25f,-6),new Vector3(20,-10,0),30 );

    public void Awake ()
    {
        instance = this;
    }

    #region HP Horse
    public static HorseControl GetHpHorse()
    {
        // Created once and reused; every call, including those from DisableHpHorse, activates it.
        if( hpHorse == null )
        {
            hpHorse = ZALLALOR_ResourcesController.Create<HorseControl>( PrefabID.Horse_Hp , instance.transform);
        }
        hpHorse.gameObject.SetActive( true );
        return hpHorse;
    }

    public void EnableHpHorse()
    {
        GetHpHorse().gameObject.SetActive( true );
    }

    public static void DisableHpHorse()
    {
        // Each GetHpHorse call here creates the horse if needed and activates it. Disabling a
        // never-created horse therefore first instantiates it, then pauses and hides it.
        GetHpHorse().Pause();
        GetHpHorse().gameObject.SetActive( false );
    }
    #endregion

    #region Child Horse
    public static HorseControl GetChildHorse()
    {
        if( childHorse == null )
        {
            childHorse = ZALLALOR_ResourcesController.Create<HorseControl>( PrefabID.Horse_Child , instance.transform);
        }
        childHorse.gameObject.SetActive( true );
        return childHorse;
    }

    public void EnableChildHorse()
    {
        GetChildHorse().gameObject.SetActive( true );
    }

    public static void DisableChildHorse()
    {
        // Same order as DisableHpHorse: pause, then hide.
        GetChildHorse().Pause();
        GetChildHorse().gameObject.SetActive( false );
    }
    #endregion

    public static T Setup<T>( ModelType type  ) where T : Component
    {


        return instance._Setup<T>( type );
    }

    /// <summary>
    /// Clearing first resets bloom and removes the previous model before this type's settings are
    /// applied.
    /// </summary>
    public T _Setup<T>( ModelType type  ) where T : Component
    {
        // Clean;
        Clear();

        // Set Camera Position
        camera.transform.localPosition = modalSetting[ type ].cameraSetting.position;
        camera.transform.localEulerAngles = modalSetting[ type ].cameraSetting.rotation;
        camera.fieldOfView = modalSetting[ type ].cameraSetting.fov;

        // Bloom Setting
        if( type == ModelType.Farm )
        {
            // Clear has just turned bloom off, so only the Farm type runs with it on.
            camera3D.bloomEffect.enabled = true;
        }

        // Instance Model
        var model = ZALLALOR_ResourcesController.Create<T>( modalSetting[ type ].prefabID );
        // SetParent keeps the world pose, so localPosition is zeroed next to put the model at this
        // object's origin.
        model.transform.SetParent( transform );
        model.transform.localPosition = Vector3.zero;

        // Recorded so the next Clear can destroy it; the horses are not tracked through this
        // field.
        currentGameObject = model.gameObject;
        return model;
    }

    public static void Clear()
    {
        if( hpHorse != null )
        {
            // A horse may sit inside the current model. Moving it back under this object first
            // keeps Destroy, which also removes children, from taking it.
            hpHorse.transform.SetParent( instance.transform );
        }

        if( childHorse != null )
        {
            childHorse.transform.SetParent( instance.transform );
        }

        if( currentGameObject != null )
        {
            // Unity performs Destroy at the end of the frame, so the old model still exists while
            // _Setup builds the new one in the same frame.
            Destroy( currentGameObject );
        }

        instance.camera3D.bloomEffect.enabled = false;
    }

    public static void MoveCamera( CameraSetting camSetting, float time = 0.5f )
    {
        instance._MoveCamera( camSetting, time );
    }

    public void _MoveCamera( CameraSetting camSetting, float time = 0.5f )
    {
        // The start pose is read at call time, so the tween runs from wherever the camera is, even
        // partway through an earlier tween.
        _originPos = camera.transform.localPosition;
        _originRotation = camera.transform.localEulerAngles;
        _originFov = camera.fieldOfView;

        Common.iTweenChange( instance.camera.gameObject , time , ( float t ) => 
        { 
            // Lerp clamps t to 0..1; at t = 0.5 a move from y 2 to y 4 gives y 3.
            camera.transform.localPosition = Vector3.Lerp( _originPos, camSetting.position, t );
            camera.transform.localEulerAngles = Vector3.Lerp( _originRotation, camSetting.rotation, t );
            // -1 is the CameraSetting default for no field of view given, so the zoom is left as
            // it is.
            if( camSetting.fov != -1 )
            {
                camera.fieldOfView = Mathf.Lerp( _originFov, camSetting.fov, t ); 
            }
        }, () =>
        {

        } );
    }
}

/// <summary> 模型顯示的共通設定 </summary>
public class ModelSetting
{
    /// <summary> prefab檔名 </summary>
    public PrefabID prefabID;
    /// <summary> 攝影機設定 </summary>
    public CameraSetting cameraSetting;

    public ModelSetting( PrefabID pID , CameraSetting cSetting )
    {
        prefabID = pID;
        cameraSetting = cSetting;
    }
}

public class CameraSetting
{
    public Vector3 position;
    public Vector3 rotation;
    /// <summary>
    /// -1 marks no field of view. The constructor only overwrites it for other values, and
    /// _MoveCamera skips the zoom when it is -1.
    /// </summary>
    public float fov = -1;

    public CameraSetting( Vector3 pos , Vector3 rotate , float in_fov = -1 )
    {
        position = pos;
        rotation = rotate;
        if( in_fov != -1 )
        {
            fov = in_fov;
        }
    }
}
