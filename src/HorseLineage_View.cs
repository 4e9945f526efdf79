/*
 * Builds a four-column pedigree chart inside a popup from the jagged name array passed in Setup.
 * Setup creates one LineageCell per name. Each column has twice as many cells as the one before
 * (2, 4, 8, 16), and every column is cut into equal slices of the same height, so each cell lines
 * up beside two cells of the next column. A tap anywhere closes the popup through ViewController,
 * and Dismiss runs both callbacks after the scale-out.
 */
using System.Collections.Generic;
using UnityEngine;

public class HorseLineage_View : View
{
    public class Parameter
    {
        /// <summary>
        /// Setup reads lineage[0][0..1], lineage[1][0..3], lineage[2][0..7] and lineage[3][0..15],
        /// so any shorter row throws when its cell is built.
        /// </summary>
        public string[][] lineage;
        public System.Action onClose;
    }

    /// <summary>
    /// The counts are floats because one is used as a divisor; the loops cast them to int for their
    /// bounds.
    /// </summary>
    private const float col_1_Count = 2;
    private const float col_2_Count = 4;
    private const float col_3_Count = 8;
    private const float col_4_Count = 16;

    public UIComponent root;
    public Button wholeScreenButton;
    public tk2dSlicedSprite background;
    public Transform cellRoot;
    private float containerHeight;
    private float containerWidth;
    private System.Action onClose;

    private string[][] lineage;
    private Parameter param;

    private List<LineageCell> cellList = new List<LineageCell>();

    /// <summary>
    /// When obj is null the earlier field values stay, so lineage must already be set, since every
    /// loop indexes it.
    /// </summary>
    public override void Setup(object obj = null) {
        if(obj != null) {
            param = (Parameter)obj;
            lineage = param.lineage;
            onClose = param.onClose;
        }

        // The handler is added with +=, so each Setup call adds one more close handler to the
        // button.
        wholeScreenButton.OnTap += () => { ViewController.ClosePopupView(viewIdentifier); };
        
        // The background size minus 20 on each axis is the area the chart fills; it is split into
        // four equal column widths.
        containerWidth = background.dimensions.x - 20;
        containerHeight = background.dimensions.y - 20;
        float xPos = 0f;
        float yPos = 0f;
        float width = containerWidth / 4;
        float height = containerHeight / 2;
        // Positions are cell centres with y decreasing downward. For a container 400 high, the two
        // first-column cells are 200 high and centred at y -100 and -300.
        xPos = width  * 0.5f;
        yPos = -height * 0.5f;
        for(int i = 0; i < (int)col_1_Count; i++) {
            var cell = ZALLALOR_ResourcesController.Create<LineageCell>(PrefabID.LineageCell, cellRoot);
            // Even indexes are shown as male and odd indexes as female, so the sexes alternate
            // down every column.
            cell.Setup(lineage[0][i], (i % 2 == 0) ? Sex.MALE : Sex.FEMALE, width, height);
            cell.transform.localPosition = new Vector3(xPos, yPos, -5f);
            cellList.Add(cell);
            yPos -= height;
        }
        // Heights are quartered for the next column. For the same 400 container, the cells are 100
        // high and centred at -50, -150, -250 and -350, which are the halves of each first-column
        // cell.
        height = containerHeight / 4;
        xPos += width;
        yPos = -height * 0.5f;
        for(int i = 0; i < (int)col_2_Count; i++) {
            var cell = ZALLALOR_ResourcesController.Create<LineageCell>(PrefabID.LineageCell, cellRoot);
            cell.Setup(lineage[1][i], (i % 2 == 0) ? Sex.MALE : Sex.FEMALE, width, height);
            cell.transform.localPosition = new Vector3(xPos, yPos, -5f);
            cellList.Add(cell);
            yPos -= height;
        }
        height = containerHeight / 8;
        xPos += width;
        yPos = -height * 0.5f;
        for (int i = 0; i < (int)col_3_Count; i++) {
            var cell = ZALLALOR_ResourcesController.Create<LineageCell>(PrefabID.LineageCell, cellRoot);
            cell.Setup(lineage[2][i], (i % 2 == 0) ? Sex.MALE : Sex.FEMALE, width, height);
            cell.transform.localPosition = new Vector3(xPos, yPos, -5f);
            cellList.Add(cell);
            yPos -= height;
        }
        // Dividing by col_4_Count gives the same value as dividing by 16.
        height = containerHeight / col_4_Count;
        xPos += width;
        yPos = -height * 0.5f;
        for (int i = 0; i < (int)col_4_Count; i++) {
            var cell = ZALLALOR_ResourcesController.Create<LineageCell>(PrefabID.LineageCell, cellRoot);
            cell.Setup(lineage[3][i], (i % 2 == 0) ? Sex.MALE : Sex.FEMALE, width, height);
            cell.transform.localPosition = new Vector3(xPos, yPos, -5f);
            cellList.Add(cell);
            yPos -= height;
        }
    }

    public override void Show(System.Action onComplete = null)
    {
        root.ScaleIn(onComplete);
    }

    public override void Dismiss(System.Action onComplete = null, ViewIdentifier nextViewID = ViewIdentifier.NULL)
    {
        // Both callbacks run inside the ScaleOut callback: onComplete first, then the caller's
        // onClose. Each one may be null.
        root.ScaleOut(() =>
        {
            if(onComplete != null) {
                onComplete();
            }
            if(onClose != null) { onClose(); }
        });
    }
}
