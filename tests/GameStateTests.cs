/*
 * Checks the capability bits of the game states, and how setting a state records the previous one
 * and raises the change event.
 */
using UnityEngine;
using Xunit;

public class GameStateTests : TestBase
{
    [Fact]
    public void CapabilitiesOfTheStates()
    {
        Assert.True(GameState.GamePlay.Has(GameState.Capabilities.AllowsPlayerInput));
        Assert.True(GameState.GamePlay.Has(GameState.Capabilities.AllowsOpenMenu));
        Assert.False(GameState.MainMenu.Has(GameState.Capabilities.AllowsOpenMenu));
        Assert.True(GameState.ExecuteRoom.Has(GameState.Capabilities.AllowsOpenMenu));
        Assert.False(GameState.LoadingScene.Has(GameState.Capabilities.AllowsMouseClickUI));
        Assert.False(GameState.Logo.Has(GameState.Capabilities.AllowsSound));
        // Any one requested bit is enough.
        Assert.True(GameState.Option.Has(GameState.Capabilities.AllowsSound | GameState.Capabilities.AllowsCamera));
    }

    [Fact]
    public void SettingTheSameStateKeepsPreviousAndRaisesNothing()
    {
        // A scene holding only a GameState component, so Set, Is and Was have a current instance
        // to work on.
        StandIn.RegisterScene("State", () => new GameObject("GameState").AddComponent<GameState>());
        StandIn.LoadScene("State");
        int changes = 0;
        System.Action count = () => changes++;
        Events.onGameStateChanged += count;
        try
        {
            GameState.Set(GameState.Option);
            // The second Set of the same state raises no event and keeps the previous state. That
            // state stays GamePlay, the one the new component starts in.
            GameState.Set(GameState.Option);

            Assert.Equal(1, changes);
            Assert.True(GameState.Is(GameState.Option));
            Assert.True(GameState.Was(GameState.GamePlay));
            Assert.True(GameState.ChangedThisFrame());
            // One frame later, the change no longer counts as this frame's.
            StandIn.Frame(1f / 60);
            Assert.False(GameState.ChangedThisFrame());
        }
        finally
        {
            Events.onGameStateChanged -= count;
        }
    }
}
