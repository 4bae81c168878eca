/*
 * Checks a networked bot racer spawned from a registered prefab. It must wait for both InitBoot
 * and the game-start event, then ride its lane over the terrain and deactivate once it is past the
 * race distance. A second copy that never got InitBoot must stay where it was.
 */
using UnityEngine;
using Xunit;

public class BootControllerTests : TestWorld
{
    [Fact]
    public void Flies_its_lane_once_initialised_and_started_and_stops_at_the_race_distance()
    {
        var terrain = new GameObject("Terrain").AddComponent<TerrainGenerator>();
        new GameObject("Fasade").AddComponent<Fasade>().gameData = new GameData { raceDistance = 3 };
        var holder = new GameObject("Prefabs");
        // The prefab sits under an inactive holder so the template itself stays idle, and only the
        // copies made by PhotonNetwork.Instantiate are driven.
        holder.SetActive(false);
        var prefab = new GameObject("Boot");
        prefab.transform.SetParent(holder.transform);
        prefab.AddComponent<BootController>()._skinAnimator = prefab.AddComponent<Animator>();
        Resources.Register("Boot", prefab);
        BootController Boot() => PhotonNetwork.Instantiate("Boot", Vector3.zero, Quaternion.identity, 0).GetComponent<BootController>();
        var (boot, idle) = (Boot(), Boot());
        boot.InitBoot("boot1");
        Host.Wait(0.1f);
        QuickCall<OnGameStarted>.Invoke(new OnGameStarted());
        Host.Wait(0.3f);
        var (position, lane) = (boot.transform.position, boot.GetOffset());
        // The lane's y is the terrain height plus xOffset, times xMultupllyFactor. For example,
        // height 1, offset 0.5 and factor 2 give y 3.
        Assert.Equal((terrain.GetHeight(position.x) + lane.xOffset) * lane.xMultupllyFactor, position.y);
        Host.Wait(0.5f);
        Assert.False(boot.gameObject.activeSelf);
        // With raceDistance 3 the boot stops just past x 3, and the 3.1 bound leaves room for its
        // last step over the line.
        Assert.InRange(boot.transform.position.x, 3, 3.1f);
        // The second boot never got InitBoot, so the start event must leave it at the origin and
        // not running.
        Assert.Equal((Vector3.zero, false), (idle.transform.position, idle.isRunning));
    }
}
