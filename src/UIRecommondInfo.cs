/// <summary>
/// Recommendation panel of the main interface, a child of its prefab. The main interface hides it
/// on Awake and shows it again once the screen is set up.
/// </summary>
public class UIRecommondInfo : Controller
{
}
