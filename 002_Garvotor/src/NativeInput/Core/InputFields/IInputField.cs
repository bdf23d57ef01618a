/*
 * Input field abstraction for native input. Its lowercase text and gameObject members match Unity
 * component member names. It adds an end-edit listener, activation, and access to the underlying
 * Selectable.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace NativeInput.Core.InputFields
{
    public interface IInputField
    {
        string text { get; set; }
        GameObject gameObject { get; }
        void OnEndEditListener(UnityAction<String> action);   
        void ActivateInputField();
        Selectable GetInput();
    }
}
