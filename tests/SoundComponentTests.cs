/*
 * Tests that drive the sound components through simulated time and check the AudioSource state
 * they leave behind. The Sfx helper builds a GameObject with an AudioSource and a clip of a chosen
 * length, then adds the component under test. Each test sets that component's public fields, plays
 * it, advances time with Host.Wait and asserts on the clip, pitch, volume or playing state.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static E_SfxVoiceType;

public class SoundComponentTests : TestWorld
{
    /// <summary>
    /// The AudioSource and the component share one GameObject, and clipLength sets how long a play
    /// lasts before isPlaying turns false.
    /// </summary>
    private static T Sfx<T>(out AudioSource source, float clipLength = 1) where T : Component
    {
        source = new GameObject("Sfx").AddComponent<AudioSource>();
        source.clip = new AudioClip("clip", clipLength);
        return source.gameObject.AddComponent<T>();
    }

    // Plays after each pause and tells what is playing once the call's next frame has run.
    private static string Steps(Action play, Func<object> playing, params float[] pauses) =>
        string.Join(" ", pauses.Select(pause => { Host.Wait(pause); play(); Host.Wait(2 / 60f); return playing(); }));

    [Fact]
    public void SfxSingle_plays_after_its_delay()
    {
        var sfx = Sfx<SfxSingle>(out var source);
        (sfx.audioSource, sfx.delay) = (source, 0.5f);
        sfx.Play();
        Host.Wait(0.4f);
        Assert.False(source.isPlaying);
        Host.Wait(0.2f);
        Assert.True(source.isPlaying);
    }

    [Fact]
    public void Sequences_play_in_turn_wrap_and_start_over_after_a_pause()
    {
        var coins = Sfx<SfxCoinSequence>(out var first, 0.05f);
        var seqence = Sfx<SfxSeqence>(out var second, 0.05f);
        var sources = coins.sources = new[] { first, second };
        // Clips last 0.05 s, so after each 0.1 s pause the previous sound has ended and the next
        // source plays (0, then 1, then a wrap to 0), while the 0.6 s pause exceeds the 0.5 passed
        // to Play and restarts at index 0.
        Assert.Equal("0 1 0 0", Steps(() => coins.Play(0.5f), () => Array.FindIndex(sources, s => s.isPlaying), 0, 0.1f, 0.1f, 0.6f));
        (seqence.audioSource, seqence.seqenceClips) = (second, new[] { new AudioClip("a", 1), new AudioClip("b", 1) });
        // The same timing on clip names: a, b, then a wrap to a and b, and a restart at a after
        // the pause longer than 0.5 s.
        Assert.Equal("a b a b a", Steps(() => seqence.Play(0.5f), () => second.clip.name, 0, 0.1f, 0.1f, 0.1f, 0.6f));
    }

    [Fact]
    public void SfxRandom_plays_one_of_its_clips_but_never_cuts_one_off()
    {
        var sfx = Sfx<SfxRandom>(out var source);
        (sfx.audioSource, sfx.clips, sfx.minPith, sfx.maxPith) = (source, new[] { new AudioClip("a", 1), new AudioClip("b", 1) }, 0.5f, 1.5f);
        sfx.Play();
        var (clip, pitch) = (source.clip, source.pitch);
        Host.Wait(0.5f);
        sfx.Play();
        // A second Play halfway through the one-second clip leaves the chosen clip and pitch
        // unchanged and still playing.
        Assert.Equal((clip, pitch, true), (source.clip, source.pitch, source.isPlaying));
        Assert.Contains(clip, sfx.clips);
    }

    [Fact]
    public void SfxVoice_lets_a_line_finish_unless_forced_and_plays_after_a_delay()
    {
        var voice = Sfx<SfxVoice>(out var source);
        var (rocket, laser) = (new AudioClip("rocket", 1), new AudioClip("laser", 1));
        voice.source = source;
        voice.clips = new() { new VoiceData { type = Rocket_1, clip = rocket }, new VoiceData { type = Laser_1, clip = laser } };
        voice.Play(Rocket_1, 0, 0.7f, false);
        voice.Play(Laser_1, 0, 1, false);
        // The unforced laser request is ignored while the rocket line plays, and the volume comes
        // from the third argument.
        Assert.Equal((rocket, 0.7f), (source.clip, source.volume));
        // The forced request waits its 0.5 s delay, so the rocket is still set at 0.4 s and the
        // laser at 0.6 s.
        voice.Play(Laser_1, 0.5f, 1, true);
        Host.Wait(0.4f);
        Assert.Same(rocket, source.clip);
        Host.Wait(0.2f);
        Assert.Same(laser, source.clip);
    }

    [Fact]
    public void SfxMusic_fades_in_to_its_volume_and_fades_out_to_a_stop()
    {
        var music = Sfx<SfxMusic>(out var source);
        (music.source, music.targetVolume, source.volume) = (source, 0.8f, 0);
        music.Play();
        Host.Wait(0.15f);
        // Partway through the fade-in the volume lies well below the 0.8 target.
        Assert.InRange(source.volume, 0.3f, 0.5f);
        Host.Wait(0.2f);
        Assert.Equal((0.8f, true), (source.volume, source.isPlaying));
        music.Stop();
        Host.Wait(0.4f);
        Assert.Equal((0f, false), (source.volume, source.isPlaying));
    }
}
