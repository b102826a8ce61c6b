/*
 * Declares a void callback that receives only a sender object.
 */
using UnityEngine;


    public delegate void OnCombinePackageCallbackDelegate(object pSender);
