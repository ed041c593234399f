using System;
using System.IO;
using UnityEngine;

public class BootTest
{
    [Fact]
    public void BootShowsTheLandingScreenConnected()
    {
        Player player = new Player();
        player.Boot(Path.Combine(Path.GetTempPath(), "boot-" + Guid.NewGuid()));
        player.Frames(5);

        Assert.NotNull(GameObject.Find("Lobby/LandingPanel"));
        Assert.Null(GameObject.Find("Lobby/ServerPanel"));
        Assert.Equal(MenuState.Landing, MainUIControler.Instance.GetState());
        Assert.Equal("v1.0 (eu)", GameObject.Find("LandingPanel/Version").GetComponent<UILabel>().text);
        Assert.Equal("", GameObject.Find("LandingPanel/ConectionStatus").GetComponent<UILabel>().text);
        Assert.Equal("Quick Play", GameObject.Find("QuickPlay/Label").GetComponent<UILabel>().text);
    }
}
