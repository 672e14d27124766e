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
            // A new game has no gold yet and the first star's exp cap from BathConfig.
            var first = (string[])InFreshStart(1500d);
            Assert.Equal(new[] { "0", first[2] }, new[] { first[0], first[1] });
            var second = (string[])InFreshStart(0d);
            Assert.Equal(first[3], second[0]);
        }
        finally
        {
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", null);
            Directory.Delete(dir, true);
        }
    }

    static object InFreshStart(double dbPay)
    {
        var assembly = new FreshStart().LoadFromAssemblyPath(typeof(StartTests).Assembly.Location);
        return assembly.GetType(nameof(StartTests)).GetMethod(nameof(Start), BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { dbPay });
    }

    /// <summary>
    /// Starts the game as the host does, pays dbPay gold as a customer would, and quits. Returns
    /// the gold and exp FormMain shows, the exp text of the config's first star, and the gold shown
    /// after the payment.
    /// </summary>
    static string[] Start(double dbPay)
    {
        StandIn.ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
        StandIn.Boot(3, typeof(GameMgr).Assembly);
        StandIn.Run(10);
        var formMain = UnityEngine.Object.FindObjectOfType<FormMain>();
        var result = new[] { formMain.txtGold.text, formMain.txt_SldExp.text,
            string.Format(ConstHandler.FmtFraction, 0, ToolsMgr.CountToKorM(ConfigDataMgr.Ins.getBathConfigData(1).exp[0])), null };
        Singleton<GameDataMgr>.Ins.Gold += dbPay;
        StandIn.Step();
        result[3] = formMain.txtGold.text;
        Application.Quit();
        return result;
    }
}
