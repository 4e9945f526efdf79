/*
 * Shows a popup with one text field and an optional instruction hint, and passes the entered
 * string to the caller's onOK. Setup copies the Parameter, clears the field, and wires the field
 * tap to _TriggerInput, OK to _Confirm, and back to close the popup then call onBack. The TextMesh
 * holds the text between edits. OK closes the popup only when autoClose is set.
 */
using System;
using UnityEngine;

public class InputPopup_View : View
{
    public class Parameter
    {
        public string title;
        public System.Action<string> onOK;
        public System.Action onBack;
        public System.Action afterPopup;
        /// <summary>
        /// A negative value means no limit, because truncation only happens when maxLength is 0 or
        /// more.
        /// </summary>
        public int maxLength = -1;
        public bool autoClose = true;
        public bool haveCloseButton = true;
        /// <summary>
        /// A null or empty instruction hides the instruction label.
        /// </summary>
        public string instruction = string.Empty;
    }

    public UIComponent root;
    public TextMesh titleLabel;
    public TextMesh textInputLabel;
    public Button textInputButton;
    public TextMesh instructionLabel;
    public UIButton okButton;
    public UIButton backButton;

    private int maxLength;
    public System.Action<string> onOK;
    public System.Action onBack;
    public System.Action afterPop;
    private bool enableInstruction;

    private Parameter param;

    public override void Setup(object obj = null)
    {
        param = (Parameter)obj;
        TextControl.SetText(titleLabel, param.title);

        maxLength = param.maxLength;
        onOK = param.onOK;
        onBack = param.onBack;
        afterPop = param.afterPopup;
        TextControl.SetText(textInputLabel, string.Empty);
        // The handler is added with +=, so each Setup call adds another input handler.
        textInputButton.OnTap += () => _TriggerInput();

        okButton.Setup(() => _Confirm(), Translate.T("keyword.ok"));

        enableInstruction = !string.IsNullOrEmpty(param.instruction);
        instructionLabel.gameObject.SetActive(enableInstruction);
        if(enableInstruction)
        {
            TextControl.SetText(instructionLabel, param.instruction);
        }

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
            okButton.transform.SetLocalX(0f);
        }
    }

    private void _TriggerInput()
    {
        // Unlike the multi-field popup, the editor is seeded with an empty string rather than the
        // label's current text.
        InputManager.Setup(string.Empty, 
            onChange: (str) =>
            {
                // With maxLength 3, "abcd" becomes "abc"; with -1, nothing is cut. The instruction
                // shows only while the text is empty.
                if (maxLength >= 0 && str.Length > maxLength)
                    str = str.Substring(0, maxLength);
                TextControl.SetText(textInputLabel, str);

                if(enableInstruction)
                {
                    if(str.Length <= 0)
                    {
                        instructionLabel.gameObject.SetActive(true);
                    }
                    else
                    {
                        instructionLabel.gameObject.SetActive(false);
                    }
                }
            }, 
            onConfirm: (str) =>
            {
                if (maxLength >= 0 && str.Length > maxLength)
                    str = str.Substring(0, maxLength);
                TextControl.SetText(textInputLabel, str);

                if(enableInstruction)
                {
                    if(str.Length <= 0)
                    {
                        instructionLabel.gameObject.SetActive(true);
                    }
                    else
                    {
                        instructionLabel.gameObject.SetActive(false);
                    }
                }
            }
        );
    }

    private void _Confirm()
    {
        string resultStr = string.Empty;
        // A null label text becomes an empty string, so onOK never receives null. onOK itself must
        // be set, because it is called without a check.
        if(string.IsNullOrEmpty(textInputLabel.text))
        {
            resultStr = string.Empty;
        }
        else
        {
            resultStr = textInputLabel.text;
        }
        onOK(resultStr);

        // When autoClose is false, closing the popup is left to the caller.
        if (param.autoClose)
        {
            ViewController.ClosePopupView(viewIdentifier);
        }
    }

    public override void Show(System.Action onComplete = null)
    {
        root.ScaleIn(onComplete);
    }

    public override void AfterShow()
    {
        if (afterPop != null) afterPop();
    }

    public override void Dismiss(System.Action onComplete = null, ViewIdentifier nextViewID = ViewIdentifier.NULL)
    {
        root.ScaleOut(onComplete);
    }
}
