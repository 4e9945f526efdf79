/*
 * Shows a popup with several text fields and passes their non-empty contents to the caller's onOK
 * as a list. Setup copies the Parameter into fields, clears and titles the inputs, and wires each
 * input button to _TriggerInput with its own index. _TriggerInput passes that field's current text
 * to InputManager and writes the truncated text back into the TextMesh on every change and on
 * confirm. The TextMesh labels are the only place the entries are kept, and _Confirm reads them
 * straight from there. Back closes the popup and then calls onBack; OK closes it only when
 * autoClose is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InputPopupMulti_View : View
{
    public class Parameter
    {
        public string title;
        public System.Action<List<string>> onOK;
        public System.Action onBack;
        public System.Action afterPopup;
        /// <summary>
        /// The limit is applied with no sign check, so 0 cuts every entry to an empty string.
        /// </summary>
        public int maxLength = 100;
        public bool autoClose = true;
        public bool haveCloseButton = true;
        /// <summary>
        /// Entry i titles inputTitleLabelList[i], and instruction i fills instructionLabel[i];
        /// neither list may be longer than its label list.
        /// </summary>
        public List<string> inputTitleList = new List<string>();
        public List<string> instruction = new List<string>();
    }

    public UIComponent root;
    public TextMesh titleLabel;
    public List<TextMesh> inputTitleLabelList = new List<TextMesh>();
    public List<TextMesh> textInputLabel = new List<TextMesh>();
    public List<Button> textInputButton = new List<Button>();
    public List<TextMesh> instructionLabel = new List<TextMesh>();
    public UIButton okButton;
    public UIButton backButton;

    private int maxLength;
    public System.Action<List<string>> onOK;
    public System.Action onBack;
    public System.Action afterPop;
    private bool enableInstruction;

    private Parameter param;

    public override void Setup(object obj = null)
    {
        // A null obj throws at param.title, and an object of another type throws at the cast.
        param = (Parameter)obj;
        TextControl.SetText(titleLabel, param.title);

        maxLength = param.maxLength;
        onOK = param.onOK;
        onBack = param.onBack;
        afterPop = param.afterPopup;
        textInputLabel.ForEach(text => TextControl.SetText(text, string.Empty));
        for(int i = 0; i < textInputButton.Count; i++)
        {
            // The loop variable is copied so each lambda keeps its own index. A captured i would
            // hold its value after the loop, which equals Count.
            int index = i;
            textInputButton[index].OnTap += () => _TriggerInput(index);
        }
        for(int i = 0; i < param.inputTitleList.Count; i++)
        {
            TextControl.SetText(inputTitleLabelList[i], param.inputTitleList[i]);
        }
        // All instruction labels are shown or hidden together here. After that, _TriggerInput
        // toggles each one by whether its own field is empty.
        enableInstruction = param.instruction.Count > 0;
        instructionLabel.ForEach(tm => tm.gameObject.SetActive(enableInstruction));
        if(enableInstruction)
        {
            for(int i = 0; i < param.instruction.Count; i++)
            {
                TextControl.SetText(instructionLabel[i], param.instruction[i]);
            }
        }

        okButton.Setup(() => _Confirm(), Translate.T("keyword.ok"));

        if (param.haveCloseButton)
        {
            backButton.Setup(() =>
            {
                ViewController.ClosePopupView(viewIdentifier);
                if (onBack != null)
                    onBack();
            }, Translate.T("keyword.back"));
        }
        else
        {
            backButton.gameObject.SetActive(false);
            // With no back button, OK is moved to local x 0.
            okButton.transform.SetLocalX(0f);
        }
    }

    private void _TriggerInput(int index)
    {
        // Editing starts from the field's current text. Both handlers apply the same rule: cut to
        // maxLength, write to the label, and show that field's instruction only while the field is
        // empty. With maxLength 5, "horses!" becomes "horse".
        InputManager.Setup(textInputLabel[index].text,
            onChange: (str) =>
            {
                if (str.Length > maxLength)
                    str = str.Substring(0, maxLength);
                TextControl.SetText(textInputLabel[index], str);

                if(enableInstruction)
                {
                    if(str.Length <= 0)
                    {
                        // The same index addresses instructionLabel, so when instructions are on,
                        // each input needs a matching instruction label.
                        instructionLabel[index].gameObject.SetActive(true);
                    }
                    else
                    {
                        instructionLabel[index].gameObject.SetActive(false);
                    }
                }
            },
            onConfirm: (str) =>
            {
                if (str.Length > maxLength)
                    str = str.Substring(0, maxLength);
                TextControl.SetText(textInputLabel[index], str);

                if(enableInstruction)
                {
                    if(str.Length <= 0)
                    {
                        instructionLabel[index].gameObject.SetActive(true);
                    }
                    else
                    {
                        instructionLabel[index].gameObject.SetActive(false);
                    }
                }
            }
        );
    }

    private void _Confirm()
    {
        // Empty fields are skipped, so positions shift: fields "A", "", "C" give ["A", "C"]. onOK
        // is called without a null check, so it must be set.
        List<string> resultList = new List<string>();
        foreach(var textMesh in textInputLabel)
        {
            if(!string.IsNullOrEmpty(textMesh.text))
                resultList.Add(textMesh.text);
        }
        onOK(resultList);

        if (param.autoClose)
        {
            ViewController.ClosePopupView(viewIdentifier);
        }
    }

    public override void Show(System.Action onComplete = null)
    {
        root.ScaleIn(onComplete);
    }

    /// <summary>
    /// afterPopup runs whenever the view framework calls AfterShow.
    /// </summary>
    public override void AfterShow()
    {
        if (afterPop != null) afterPop();
    }

    public override void Dismiss(System.Action onComplete = null, ViewIdentifier nextViewID = ViewIdentifier.NULL)
    {
        root.ScaleOut(onComplete);
    }
}
