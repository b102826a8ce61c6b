/*
 * Declares an empty Controller subclass with no members of its own.
 */
using UnityEngine;

public class DownLoadMultiFileMgr : Controller
{
}
