/*
 * Exercises the event bus, screen handling and tips inside one Framework object that carries
 * Facade, ResourcesManager and UIManager. StartFramework resets the engine, points the data root
 * and resources folder at a temporary directory, and adds those components. Later calls reach them
 * through their singletons. Events go out through Facade.Singleton() or a Controller's SendEvent
 * with an id and an argument. The screens and tips made in answer are then found by name under the
 * UIManager.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The framework core: the event bus, screens opened and hidden through UIManager, and a tip
/// answered by a click on one of its buttons.
/// </summary>
[Collection("Engine")]
public class CoreTests
{
    private GameObject StartFramework()
    {
        EngineHost.Reset();
        string vRoot = Path.Combine(Path.GetTempPath(), "core-tests");
        EngineHost.SetDataRoot(vRoot);
        // The Resources folder is created before EngineHost is given it, so that a test can write
        // files such as prefabs.txt into it.
        Directory.CreateDirectory(Path.Combine(vRoot, "Resources"));
        EngineHost.ResourcesFolder = Path.Combine(vRoot, "Resources");
        GameObject vFramework = new GameObject("Framework");
        vFramework.AddComponent<Facade>();
        vFramework.AddComponent<ResourcesManager>();
        vFramework.AddComponent<UIManager>();
        return vFramework;
    }

    /// <summary>
    /// Handlers run in this order: the RegistEvent handlers of A and B first, then B's RegistListen
    /// one, even though the listener was registered first. UnRegistEvent removes only the handler
    /// given. Destroying B's object drops both of B's registrations, so nothing is left to call
    /// with 3.
    /// </summary>
    [Fact]
    public void EventBusCallsEveryHandlerAndRemovesOnlyTheOneAsked()
    {
        StartFramework();
        uint vID = GameEvent.UIEvent.EVENT_UI_SHOW_UI_SCENE;
        List<string> vCalls = new List<string>();
        Controller vA = new GameObject("A").AddComponent<Controller>();
        Controller vB = new GameObject("B").AddComponent<Controller>();
        RegistFunction vHandlerA = delegate(object p) { vCalls.Add("A:" + p); return null; };
        RegistFunction vHandlerB = delegate(object p) { vCalls.Add("B:" + p); return null; };
        RegistFunction vListen = delegate(object p) { vCalls.Add("L:" + p); return null; };
        vB.RegistListen(vID, vListen);
        vA.RegistEvent(vID, vHandlerA);
        vB.RegistEvent(vID, vHandlerB);

        Facade.Singleton().SendEvent(vID, 1);
        Assert.Equal(new[] { "A:1", "B:1", "L:1" }, vCalls);

        vCalls.Clear();
        vA.UnRegistEvent(vID, vHandlerA);
        vA.SendEvent(vID, 2);
        Assert.Equal(new[] { "B:2", "L:2" }, vCalls);

        vCalls.Clear();
        Object.DestroyImmediate(vB.gameObject);
        vA.SendEvent(vID, 3);
        Assert.Empty(vCalls);
    }

    [Fact]
    public void UIManagerOpensAScreenOnceAndItsButtonHidesIt()
    {
        GameObject vFramework = StartFramework();
        // This line gives the UIGameSetting prefab one button, named after
        // ButtonID.UIGameSet.ReturnButton, which the click at the end looks for.
        File.WriteAllText(Path.Combine(EngineHost.ResourcesFolder, "prefabs.txt"),
            "UIGameSetting buttons: " + ButtonID.UIGameSet.ReturnButton + "\n");
        Controller vSender = new GameObject("Main").AddComponent<Controller>();

        vSender.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, "UIGameSetting");
        UIBase vUI = UIManager.Singleton().GetCurrentUIWithName("UIGameSetting");
        Assert.IsType<UIGameSetting>(vUI);
        Assert.Same(vUI, UIManager.Singleton().GetCurrentUI());
        Assert.Equal("UIGameSetting", vUI.name);
        Assert.False(vUI.IsHide);

        // Hiding takes the screen out of the current list and deactivates its object. The same
        // instance is not brought back when the screen is shown again.
        vSender.SendEvent(GameEvent.UIEvent.EVENT_UI_HIDE_UI, "UIGameSetting");
        Assert.Null(UIManager.Singleton().GetCurrentUIWithName("UIGameSetting"));
        Assert.False(vUI.gameObject.activeSelf);

        // Shown again, the hidden screen is made afresh.
        vSender.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UI, new ShowUIInfo("UIGameSetting", null));
        UIBase vAgain = UIManager.Singleton().GetCurrentUIWithName("UIGameSetting");
        Assert.NotSame(vUI, vAgain);
        vUI = vAgain;

        // The screen's return button (wired by InitButtonMessage) hides it through UIManager.
        Transform vButton = OtherTool.GetChildWithName(ButtonID.UIGameSet.ReturnButton, vUI.transform);
        // SendMessage with DontRequireReceiver calls OnClick on any component of the button's
        // object and raises no error if none has one. Only the assertions that follow prove the
        // click was handled.
        vButton.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        Assert.Null(UIManager.Singleton().GetCurrentUIWithName("UIGameSetting"));
        Assert.True(vUI.IsHide);
    }

    /// <summary>
    /// The tip's buttons become children under the UIManager, named BUTTON_PREFIX plus their index.
    /// Clicking index 1, the No button, calls the callback with 1 and the user info "quit".
    /// </summary>
    [Fact]
    public void TipIsAnsweredByClickingItsButton()
    {
        StartFramework();
        Controller vSender = new GameObject("Main").AddComponent<Controller>();
        int vIndex = -1;
        object vUser = null;
        UITipShowInfo vInfo = new UITipShowInfo("Title", "Quit?", new string[] { "Yes", "No" }, null,
            delegate(int index, object userInfo) { vIndex = index; vUser = userInfo; }, "quit");
        vSender.SendEvent(GameEvent.UIEvent.EVENT_UI_SHOW_UITIP, vInfo);

        Transform vButton = OtherTool.GetChildWithName(UITip.BUTTON_PREFIX + 1, UIManager.Singleton().transform);
        Assert.NotNull(vButton);
        vButton.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);

        Assert.Equal(1, vIndex);
        Assert.Equal("quit", vUser);
        // The button's removal is checked only after one tick of 0.02 seconds has run.
        EngineHost.Tick(0.02f);
        Assert.Null(OtherTool.GetChildWithName(UITip.BUTTON_PREFIX + 1, UIManager.Singleton().transform));
    }
}
