/*
 * Checks that AppData read from JSON treats appactive 1 as active and counts each colon-separated
 * id in moregameid, and no other, as promoted.
 */
using LormeTix.CrossPromotion;
using SimpleJSON;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class AppDataTests
{
    [Fact]
    public void AppDataReadsActiveFlagAndPromotedApps()
    {
        AppData app = new AppData(JSONNode.Parse("{\"appid\":\"x\",\"appactive\":1,\"moregameid\":\"a:b\"}"));

        Assert.True(app.active);
        Assert.True(app.IsPromote("a"));
        Assert.True(app.IsPromote("b"));
        Assert.False(app.IsPromote("c"));
    }
}
