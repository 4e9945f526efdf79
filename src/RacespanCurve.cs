/*
 * Plots a growth curve on a LineRenderer inside a box of width by height from a list of control
 * points. Setup writes one vertex per step up to the last entry's point. It eases between
 * consecutive control values and divides each value by the first entry's value. It then sets the
 * vertex count to currentLifeSpan.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RacespanCurve: MonoBehaviour
{
    public LineRenderer lineRenderer;
    public float        width;
    public float        height;
    private int         maxPoint;
    private int         maxValue;

    public List<Data.HorseData.GrowthChartData> chartList = new List<Data.HorseData.GrowthChartData>();

    public void Setup(List<Data.HorseData.GrowthChartData> in_Chart, int currentLifeSpan)
    {
        chartList = in_Chart;

        // chartList must be non-empty and ordered by point. The last point gives the vertex count,
        // and the first value is the divisor for every height.
        maxPoint = chartList[chartList.Count - 1].point;
        maxValue = chartList[0].value;
        lineRenderer.SetVertexCount(maxPoint);
        var a = 0f;
        var j = 0;
        for (var i = 0; i < maxPoint; i++)
        {
            // Moves to the next segment once i reaches the previous point minus one; a keeps that
            // segment's start value. For example, with points 10 and 20, steps 0 to 8 use segment
            // 0 and step 9 switches to segment 1.
            if ((i >= chartList[j].point - 1) && ((j + 1) < chartList.Count))
            {
                j++;
                a = chartList[j - 1].value;
            }
            
            int b = 0;
            if (j > 0)
            {
                b = chartList[j].point - chartList[j - 1].point;
            }
            else
            {
                b = chartList[j].point;
            }
            // Spreads the vertices evenly so the first sits at x 0 and the last at x width.
            var offsetX = (float)i / (maxPoint - 1);
            var progress = 0f;
            if (j > 0)
            {
                progress = (i - (chartList[j - 1].point - 1)) * 1f / b;
            }
            else
            {
                // In the first segment a is still 0, so the curve rises from 0 to the first value
                // and reaches it at step b-1.
                progress = (i) * 1f / (b - 1);  
            }
            
            var value = 0f;
            if (j > 0)
            {
                // Rising segments use EaseOutSine and falling ones use EaseInSine.
                if (chartList[j - 1].value < chartList[j].value)
                {
                    value = Easing.EaseOutSine(a, chartList[j].value, progress) / maxValue;
                }
                else
                {
                    value = Easing.EaseInSine(a, chartList[j].value, progress) / maxValue;
                }
            }
            else
            {
                value = Easing.EaseOutSine(a, chartList[j].value, progress) / maxValue;  
            }
            // Heights are scaled by height minus 10, and every vertex is placed at z -5.
            var offsetPos = value * (height - 10);
            lineRenderer.SetPosition(i, new Vector3(offsetX * width, offsetPos, -5));
        }

        lineRenderer.SetVertexCount(currentLifeSpan);
    }
}
