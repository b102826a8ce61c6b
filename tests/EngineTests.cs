using System.IO;
using System.IO.Compression;
using UnityEngine;
using Xunit;

/// <summary>
/// The engine stand-in running first-commit scripts: a delayed destroy armed in OnEnable, a render
/// queue set once, and a config read out of an asset bundle file.
/// </summary>
[Collection("Engine")]
public class EngineTests
{
    [Fact]
    public void DestroyerRemovesItsObjectAfterTheDelay()
    {
        EngineHost.Reset();
        GameObject vEffect = new GameObject("Effect");
        // The object is built inactive so that enabling it after the delay is set runs OnEnable
        // with 0.5 s already in place.
        vEffect.SetActive(false);
        vEffect.AddComponent<YWDestroyer>().m_DestroyDelay = 0.5f;
        vEffect.SetActive(true);
        EngineHost.Run(0.4f, 0.02f);
        Assert.True(vEffect != null);
        // At 0.4 s the 0.5 s delay has not passed; another 0.2 s makes 0.6 s, so the object is
        // gone and Unity's == reports it as null.
        EngineHost.Run(0.2f, 0.02f);
        Assert.True(vEffect == null);
    }

    [Fact]
    public void RenderQueueSetOnlyOnceIsSetBeforeItsScriptTurnsOff()
    {
        EngineHost.Reset();
        GameObject vPanel = new GameObject("Panel");
        vPanel.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse"));
        UIChangeRenderQueue vQueue = vPanel.AddComponent<UIChangeRenderQueue>();
        vQueue.runOnlyOnce = true;
        vQueue.renderQueue = 4000;
        // Five 0.02 s frames give the script time to set the queue and turn itself off.
        EngineHost.Run(0.1f, 0.02f);
        Assert.Equal(4000, vPanel.renderer.sharedMaterial.renderQueue);
        Assert.False(vQueue.enabled);
    }

    [Fact]
    public void AssetBundleManagerReadsANamedConfigFromABundleFile()
    {
        EngineHost.Reset();
        string vFile = Path.Combine(Path.GetTempPath(), "engine-tests", "A.asset");
        Directory.CreateDirectory(Path.GetDirectoryName(vFile));
        // ZipFile.Open in Create mode fails on an existing file, so a file left by an earlier run
        // is removed first.
        File.Delete(vFile);
        using (ZipArchive vZip = ZipFile.Open(vFile, ZipArchiveMode.Create))
        {
            using (StreamWriter vWriter = new StreamWriter(vZip.CreateEntry("AppPlat.xml").Open()))
            {
                vWriter.Write("<AppPlat><line Name=\"Test\"/></AppPlat>");
            }
        }
        AssetBundleManager vManager = new GameObject("Main").AddComponent<AssetBundleManager>();
        TextAsset vText = vManager.GetSingleObject(vFile, "AppPlat") as TextAsset;
        Assert.Equal("<AppPlat><line Name=\"Test\"/></AppPlat>", vText.text);
        // Asking for a name that has no entry in the bundle gives null.
        Assert.Null(vManager.GetSingleObject(vFile, "AppMaster"));
    }
}
