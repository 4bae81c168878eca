/*
 * Checks that a RemotePlayer sticks to the terrain height and that its turbo and slow coroutines
 * change its speed and then ease it back.
 */
using UnityEngine;
using Xunit;

public class RemotePlayerTests : TestWorld
{
    [Fact]
    public void Follows_the_terrain_while_its_speed_eases_toward_turbo_or_slow()
    {
        var terrain = new GameObject("Terrain").AddComponent<TerrainGenerator>();
        var remote = new GameObject("Remote").AddComponent<RemotePlayer>();
        remote.StartCoroutine("TurboCorutine", 1f);
        Host.Wait(0.5f);
        // Halfway into a 1 s turbo the speed is close to 7, and a second later it has eased back
        // to about 5.
        Assert.InRange(remote.currentSpeed, 6.95f, 7);
        var position = remote.transform.position;
        Assert.Equal(new Vector3(position.x, terrain.GetHeight(position.x), 0), position);
        Host.Wait(1);
        Assert.InRange(remote.currentSpeed, 5, 5.05f);
        remote.StartCoroutine("SlowCorutine", 1f);
        Host.Wait(0.5f);
        // Halfway into a slow the speed is close to 4.
        Assert.InRange(remote.currentSpeed, 4, 4.05f);
    }
}
