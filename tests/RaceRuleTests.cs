using UnityEngine;
using Xunit;

/// <summary>The race's rules: gates, the slot machine and the quit popup at the run's end.</summary>
public class RaceRuleTests : GameWorld
{
    static T Drop<T>(PullType type, PlayerController racer) where T : PulledObject
    {
        var item = (T)PullManager.Instance.pullData.Find(o => o.type == type).puller.GetObject();
        item.transform.position = racer.transform.position;
        item.Activate();
        return item;
    }

    [Fact]
    public void AWrongColourGateSlowsAndAMatchingOneSpeedsUp()
    {
        var player = Race();
        Drop<ColorTrigger>(PullType.ColorTrigger, player).currentColor = ColorType.Purple;
        Run("wait 0.1");
        Assert.Equal(3.5f, player.currentSpeed, 3);
        Assert.True(Playing(E_SFX_Single.WrongMove));

        Run("wait 0.5");
        Drop<ColorTrigger>(PullType.ColorTrigger, player).currentColor = ColorType.Yellow;
        Run("wait 0.1");
        Assert.Equal(7f, player.currentSpeed, 3);
    }

    [Fact]
    public void ATapSwitchesColourAndCollectsAMatchingGateWithinReach()
    {
        var player = Race();
        var gate = Drop<ColorTrigger>(PullType.ColorTrigger, player);
        gate.transform.position += new Vector3(1.2f, 0, 0);
        gate.currentColor = ColorType.Purple;
        Run("tap", "wait 0.05");
        Assert.Equal(ColorType.Purple, player.currentColor);
        Assert.False(gate.gameObject.activeSelf);
        Assert.Equal(7f, player.currentSpeed, 3);
    }

    [Fact]
    public void ThePowerupButtonWaitsForTheSlotMachine()
    {
        var player = Race();
        Drop<PowerupItem>(PullType.RandomPowerup, player).expectedColor = player.currentColor;
        Assert.Contains("nothing pressed: Powerup", Run("wait 0.1", "click Powerup"));
        Assert.True(Playing(E_SFX_Single.SlotsLoop));

        Run("wait 1");
        Assert.False(Playing(E_SFX_Single.SlotsLoop));
        Assert.DoesNotContain("[Powerup]", Run("click Powerup", "look"));
        Assert.True(Playing(E_SFX_Single.ActivatePowerup));
    }

    [Fact]
    public void TheQuitPopupClosesWhenTheRunEnds()
    {
        var player = Race();
        Run("click Quit", "wait 0.5");
        MoveTo(player, 149.9f);
        var result = Run("wait 1", "look");
        Assert.DoesNotContain("[CancelGame]", result);
        Assert.Contains("[Menu]", result);
    }
}
