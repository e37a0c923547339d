using UnityEngine;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void J1_PanelsAndCamerasSwitch()
    {
        Do("click OpenShop");
        Assert.True(Shown("ShopPart") && Shown("ShowRoomCAm"));
        Assert.False(Shown("MainPArt") || Shown("MainCAm"));
        Do("click OpenMain", "click OpenSGameMode");
        Assert.True(Shown("GameModePart") && Shown("sceneCam"));
        Do("click OneWay");
        Assert.True(Shown("ScenePart") && !Shown("GameModePart"));
        Do("click OpenMain");
        Assert.Contains("OpenSettings", Do("show"));
    }
}
