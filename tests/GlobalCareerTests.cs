using System;
using UnityEngine;
using Xunit;
using static zenvodor.protocol.ss2c;

/// <summary>
/// Social jobs through the first commit's own classes.
/// </summary>
[Collection("Engine")]
public class GlobalCareerTests : IDisposable
{
    public GlobalCareerTests()
    {
        EngineHost.Reset();
        new GameObject("UserDataConfigInfo");
        new GameObject("DataUserManager").AddComponent<DataUserManager>();
    }

    public void Dispose()
    {
        EngineHost.Reset();
    }

    /// <summary>
    /// A player from the global career list stands on the career map node of the pool he has
    /// opened: career scene ids are the pool index + 100001.
    /// </summary>
    [Fact]
    public void GlobalCareerPlayerStandsOnCareerNode()
    {
        GlobalCarrerElem elem = new GlobalCarrerElem();
        elem.char_idx = 7;
        elem.carrer_idx = 3;
        elem.name = "p7";

        FriendInfo info = new FriendInfo(elem);

        Assert.Equal(100004u, info.sceneID);
    }
}
