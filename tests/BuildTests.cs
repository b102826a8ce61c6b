using Xunit;

public class BuildTests
{
    [Fact]
    public void EventIdsOfTheFrameworkAreDistinct()
    {
        Assert.NotEqual(GameEvent.UIEvent.EVENT_UI_SHOW_UI, GameEvent.UIEvent.EVENT_UI_HIDE_UI);
    }
}
