/*
 * Fills a sample screen with dialog, drag-and-drop, scroll-view and hold-popup behaviour. Tapping
 * the drop area opens a dialog that holds a draggable object and a second prefab, and its "Yes"
 * button opens a further dialog. Setup fills a horizontal scroll view with 16 draggable objects
 * and a vertical one with 6. Each object has a shadow, shows a DetailPopup while held and closes
 * it when the finger lifts.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Test_View : View
{
    public Button dropArea;
    public ScrollView scroll_horizon;
    public ScrollView scroll_vertical;

    public GameObject dragObj_Prefab;
    public GameObject dragObjShadow_Prefab;
    public GameObject dObj1_Prefab;
    public GameObject dObj2_Prefab;

    public override void Setup(object obj = null)
    {
        // As in the store's bin, a drop runs the action the dragged button supplies, when it has
        // one.
        dropArea.OnDropIn += (DraggableButton button, Action action) =>
        {
            if (action != null)
                action.Invoke();
        };
        dropArea.OnTap += () =>
        {
            DialogSetting ds = new DialogSetting();
            ds.title = "Test!!!";
            ds.content = "AAAAAAAAAAAAAAAAslhdoiqwhaedl alkshdoaqqwuyd ap;sujdasd aosdaloh aosdh";
            // "Yes" opens a second plain dialog with an OK button; "No" has no callback.
            ds.buttons = new List<DialogSetting.ButtonSetting>{ new DialogSetting.ButtonSetting("Yes", true, () => { DialogController.Show("WTF?", "Aug 21, 2014 - I need to change the width of my rect transform using a script. But I can't find any way to do it. How do I do it? Also, if you have no idea what I am talking about, get the new Unity ... Set Position UI By Mouse Position 1 Answer." , "OK"); }),
                                                   new DialogSetting.ButtonSetting("No", false, null)
                                                   };

            ds.width = 900;
            // This object lives only inside the dialog and is not attached to any scroll view.
            var obj = ResourcesController.Create<DraggableObject>(dragObj_Prefab);
            obj.Setup();
            obj.button.OnTap += () =>
            {
                Debug.Log("GG");
            };


            // The dialog shows the draggable object and an instance of dObj2_Prefab; dObj1_Prefab
            // is not used here.
            ds.displayObjList = new List<UIComponent> { obj, ResourcesController.Create<UIComponent>(dObj2_Prefab) };
            DialogController.Show(ds);
        };

        List<UIComponent> componentList = new List<UIComponent>();

        for (int i = 0; i < 16; i++) //horizon
        {
            var dObj = ResourcesController.Create<DraggableObject>(dragObj_Prefab);
            dObj.Setup(scroll_horizon);
            dObj.SetupShadowGameObject(dragObjShadow_Prefab);

            // "{0:00}" pads to two digits, so index 3 gives "H_Button_03".
            dObj.gameObject.name = "H_Button_" + string.Format("{0:00}", i);

            // The popup is anchored to the object being held, opening upward in the horizontal
            // row.
            dObj.button.OnHold += () =>
            {
                DetailPopup.GetInstance().Setup(dObj.transform, Direction.Up, "TestingTestingTestingTestingTestingTestingTestingTestingTestingTestingTestingTestingTestingTestingTestingTesting");
            };
            dObj.button.OnFingerUp += (pos) =>
            {
                DetailPopup.GetInstance().Dismiss();
            };

            componentList.Add(dObj);
        }
        scroll_horizon.Setup(componentList);


        // The same list instance is cleared and refilled for the vertical row.
        componentList.Clear();

        for (int i = 0; i < 6; i++) //vertical
        {
            var dObj = ResourcesController.Create<DraggableObject>(dragObj_Prefab);
            dObj.Setup(scroll_vertical);
            dObj.SetupShadowGameObject(dragObjShadow_Prefab);

            dObj.gameObject.name = "V_Button_" + string.Format("{0:00}", i);

            dObj.button.OnHold += () =>
            {
                // Vertical items open the popup to the left, where horizontal items open it
                // upward.
                DetailPopup.GetInstance().Setup(dObj.transform, Direction.Left, "TestingTestingTestingTestingTestingTestingTestingTestingTestingTestingTestingTestingTestingTestingTestingTestingTestingTestingTestingTestingTestingTestingTestingTestingTestingTestingTestingTestingTestingTestingTestingTestingTestingTestingTestingTestingTestingTestingTestingTestingTestingTestingTestingTestingTestingTestingTestingTesting");
            };
            dObj.button.OnFingerUp += (pos) =>
            {
                DetailPopup.GetInstance().Dismiss();
            };

            componentList.Add(dObj);
        }
        scroll_vertical.Setup(componentList);
    }

    public override void Show(Action onComplete)
    {
        WalkInFromLeft(onComplete);
    }

    public override void Dismiss(Action onComplete = null, ViewIdentifier nextViewID = ViewIdentifier.NULL)
    {
        WalkOut(onComplete);
    }

}
