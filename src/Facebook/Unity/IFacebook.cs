/*
 * Delegate types for SDK callbacks plus enums for Open Graph actions, share dialog modes and HTTP
 * methods; FacebookDelegate accepts only IResult types, so each callback gets a typed result.
 */
using System;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void InitDelegate();

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum OGActionType
    {
        SEND, ASKFOR, TURN
    }

    public enum ShareDialogMode
    {
        AUTOMATIC, NATIVE, WEB, FEED
    }

    /// <summary>
    /// Enum that shows all the possible http methods.
    /// </summary>
    public enum HttpMethod
    {
        GET,
        POST,
        DELETE
    }
}
