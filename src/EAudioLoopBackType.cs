/*
 * Lists audio loop-back contexts, with None as the zero default.
 */
using UnityEngine;

internal enum EAudioLoopBackType
{
    None,
    MainUI,
    MainGame,
    MainUI_Girl,
    MainUI_Unit
}
