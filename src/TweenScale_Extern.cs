/// <summary>
/// The project's TweenScale, set up on prefabs and driven from code (ResetToBeginning, PlayForward,
/// onFinished).
/// </summary>
public class TweenScale_Extern : TweenScale
{
}
