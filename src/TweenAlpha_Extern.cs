/// <summary>
/// The project's TweenAlpha, set up on prefabs and driven from code (ResetToBeginning, PlayForward,
/// onFinished).
/// </summary>
public class TweenAlpha_Extern : TweenAlpha
{
}
