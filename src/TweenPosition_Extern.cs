/// <summary>
/// The project's TweenPosition: code sets from/to/duration and adds a finish callback before
/// playing it.
/// </summary>
public class TweenPosition_Extern : TweenPosition
{
    public void AddOnFinished(EventDelegate.Callback vCallBack)
    {
        EventDelegate.Add(onFinished, vCallBack);
    }
}
