/*
 * Boots the game and checks that it opens on the landing panel alone, in the Landing state, with
 * its version and Quick Play labels set and no exception.
 */
using UnityEngine;

public class BootTest
{
    [Fact]
    public void BootShowsTheLandingScreenConnected()
    {
        TestGame.Boot();

        Assert.NotNull(GameObject.Find("Lobby/LandingPanel"));
        Assert.Null(GameObject.Find("Lobby/ServerPanel"));
        Assert.Equal(MenuState.Landing, MainUIControler.Instance.GetState());
        Assert.Equal("v1.0 (eu)", TestGame.Label("LandingPanel/Version"));
        Assert.Equal("Quick Play", TestGame.Label("QuickPlay/Label"));
        TestGame.NoException();
    }
}
