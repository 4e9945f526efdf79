/*
 * Draws a jockey's five stats as filled polygons on a radar chart around center. Setup stores the
 * data and calls CreateMesh. Host jockeys get two layers: a grey, translucent max layer from
 * GetMaxRatio and a green current layer from GetRatio. Guest jockeys get only the current layer.
 * CreateMesh places each ratio MAX units along one of five axes spaced 72 degrees apart, scales
 * the points by world scale, and builds a mesh through PlaneFactory under center, destroying that
 * layer's previous object first.
 */
using UnityEngine;
using System.Collections.Generic;
public class JockeyHex : UIComponent 
{

    public tk2dSprite bg = null;
    public Transform center = null;
    public Material hexMaterial = null;
    /// <summary>
    /// MAX is the distance for a ratio of 1; for example, a ratio of 0.5 puts the point 50 units
    /// out before scaling.
    /// </summary>
    public const float MAX = 100f;
    /// <summary>
    /// The five axis angles are 72 degrees apart and are applied as rotations about center.forward.
    /// angle1 is 0, so pos1 does not use it.
    /// </summary>
    public const float angle1 = 0f;
    public const float angle2 = 288f;
    public const float angle3 = 216f;
    public const float angle4 = 144f;
    public const float angle5 = 72f;
    private GameObject hex_GO = null;
    /// <summary>
    /// These hold the current and max layer objects so that a later CreateMesh can destroy the old
    /// one before building a new one.
    /// </summary>
    private GameObject hex_GO_Max = null;

    //基底データ、判別用
    Data.JockeyBaseData baseData = null;
    //各サブクラス
    Data.HostJockeyData hostData = null;
    Data.GuestJockeyData guestData =null;

    /// <summary>
    /// セットアップ
    /// </summary>
    public void Setup(Data.JockeyBaseData jData)
    {
        baseData = jData;
        // GetType compared with typeof matches the exact runtime type, so only HostJockeyData
        // itself gets the max layer.
        if (jData.GetType() == typeof(Data.HostJockeyData))
        {
            CreateMesh(true);//マックス用             
            CreateMesh(false);//通常用
        }
        else
        {
            CreateMesh(false);//騎乗ガイドカード
        }
    }
    public void CreateMesh(bool isMax)
    {
        // Get Parameter
        float rope = 0f;
        float positioning = 0f;
        float concentration = 0f;
        float whip = 0f;
        float response = 0f;

        //基底クラスの判別
        if (baseData.GetType() == typeof(Data.HostJockeyData))
        {
            // The jockey type is checked again on every call, and the matching cast is cached in
            // hostData or guestData.
            hostData = (Data.HostJockeyData)baseData;
            if (!isMax)
            {
                rope = hostData.GetRatio(JockeyStatus.rope);
                positioning = hostData.GetRatio(JockeyStatus.positioning);
                concentration = hostData.GetRatio(JockeyStatus.concentration);
                whip = hostData.GetRatio(JockeyStatus.whip);
                response = hostData.GetRatio(JockeyStatus.response);
            }
            else
            {
                rope = hostData.GetMaxRatio(JockeyStatus.rope);
                positioning = hostData.GetMaxRatio(JockeyStatus.positioning);
                concentration = hostData.GetMaxRatio(JockeyStatus.concentration);
                whip = hostData.GetMaxRatio(JockeyStatus.whip);
                response = hostData.GetMaxRatio(JockeyStatus.response);

            }
        }
        else
        {
            guestData = (Data.GuestJockeyData)baseData;
            rope = guestData.GetRatio(JockeyStatus.rope);
            positioning = guestData.GetRatio(JockeyStatus.positioning);
            concentration = guestData.GetRatio(JockeyStatus.concentration);
            whip = guestData.GetRatio(JockeyStatus.whip);
            response = guestData.GetRatio(JockeyStatus.response);
        }
        // Set Vertexs


        var zero = Vector3.zero;
        // pos1 points straight along center.up. Each later point rotates center.up by its axis
        // angle before being scaled by its ratio.
        var pos1 = center.up * MAX * rope;
        var pos2 = Quaternion.AngleAxis(angle2, center.forward) * center.up * MAX * positioning;
        var pos3 = Quaternion.AngleAxis(angle3, center.forward) * center.up * MAX * concentration;
        var pos4 = Quaternion.AngleAxis(angle4, center.forward) * center.up * MAX * whip;
        var pos5 = Quaternion.AngleAxis(angle5, center.forward) * center.up * MAX * response;

        // From Center Adjust

        pos1.Scale(this.transform.lossyScale);
        pos2.Scale(this.transform.lossyScale);
        pos3.Scale(this.transform.lossyScale);
        pos4.Scale(this.transform.lossyScale);
        pos5.Scale(this.transform.lossyScale);

        // Points are passed to PlaneFactory in the order 1, 2, 5, 3, 4, which is angles 0, 288,
        // 72, 216, 144.
        var posList = new List<Vector3>();
        posList.Add(pos1);
        posList.Add(pos2);
        posList.Add(pos5);
        posList.Add(pos3);
        posList.Add(pos4);

        // Each branch replaces only its own layer field. Inside a branch the isMax tests always
        // resolve the same way: the max layer is grey at alpha 80 with z -10, and the current
        // layer is green at alpha 240 with z -20.
        if (!isMax)
        {
            if (hex_GO != null)
            {
                UnityEngine.Object.Destroy(hex_GO);
            }
            hex_GO = PlaneFactory.Create(posList,
            isMax ?
            new Color32(125, 125, 125, 80) :
            new Color32(135, 161, 83, 240));
            // The shared hexMaterial is assigned after creation, and the layer is parented to
            // center before its local position is set.
            hex_GO.GetRenderer().material = hexMaterial;   
            hex_GO.transform.SetParent(center);
            hex_GO.transform.localPosition = new Vector3(0f, 0f, isMax ? -10f : -20f);
            Common.OptimizeMeshRenderer(hex_GO.GetComponent<MeshRenderer>());
        }
        //マックス用
        else
        {
            if (hex_GO_Max != null)
            {
                UnityEngine.Object.Destroy(hex_GO_Max);
            }
            hex_GO_Max = PlaneFactory.Create(posList,
            isMax ?
            new Color32(125, 125, 125, 80) :
            new Color32(135, 161, 83, 240));
            hex_GO_Max.GetRenderer().material = hexMaterial;   
            hex_GO_Max.transform.SetParent(center);
            hex_GO_Max.transform.localPosition = new Vector3(0f, 0f, isMax ? -10f : -20f);
            Common.OptimizeMeshRenderer(hex_GO_Max.GetComponent<MeshRenderer>());
        }
    }
}
