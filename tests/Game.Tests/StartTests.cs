using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using Tool.Database;
using UnityEngine;
using Xunit;

public class StartTests
{
    /// <summary>
    /// Each start runs in its own load context, as a new process would: fresh engine and game
    /// statics, the save folder the only thing carried over.
    /// </summary>
    class FreshStart : AssemblyLoadContext
    {
        protected override Assembly Load(AssemblyName name)
        {
            var path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
            return name.Name == "Game" || name.Name == "Stubs" || name.Name == "Game.Tests" ? LoadFromAssemblyPath(path) : null;
        }
    }

    [Fact]
    public void StartOpensTheMainFormWithTheNewGameThenContinuesFromTheSave()
    {
        var dir = Path.Combine(Path.GetTempPath(), "start-" + Guid.NewGuid());
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
        try
        {
            var first = (string[])InFreshStart(nameof(Start), 100.0);
            Assert.Equal(first[1], first[0]);
            var second = (string[])InFreshStart(nameof(Start), 0.0);
            Assert.Equal(first[2], second[0]);
        }
        finally
        {
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", null);
            Directory.Delete(dir, true);
        }
    }

    static object InFreshStart(string strMethod, params object[] args)
    {
        var assembly = new FreshStart().LoadFromAssemblyPath(typeof(StartTests).Assembly.Location);
        return assembly.GetType(nameof(StartTests)).GetMethod(strMethod, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
    }

    /// <summary>
    /// Starts the game as the host does, reads the main form's gold, pays dbPay gold as a customer
    /// would and quits. Returns the gold shown, the new game's gold from the config, and the gold
    /// shown after the payment.
    /// </summary>
    static string[] Start(double dbPay)
    {
        StandIn.ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
        StandIn.Boot(3, typeof(GameMgr).Assembly);
        StandIn.Run(10);
        var formMain = UnityEngine.Object.FindObjectOfType<FormMain>();
        Assert.True(formMain.gameObject.activeInHierarchy);
        var strGold = formMain.txtGold.text;
        Singleton<GameDataMgr>.Ins.Gold += dbPay;
        StandIn.Step();
        var result = new[] { strGold, ToolsMgr.CountToKorM(ConfigDataMgr.GlobalData.initGold), formMain.txtGold.text };
        Application.Quit();
        return result;
    }
}
