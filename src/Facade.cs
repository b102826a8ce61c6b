using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The one event bus of the program. Controllers reach it through their own RegistEvent/SendEvent;
/// code that is not a Controller sends through Facade.Singleton().SendEvent. The tables are static,
/// so events sent before this component wakes still reach every registered handler.
/// </summary>
public class Facade : Controller
{
    public enum EHandleType
    {
        Event = 0,
        Listen = 1,
    }

    private class EventHandle
    {
        public RegistFunction m_Function;
        /// <summary>
        /// The Controller that registered; once it is destroyed the handle is dropped.
        /// </summary>
        public UnityEngine.Object m_Owner;
        public bool m_Removed;
    }

    private static Facade m_Instance = null;

    private static Dictionary<uint, List<EventHandle>> m_EventMap = new Dictionary<uint, List<EventHandle>>();
    private static Dictionary<uint, List<EventHandle>> m_ListenMap = new Dictionary<uint, List<EventHandle>>();

    /// <summary>
    /// Returns null until Awake has run.
    /// </summary>
    public static Facade Singleton()
    {
        return m_Instance;
    }

    void Awake()
    {
        m_Instance = this;
    }

    private static Dictionary<uint, List<EventHandle>> GetMap(EHandleType vType)
    {
        return vType == EHandleType.Event ? m_EventMap : m_ListenMap;
    }

    /// <summary>
    /// The same handler registered twice on one id is kept once, so a screen that registers on
    /// every enable is still called once per event.
    /// </summary>
    public static void AddHandle(EHandleType vType, uint vEventID, RegistFunction vFunction, UnityEngine.Object vOwner)
    {
        if (vFunction == null)
        {
            return;
        }
        Dictionary<uint, List<EventHandle>> vMap = GetMap(vType);
        List<EventHandle> vList;
        if (!vMap.TryGetValue(vEventID, out vList))
        {
            vList = new List<EventHandle>();
            vMap.Add(vEventID, vList);
        }
        for (int i = 0; i < vList.Count; i++)
        {
            if (vList[i].m_Function == vFunction)
            {
                return;
            }
        }
        EventHandle vHandle = new EventHandle();
        vHandle.m_Function = vFunction;
        vHandle.m_Owner = vOwner;
        vList.Add(vHandle);
    }

    /// <summary>
    /// Removes only the handle equal to vFunction (same method on the same object); other handlers
    /// of the id stay.
    /// </summary>
    public static void RemoveHandle(EHandleType vType, uint vEventID, RegistFunction vFunction)
    {
        List<EventHandle> vList;
        if (vFunction == null || !GetMap(vType).TryGetValue(vEventID, out vList))
        {
            return;
        }
        for (int i = 0; i < vList.Count; i++)
        {
            if (vList[i].m_Function == vFunction)
            {
                // Marked as well as removed: a dispatch already running skips it.
                vList[i].m_Removed = true;
                vList.RemoveAt(i);
                return;
            }
        }
    }

    public static void Dispatch(uint vEventID, object pSender)
    {
        Call(m_EventMap, vEventID, pSender);
        Call(m_ListenMap, vEventID, pSender);
    }

    private static void Call(Dictionary<uint, List<EventHandle>> vMap, uint vEventID, object pSender)
    {
        List<EventHandle> vList;
        if (!vMap.TryGetValue(vEventID, out vList) || vList.Count == 0)
        {
            return;
        }
        // A copy, because handlers register and remove handlers while the event runs.
        EventHandle[] vHandles = vList.ToArray();
        for (int i = 0; i < vHandles.Length; i++)
        {
            EventHandle vHandle = vHandles[i];
            if (vHandle.m_Removed)
            {
                continue;
            }
            if (!ReferenceEquals(vHandle.m_Owner, null) && vHandle.m_Owner == null)
            {
                vHandle.m_Removed = true;
                vList.Remove(vHandle);
                continue;
            }
            try
            {
                vHandle.m_Function(pSender);
            }
            catch (Exception e)
            {
                LogManager.LogError("event " + vEventID + " handler " + vHandle.m_Function.Method.DeclaringType + "." + vHandle.m_Function.Method.Name + ": " + e);
            }
        }
    }
}
