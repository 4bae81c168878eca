/*
 * Builds a small scene by hand, with a PullManager fed by one SimplePuller per item type, and
 * checks InteractiveManager's spawning. Items must appear ahead of the local player, on the
 * terrain, at set spacing, with a powerup every few gates. After OnRunDone clears them, a new
 * local player restarts the pattern from the beginning using the same pooled objects.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class InteractiveManagerTests : TestWorld
{
    [Fact]
    public void SpawnsAheadOfTheLocalPlayerAndStartsAfreshForANewOne()
    {
        Random.InitState(3);
        var holder = new GameObject("Prefabs");
        holder.SetActive(false);
        var root = new GameObject("Scene");
        // The scene root starts inactive so every component and its data are in place before any
        // of them wake.
        root.SetActive(false);
        root.AddComponent<Fasade>().gameData = new GameData { raceDistance = 200 };
        root.AddComponent<TerrainGenerator>();
        var pulls = root.AddComponent<PullManager>();
        foreach (var type in new[] { PullType.ColorTrigger, PullType.RandomPowerup })
        {
            var prefab = new GameObject(type.ToString());
            prefab.transform.SetParent(holder.transform);
            // dynamic lets the same lines set spriteRenderer and sprites on either item class.
            dynamic item = type == PullType.ColorTrigger ? prefab.AddComponent<ColorTrigger>() : prefab.AddComponent<PowerupItem>();
            item.spriteRenderer = prefab.AddComponent<SpriteRenderer>();
            item.sprites = new[] { new Sprite("Yellow"), new Sprite("Purple") };
            var puller = new GameObject("Puller").AddComponent<SimplePuller>();
            puller.transform.SetParent(root.transform);
            puller.prefab = (PulledObject)item;
            pulls.pullData.Add(new PullData { type = type, puller = puller });
        }
        root.AddComponent<InteractiveManager>();
        root.SetActive(true);

        // With raceDistance 200 the first item is at x 30 and the last lies between 183.5 and 195.
        var first = Race(200);
        var xs = first.Select(o => o.transform.position.x).ToArray();
        Assert.Equal(30, xs[0]);
        Assert.InRange(xs.Last(), 183.5f, 195);
        Assert.All(xs.Skip(1).Zip(xs, (x, prev) => x - prev), gap => Assert.InRange(gap, 7, 12));
        // These are the indexes of powerups in x order: the first is the fourth item (index 3),
        // and later ones are 3 to 5 items apart.
        var powerups = Enumerable.Range(0, xs.Length).Where(i => first[i] is PowerupItem).ToArray();
        Assert.Equal(3, powerups[0]);
        Assert.All(powerups.Skip(1).Zip(powerups, (i, prev) => i - prev), gap => Assert.InRange(gap, 3, 5));
        foreach (dynamic o in first)
        {
            Assert.Equal(TerrainGenerator.Instance.GetHeight(o.transform.position.x), o.transform.position.y);
            // A gate's sprite shows its currentColor and a powerup's its expectedColor. Sprite
            // names equal the ColorType names.
            Assert.Equal((o is ColorTrigger ? o.currentColor : o.expectedColor).ToString(), o.spriteRenderer.sprite.name);
        }

        QuickCall<OnRunDone>.Invoke(new OnRunDone());
        // The run's end leaves no item active in the scene.
        Assert.Empty(Object.FindObjectsOfType<PulledObject>());
        var second = Race(50);
        Assert.Equal(30, second[0].transform.position.x);
        // The restart repeats the opening pattern of three gates followed by a powerup.
        Assert.Equal(new[] { false, false, false, true }, second.Take(4).Select(o => o is PowerupItem));
        // Every second-run item is one of the first run's objects, so the pools hand back the same
        // instances.
        Assert.All(second, o => Assert.Contains(o, first));
    }

    // A new local player moves from 0 to x; returns what is out, in order.
    private PulledObject[] Race(float x)
    {
        var player = new GameObject("Player");
        player.SetActive(false);
        QuickCall<OnLocalPlayerCreated>.Invoke(new OnLocalPlayerCreated(player.AddComponent<PlayerController>()));
        for (float at = 0; at < x; at += 0.5f)
        {
            player.transform.position = new Vector3(at, 0, 0);
            Host.Frame();
        }
        return Object.FindObjectsOfType<PulledObject>().OrderBy(o => o.transform.position.x).ToArray();
    }
}
