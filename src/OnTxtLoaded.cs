/*
 * Declares a void callback that receives a loaded Unity TextAsset.
 */
using UnityEngine;

public delegate void OnTxtLoadedCallbacl(TextAsset Target);
