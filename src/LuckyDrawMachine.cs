/*
 * Drives one gacha wheel. Setup shows the first gachaCount balls, gives each a material by rank
 * plus an extra effect for SSS and SS, hides the rest and keeps the Animator off. Awake hashes the
 * Play and Idle state paths. Play turns the Animator on, starts the Play state and, when a finish
 * action is known, waits a fixed time chosen by the count and then calls it. PlayAudio is called
 * from the animation with a step number and chooses sounds by whether one ball or several are
 * drawn.
 */
using System.Collections;
using System.Collections.Generic;
using Data;
using HutongGames.PlayMaker;
using UnityEngine;


public class LuckyDrawMachine : MonoBehaviour
{
    public Transform    handle;         // 轉輪把手
    public Animator     anim;           // 轉輪動畫久控制器
    public List<GameObject> ballList    = new List<GameObject>();   // 小球物件陣列
    /// <summary>
    /// Indexed by rank, from 0 for C up to 5 for SSS, so the list needs at least six entries.
    /// </summary>
    public List<Material>   ballMaterialList = new List<Material>();   // 小球材質陣列
    public bool         isPlaying;      // 是否轉動中
    public System.Action OnPlayFinished; // 轉輪動畫播放完畢後要執行的動作
    private int         gachaCount;

    /// <summary>
    /// Wait times in seconds for _OnPlayFinsihed: the short one for a single draw, the long one for
    /// more.
    /// </summary>
    private const float playAnimLength_Short = 4.7999997f;
    private const float playAnimLength_Long = 5.8999996f;
    public int          idleHash;
    public int          playHash;



    // 初始化轉輪(小球顏色與數量)
    public void Setup( int in_gachaCount, List<Data.GachaItemData> itemData )
    {
        gachaCount = in_gachaCount;
        // The Animator stays off until Play turns it on.
        anim.enabled = false;
        for(int i = 0 ; i < ballList.Count ; i++)
        {
            // itemData needs an entry for each shown ball. For example, a count of 3 on a 10-ball
            // list shows balls 0 to 2 and reads itemData[0..2].
            if(i < gachaCount)
            {
                ballList[i].gameObject.SetActive(true);
                switch ((Data.Rank)itemData[i].rank)
                {
                    case Rank.SSS:
                        // The effect prefab is created as a child of the ball.
                        ZALLALOR_ResourcesController.Create( PrefabID.Vfx_Gacha_SSS_Ball, ballList[i].transform);
                        ballList[i].GetRenderer().material = ballMaterialList[5];
                        break;
                    case Rank.SS:
                        ZALLALOR_ResourcesController.Create( PrefabID.Vfx_Gacha_SS_Ball, ballList[i].transform);
                        ballList[i].GetRenderer().material = ballMaterialList[4];
                        break;
                    case Rank.S:
                        ballList[i].GetRenderer().material = ballMaterialList[3];
                        break;
                    case Rank.A:
                        ballList[i].GetRenderer().material = ballMaterialList[2];
                        break;
                    case Rank.B:
                        ballList[i].GetRenderer().material = ballMaterialList[1];
                        break;
                    case Rank.C:
                        ballList[i].GetRenderer().material = ballMaterialList[0];
                        break;
                    // Any other rank keeps the ball's current material.
                    default:
                        break;
                }
            }
            else
            {
                ballList[i].gameObject.SetActive(false);
            }
        }
    }


    public void Awake()
    {
        // 先將Animator中present state的path name利用UnityEngine.Animator.StringToHash轉成int。
        playHash = UnityEngine.Animator.StringToHash("Base Layer.Play");
        idleHash = UnityEngine.Animator.StringToHash("Base Layer.Idle");
    }


    // 外部呼叫轉動
    public void Play( System.Action endAction = null)
    {
        // A given endAction replaces the stored OnPlayFinished. Passing null keeps the previous
        // one, so it runs again.
        if(endAction != null)
            OnPlayFinished = endAction;

        anim.enabled = true;
        isPlaying = true;
        anim.Play(playHash);
        // No coroutine starts when no finish action has ever been set.
        if(OnPlayFinished != null)
            StartCoroutine( _OnPlayFinsihed( OnPlayFinished ));
    }

    private IEnumerator _OnPlayFinsihed( System.Action onComplete = null)
    {
        // A gachaCount of 1 waits the short time, and 2 or more waits the long time.
        yield return new WaitForSeconds(gachaCount > 1 ? playAnimLength_Long : playAnimLength_Short);
        if(onComplete != null)
            onComplete();
    }


    // 由 Animator 呼叫的方法
    public void PlayAudio( int i)
    {
        // Step 1 plays the roll sound and passes a second roll as its finish callback. Steps 2, 3
        // and 6 play only for several balls. Step 4 always plays. Step 5 plays only for a single
        // ball.
        switch (i)
        {
            case 1:
                PlayRollSFX(()=>{ PlayRollSFX();});
                break;
            case 2:
                if(gachaCount > 1)
                    AudioController.PlaySFX( SFX_ID.UI_LuckyDraw_BallDrop);
                break;
            case 3:
                if(gachaCount > 1)
                    AudioController.PlaySFX( SFX_ID.UI_LuckyDraw_BallDrop);
                break;
            case 4:
                AudioController.PlaySFX( SFX_ID.UI_LuckyDraw_BallDrop);
                break;
            case 5:
                if(gachaCount == 1)
                    AudioController.PlaySFX( SFX_ID.UI_LuckyDraw_BallDropFinish);
                break;
            case 6:
                if(gachaCount > 1)
                    AudioController.PlaySFX( SFX_ID.UI_LuckyDraw_BallDropFinish);
                break;
        }
    }

    private void PlayRollSFX(System.Action onFinish = null )
    {
        AudioController.PlaySFX( SFX_ID.UI_LuckyDrawRoll, onFinish);
    }
}
