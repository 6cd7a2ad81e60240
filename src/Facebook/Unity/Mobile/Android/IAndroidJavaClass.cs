/*
 * Wraps static calls on an Android Java class, with or without a typed return.
 */
namespace Facebook.Unity.Mobile.Android
{
    using UnityEngine;

    internal interface IAndroidJavaClass
    {
        void CallStatic(string methodName, params object[] args);

        T CallStatic<T>(string methodName);
    }
}
