using System;
using Client.Framework.Core;
using UnityEngine;
using UnityEngine.UI;

namespace Client.Framework.UI.Dialog
{
    public enum DialogResult
    {
        Accept,
        Cancel,
    }

    /// <summary>
    /// The scene's dialog: a title, a message and an OK button, with a cancel button for yes/no.
    /// </summary>
    public class DialogManager : SystemBehaviour
    {
        [SerializeField]
        GameObject panel;
        [SerializeField]
        Text titleText;
        [SerializeField]
        Text messageText;
        [SerializeField]
        GameObject cancelButton;

        Action<int> onResult = (a) => { };

        public void ShowYesNoDialog(string title, string message, Action<int> onResult)
        {
            Open(title, message, true, onResult);
        }

        public void ShowOkDialog(string title, string message, Action onOk)
        {
            Open(title, message, false, (result) => onOk());
        }

        public void OnClickAccept()
        {
            Close(DialogResult.Accept);
        }

        public void OnClickCancel()
        {
            Close(DialogResult.Cancel);
        }

        void Open(string title, string message, bool cancel, Action<int> onResult)
        {
            titleText.text = title;
            messageText.text = message;
            cancelButton.SetActive(cancel);
            panel.SetActive(true);
            this.onResult = onResult;
        }

        /// <summary>
        /// Hides the panel before the answer is handed on, so the callback may show another dialog.
        /// </summary>
        void Close(DialogResult result)
        {
            var callback = onResult;
            panel.SetActive(false);
            callback((int)result);
        }
    }
}
