/*
 * Plays races through GameWorld and puts items directly on the local racer to check how they act.
 * A colour gate changes speed, and a tap switches colour and collects a gate close ahead. The
 * powerup button waits for the slot machine, and a mine or rocket hits a bot once. Items come from
 * the scene's pools and go through Activate like spawned ones.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The race's rules: gates, the slot machine, mines and rockets, and the quit popup at the run's end.</summary>
public class RaceRuleTests : GameWorld
{
    static T Drop<T>(PullType type, PlayerController racer) where T : PulledObject
    {
        // Takes an item from the pool for that type and places it on the racer, so it reaches the
        // racer at once.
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
        // A purple gate does not match the racer's colour and drops its speed to 3.5. The yellow
        // gate after it matches and gives 7.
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
        // A gate 1.2 units ahead still counts as within reach.
        gate.transform.position += new Vector3(1.2f, 0, 0);
        gate.currentColor = ColorType.Purple;
        // The tap turns the racer purple to match the gate, so the gate is collected and speed
        // goes to 7.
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
        // While the slots roll the button cannot be pressed, and Run reports "nothing pressed".
        Assert.Contains("nothing pressed: Powerup", Run("wait 0.1", "click Powerup"));
        Assert.True(Playing(E_SFX_Single.SlotsLoop));

        Run("wait 1");
        Assert.False(Playing(E_SFX_Single.SlotsLoop));
        // Once the roll ends the button works, and it disappears after one use.
        Assert.DoesNotContain("[Powerup]", Run("click Powerup", "look"));
        Assert.True(Playing(E_SFX_Single.ActivatePowerup));
    }

    /// <summary>
    /// Counts the RpcGetHit calls that reach the bot's object.
    /// </summary>
    class HitCounter : MonoBehaviour
    {
        public int hits;
        [PunRPC] void RpcGetHit(float slowDownTime) => hits++;
    }

    [Fact]
    public void AMineOrRocketHitsARivalInReachOnce()
    {
        var player = Race();
        var bot = Object.FindObjectsOfType<PlayerController>().First(o => o.isBoot);
        var counter = bot.gameObject.AddComponent<HitCounter>();
        var mine = PhotonNetwork.Instantiate("Mine", player.transform.position, Quaternion.identity, 0).GetComponent<Mine>();
        // The mine belongs to the local player and targets the bot.
        mine.Initialize(PhotonNetwork.player.ID.ToString(), bot.bootID);
        Run("wait 0.05");
        // The bot is placed 0.4 units behind the mine, within its reach.
        bot.transform.position = mine.transform.position - new Vector3(0.4f, 0, 0);
        Run("wait 0.3");
        Assert.Equal(1, counter.hits);
        // The mine is gone after its one hit, so it cannot hit again.
        Assert.Null(Find<Mine>());

        var rocket = PhotonNetwork.Instantiate("Rocket", player.transform.position, Quaternion.identity, 0).GetComponent<ProjectileRocket>();
        rocket.Initialize(PhotonNetwork.player.ID.ToString(), bot.bootID, (byte)(bot.currentColor == ColorType.Yellow ? 1 : 0));
        Run("wait 0.05");
        bot.transform.position = rocket.transform.position + new Vector3(0.3f, 0, 0);
        Run("wait 0.3");
        Assert.Equal(2, counter.hits);
        Assert.Null(Find<ProjectileRocket>());
    }

    [Fact]
    public void TheQuitPopupClosesWhenTheRunEnds()
    {
        var player = Race();
        Run("click Quit", "wait 0.5");
        // Finishing while the quit popup is open closes the popup and shows the result screen.
        MoveTo(player, 149.9f);
        var result = Run("wait 1", "look");
        Assert.DoesNotContain("[CancelGame]", result);
        Assert.Contains("[Menu]", result);
    }
}
