/*
 * Checks the shipped config tables and localization directly, without playing the game: the first
 * bath's six areas, their rooms and each device's first level config all resolve, room sort values
 * follow table order, decimals parse the same under a comma-decimal culture, and Localization
 * returns text or the key.
 */
using System.Globalization;
using System.Linq;
using Tool.Database;
using Xunit;

public class ConfigTests
{
    [Fact]
    public void ShippedTablesHoldWhatTheStartNeeds()
    {
        var mgr = ConfigDataMgr.Ins;
        Assert.NotNull(ConfigDataMgr.GlobalData);

        var bath = mgr.getBathConfigData(1);
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, bath.ownAreaIDs);
        foreach (var areaID in bath.ownAreaIDs)
        {
            var area = mgr.getAreaConfigData(areaID);
            Assert.Equal(areaID, area.areaType);
            Assert.NotEmpty(area.initRoomIDs);
            foreach (var roomID in area.ownRoomID)
            {
                var room = mgr.getRoomConfigData(roomID);
                Assert.Equal(areaID, room.areaID);
                foreach (var deviceID in room.ownDeviceIDs)
                    Assert.NotNull(mgr.getDeviceLvlConfigData(mgr.getDeviceConfigData(deviceID).lvlConfigIDs[0]));
            }
        }
        // Each room's sort must equal its 1-based place in the table, so the third room listed has
        // sort 3.
        Assert.Equal(mgr.getAllRoomConfigData().Select(r => r.sort), mgr.getAllRoomConfigData().Select((r, i) => i + 1));
    }

    [Fact]
    public void NumbersParseTheSameUnderACommaDecimalCulture()
    {
        var culture = CultureInfo.CurrentCulture;
        // German formats 0.2 as "0,2", so a culture-sensitive parse of the tables' dot decimals
        // would misread them.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            ConfigDataMgr.Ins.Load();
            Assert.Equal(0.2f, ConfigDataMgr.Ins.getGuideConfigData(2).timerToNext);
            Assert.Equal(0.5f, ConfigDataMgr.GlobalData.releaseForceProp);
            var activity = SDKMgr.GetActivitiesFromJson("{\"data\":[{\"price\":\"0.99\",\"originalprice\":\"1.99\",\"gameitems\":[{\"iteminfo\":\"0;1.5\",\"num\":\"2\"}]}]}").Single();
            Assert.Equal((0.99f, 1.5), (activity.fPrice, activity.rewards[0][1]));
        }
        finally
        {
            // Restored in finally so the tests after this one run under the culture they started
            // with.
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void LocalizationGivesTextOrTheKey()
    {
        Assert.Contains("English", Localization.knownLanguages);
        Assert.Equal("You will get 5", string.Format(Localization.Get("str_willget"), 5));
        // An unknown key comes back as itself.
        Assert.Equal("no_such_key", Localization.Get("no_such_key", true));
    }
}
