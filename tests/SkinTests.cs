/*
 * Builds a SkinManager around a hand-made skin prefab and checks skin creation, the stored default
 * skin and the layers given to enemy skins. Each part has its own child SpriteRenderer, found
 * again by name. Sprites are named letter, id, index, so the shown sprite reveals what was picked.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class SkinTests : TestWorld
{
    /// <summary>
    /// Each part matches a field named renderer plus the part name, set by reflection below.
    /// </summary>
    private static readonly string[] Parts = "Head ArmL ArmR Body LegL LegR Rocket".Split(' ');

    private static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    // The scene's SkinManager; its skin prefab changes the layer of head and body.
    private static SkinManager Manager()
    {
        var holder = new GameObject("Prefabs");
        holder.SetActive(false);
        var prefab = Child(holder, "Skin");
        var skin = prefab.AddComponent<SkinHellper>();
        (skin.fire_Yellow, skin.fire_Purple) = (Child(prefab, "FireYellow"), Child(prefab, "FirePurple"));
        foreach (var part in Parts)
            typeof(SkinHellper).GetField("renderer" + part).SetValue(skin, Child(prefab, part).AddComponent<SpriteRenderer>());
        skin.renderersToChangeLayer = new[] { skin.rendererHead, skin.rendererBody };
        var manager = new GameObject("SkinManager").AddComponent<SkinManager>();
        manager.baseSkin = prefab;
        // Heads and rockets get one sprite and bodies five, so a body id fills ArmL, ArmR, Body,
        // LegL and LegR in that order.
        foreach (var (data, name, count) in new[] { (manager.headData, "h", 1), (manager.bodyData, "b", 5), (manager.rocketData, "r", 1) })
            foreach (var id in new[] { 1, 2 })
                data.Add(new SkinData { id = id, sprites = Enumerable.Range(0, count).Select(i => new Sprite(name + id + i)).ToArray() });
        return manager;
    }

    private static string Show(GameObject skin, Func<SpriteRenderer, string> what) =>
        string.Join(" ", Parts.Select(part => what(skin.transform.Find(part).GetComponent<SpriteRenderer>())));

    [Fact]
    public void CreateSkin_puts_the_parts_of_the_ids_under_the_parent()
    {
        var slot = new GameObject("Slot").transform;
        slot.position = new Vector3(4, 2, 0);
        var skin = Manager().CreateSkin(2, 1, 2, true, slot);
        // Head 2, body 1, rocket 2 give "h20" on Head, "b10" to "b14" across arms, body and legs,
        // and "r20" on Rocket. The clone sits at the slot's position.
        Assert.Equal((slot, slot.position, "h20 b10 b11 b12 b13 b14 r20"), (skin.transform.parent, skin.transform.position, Show(skin, r => r.sprite.name)));
    }

    [Fact]
    public void The_default_skin_is_kept_across_a_restart()
    {
        Manager().SetSkinConfigAsDefault(2, 1, 3);
        Host.Reset(); // a restart: a fresh world and process
        // The static Instance is cleared so the rebuilt manager takes its place and the default
        // has to come back from storage.
        SkinManager.Instance = null;
        var skin = Manager().GetCurrentSkinClone();
        Assert.Equal((2, 1, 3), (skin.headID, skin.bodyID, skin.rocketID));
    }

    [Fact]
    public void Enemy_skins_take_the_four_enemy_layers_in_turn_the_local_one_keeps_its_own()
    {
        var manager = Manager();
        string Layers(bool isLocal) => Show(manager.CreateSkin(2, 2, 2, isLocal, manager.transform), r => r.sortingLayerName);
        // The local skin keeps Default on every part.
        Assert.Equal("Default Default Default Default Default Default Default", Layers(true));
        var enemies = Enumerable.Range(0, 5).Select(i => Layers(false)).ToArray();
        // An enemy skin puts head and body, the parts in renderersToChangeLayer, on one of Enemy1
        // to Enemy4.
        Assert.All(enemies, layers => Assert.Matches(@"^(Enemy[1-4]) Default Default \1 Default Default Default$", layers));
        // Five enemies use four distinct layers and the fifth repeats the first, so the layers
        // cycle.
        Assert.Equal((4, enemies[0]), (enemies.Distinct().Count(), enemies[4]));
    }
}
