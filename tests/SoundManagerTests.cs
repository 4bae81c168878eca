using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SoundManagerTests : TestWorld
{
    private T Add<T>(GameObject parent, string name) where T : Component
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child.AddComponent<T>();
    }

    [Fact]
    public void SlotLoopPlaysWhileTheSlotsSpinThenPauses()
    {
        var root = new GameObject("Scene");
        root.SetActive(false);
        var sfx = Add<SfxSingle>(root, "SlotsLoop");
        sfx.sfxType = E_SFX_Single.SlotsLoop;
        sfx.audioSource = sfx.gameObject.AddComponent<AudioSource>();
        sfx.audioSource.clip = new AudioClip("Slots", 10);
        root.AddComponent<SoundManager>().sfxSingles.Add(sfx);
        var panel = Add<UiPanel_InGame>(root, "InGame");
        panel.gameObject.AddComponent<CanvasGroup>();
        panel.timer = Add<Text>(panel.gameObject, "Timer");
        panel.powerupButton = Add<Button>(panel.gameObject, "Powerup");
        panel.SlotAnimator = panel.gameObject.AddComponent<Animator>();
        panel.SlotAnimator.AddState("Mine", 2, "OnSlotAnimartionDone");
        panel.powerupBtnData.Add(new PowerupIconData { type = PowerupType.Mine, clipName = "Mine" });
        root.SetActive(true);
        panel.Show();

        QuickCall<OnPowerupCollected>.Invoke(new OnPowerupCollected(PowerupType.Mine));
        Host.Wait(1);
        Assert.True(sfx.audioSource.isPlaying);
        Host.Wait(1.1f);
        Assert.False(sfx.audioSource.isPlaying);
    }
}
