using UnityEngine;

/// <summary>
/// Handler of one event id. pSender is the argument given to SendEvent; senders never read the
/// return value.
/// </summary>
public delegate object RegistFunction(object pSender);

/// <summary>
/// Base of every component that talks over the event bus. All Controllers share the one bus kept
/// by Facade: several objects may register the same id and all of them are called, in the order
/// they registered. RegistEvent handlers run first; RegistListen handlers run after them, so a
/// listener sees the state the handlers left (e.g. GameSceneMainUI reads the screen UIManager has
/// just shown on EVENT_UI_SHOW_UI). A handler is removed with the Un* call of the same kind.
/// Handlers of a Controller that has been destroyed are dropped instead of called.
/// </summary>
public class Controller : MonoBehaviour
{
    public void RegistEvent(uint vEventID, RegistFunction vFunction)
    {
        Facade.AddHandle(Facade.EHandleType.Event, vEventID, vFunction, this);
    }

    public void UnRegistEvent(uint vEventID, RegistFunction vFunction)
    {
        Facade.RemoveHandle(Facade.EHandleType.Event, vEventID, vFunction);
    }

    public void RegistListen(uint vEventID, RegistFunction vFunction)
    {
        Facade.AddHandle(Facade.EHandleType.Listen, vEventID, vFunction, this);
    }

    public void UnRegistListen(uint vEventID, RegistFunction vFunction)
    {
        Facade.RemoveHandle(Facade.EHandleType.Listen, vEventID, vFunction);
    }

    public void SendEvent(uint vEventID, object pSender = null)
    {
        Facade.Dispatch(vEventID, pSender);
    }

    public void SendEvent<T>(uint vEventID, T pSender)
    {
        Facade.Dispatch(vEventID, pSender);
    }
}
