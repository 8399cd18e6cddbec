using System;
using System.Collections.Generic;
using System.Formats.Tar;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>
/// Resource updates, run by TordaRixUpdatesModule as LoadingPage runs it, against a folder of static
/// files served by HttpListener on 127.0.0.1; the game's UrlSetting points at that port.
/// </summary>
public class UpdateTests : HostTest
{
    const int Node = 3;
    readonly string m_ResourcesPath = Host.ResourcesPath;
    readonly string m_Site = Path.Combine(Path.GetTempPath(), "GameTests-site-" + Guid.NewGuid().ToString("N"));
    readonly HttpListener m_Server = new HttpListener();
    readonly string m_Url;
    readonly TordaRixUpdatesModule m_Module;

    // The config keeps the persistent path it first read (a static), so tests share that folder.
    static string Assets { get { return TordaRixUpdatesConfig.DEVICE_STORAGE_PATH + TordaRixUpdatesConfig.PATH_FILES; } }

    public UpdateTests()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        m_Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        // The shipped UrlSetting, pointed at this test's port, in a Resources folder of the test's own.
        Directory.CreateDirectory(m_Site + "/Resources/UI");
        Directory.CreateDirectory(m_Site + "/files");
        File.WriteAllText(m_Site + "/Resources/UrlSetting.txt",
            File.ReadAllText(m_ResourcesPath + "/UrlSetting.txt").Replace("http://127.0.0.1:8000/", m_Url));
        Host.ResourcesPath = m_Site + "/Resources";
        TordaRixUpdatesConfig.DestroyInstance();
        TordaRixUpdatesData.DestroyInstance();
        TordaRixUpdates.DestroyInstance();
        m_Module = new GameObject("LoadingPage").AddComponent<TordaRixUpdatesModule>();
    }

    public override void Dispose()
    {
        base.Dispose();
        m_Server.Close();
        Host.ResourcesPath = m_ResourcesPath;
        Directory.Delete(m_Site, true);
    }

    /// <summary>
    /// Serves node <see cref="Node"/>: "3.jsp" names the node MD5, the list and the file root; the list
    /// gives each file's size and MD5 (and one illegal empty name, which the game skips).
    /// </summary>
    void Serve(string nodeMd5, params (string name, byte[] data)[] files)
    {
        var list = new Dictionary<string, object[]> { { "", new object[] { 1, "0" } } };
        foreach (var (name, data) in files)
        {
            File.WriteAllBytes(m_Site + "/files/" + name, data);
            list[name] = new object[] { data.Length, Convert.ToHexString(MD5.HashData(data)) };
        }
        File.WriteAllText(m_Site + "/list.txt", JsonSerializer.Serialize(list));
        File.WriteAllText(m_Site + "/" + Node + ".jsp", JsonSerializer.Serialize(new Dictionary<string, string> {
            { "NodeMd5", nodeMd5 }, { "NodeUrlRoot", m_Url + "list.txt" }, { "FileUrlRoot", m_Url + "files/" } }));
        if (m_Server.IsListening) return;
        m_Server.Prefixes.Add(m_Url);
        m_Server.Start();
        Task.Run(async () =>
        {
            while (m_Server.IsListening)
            {
                HttpListenerContext c;
                try { c = await m_Server.GetContextAsync(); } catch (Exception) { return; }
                string file = m_Site + c.Request.Url.AbsolutePath;
                if (File.Exists(file)) c.Response.OutputStream.Write(File.ReadAllBytes(file));
                else c.Response.StatusCode = 404;
                c.Response.Close();
            }
        });
    }

    static byte[] Bytes(string text) { return Encoding.UTF8.GetBytes(text); }

    static byte[] Tar(string name, string text)
    {
        var stream = new MemoryStream();
        using (var writer = new TarWriter(stream, true))
            writer.WriteEntry(new PaxTarEntry(TarEntryType.RegularFile, name) { DataStream = new MemoryStream(Bytes(text)) });
        return stream.ToArray();
    }

    /// <summary>Starts a task that calls back once, and runs frames until it does.</summary>
    static bool Run(Action<Action<bool>> start)
    {
        bool? result = null;
        start(ok => result = ok);
        Assert.True(Host.RunUntil(() => result != null, 60f));
        return result.Value;
    }

    bool CheckSize() { return Run(done => m_Module.CheckDownloadSize(Node.ToString(), NodeType.Regist, done)); }

    bool Update() { return Run(done => m_Module.CheckUpdate(Node, done)); }

    static uint SizeToFetch { get { return TordaRixUpdatesData.Instance.ProgressInfo.TotalSize; } }

    [Fact]
    public void SizeCheckOfANewNodeCountsEveryListedFile()
    {
        Serve("n1", ("a.dat", Bytes("aaa")), ("b.dat", Bytes("bbbbb")));

        Assert.True(CheckSize());
        Assert.Equal(8u, SizeToFetch);
        Assert.False(Directory.Exists(Assets));
    }

    [Fact]
    public void DownloadWritesUnpacksAndDeletesFilesThenASecondCheckFindsNothing()
    {
        // An earlier update left old.dat, named in the local node list.
        Directory.CreateDirectory(Assets);
        File.WriteAllText(Assets + "/old.dat", "o");
        File.WriteAllText(TordaRixUpdatesConfig.Instance.MergeLocalListPath("0"), "{\"old.dat\":[1,\"0\"]}");
        Serve("n1", ("a.dat", Bytes("aaa")), ("pack.tar", Tar("sub/b.dat", "bb")));

        Assert.True(Update());
        Assert.Equal("aaa", File.ReadAllText(Assets + "/a.dat"));
        Assert.Equal("bb", File.ReadAllText(Assets + "/sub/b.dat"));
        Assert.False(File.Exists(Assets + "/pack.tar"));
        Assert.False(File.Exists(Assets + "/old.dat"));

        Assert.True(CheckSize());
        Assert.Equal(0u, SizeToFetch);
    }

    [Fact]
    public void ChangedFileIsFetchedAgainAfterItsMd5Changes()
    {
        Serve("n1", ("a.dat", Bytes("aaa")), ("c.dat", Bytes("ccc")));
        Assert.True(Update());

        Serve("n2", ("a.dat", Bytes("aaaa")), ("c.dat", Bytes("ccc")));
        Assert.True(CheckSize());
        Assert.Equal(4u, SizeToFetch);
        Assert.True(Update());
        Assert.Equal("aaaa", File.ReadAllText(Assets + "/a.dat"));
    }

    [Fact]
    public void ResourceManagerIsReadyOverTheDownloadedFilesAndLoadsThroughTheMapping()
    {
        var mapping = new Dictionary<string, ResourceManager.AssetInfo> {
            { "assets/resources/ui/title", new ResourceManager.AssetInfo { assetBundleName = "ui.dat" } } };
        var stream = new MemoryStream();
        new BinaryFormatter().Serialize(stream, mapping);
        Serve("n1", ("AssetBundles", Bytes("manifest")), ("AssetMapping", stream.ToArray()), ("ui.dat", Bytes("bundle")));
        File.WriteAllText(m_Site + "/Resources/UI/Title.txt", "title");
        File.WriteAllText(m_Site + "/Resources/UI/Other.txt", "other");
        Assert.True(Update());

        ResourceManager resources = MonoSingleton<ResourceManager>.Instance;
        resources.Initial(null, true);
        Assert.True(resources.IsReady);
        // A mapped name is read from its bundle (the stand-in's ui.dat holds no asset), not from its
        // Resources copy; a name the mapping lacks falls back to Resources.
        Assert.Null(resources.LoadAsset("UI/Title"));
        Assert.Equal("other", (resources.LoadAsset("UI/Other") as TextAsset).text);
    }

    [Fact]
    public void UnreachableServerEndsInTheErrorPath()
    {
        Assert.False(Update());
        Assert.Equal(new[] { TordaRixUpdatesData.ErrorCode.RequestNodeMD5Fail }, TordaRixUpdatesData.Instance.errorCodeList);
        Assert.False(TordaRixUpdates.Instance.IsWorking);
    }
}
