using Tool.Database;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartOpensTheMainFormWithTheNewGameThenContinuesFromTheSave()
    {
        Fresh.Play(typeof(StartTests), nameof(First), nameof(Second));
    }

    /// <summary>A new game has no gold yet and the first star's exp cap from BathConfig.</summary>
    static object First(object _)
    {
        var first = Start(1500d);
        Assert.Equal(new[] { "0", first[2] }, new[] { first[0], first[1] });
        return first[3];
    }

    /// <summary>The gold comes back, and so does the day's income it counted.</summary>
    static object Second(object goldShown)
    {
        Assert.Equal(goldShown, Start(0d)[0]);
        Assert.Equal(1500d, Singleton<GameDataMgr>.Ins.GetStatisticsOfDay(TimeHandler.Now.GetDay(), eStatisticsType.Income));
        return null;
    }

    /// <summary>
    /// Starts the game as the host does, pays dbPay gold as a customer would, and quits. Returns
    /// the gold and exp FormMain shows, the exp text of the config's first star, and the gold shown
    /// after the payment.
    /// </summary>
    static string[] Start(double dbPay)
    {
        Fresh.Boot();
        var formMain = Fresh.Newest<FormMain>();
        var result = new[] { formMain.txtGold.text, formMain.txt_SldExp.text,
            string.Format(ConstHandler.FmtFraction, 0, ToolsMgr.CountToKorM(ConfigDataMgr.Ins.getBathConfigData(1).exp[0])), null };
        Singleton<GameDataMgr>.Ins.Gold += dbPay;
        StandIn.Step();
        result[3] = formMain.txtGold.text;
        Application.Quit();
        return result;
    }
}
