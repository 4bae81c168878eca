using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the scene's sound components by their type.
/// </summary>
public class SoundManager : MSingleton<SoundManager>
{
    public List<SfxSingle> sfxSingles = new List<SfxSingle>();
    public List<SfxMusic> musics = new List<SfxMusic>();

    public void PlaySingleSfx(E_SFX_Single type)
    {
        sfxSingles.Find(o => o.sfxType == type).Play();
    }

    public void PauseSingleFx(E_SFX_Single type)
    {
        sfxSingles.Find(o => o.sfxType == type).Pause();
    }

    /// <summary>
    /// Fades in the music of this type and fades out the others.
    /// </summary>
    public void PlayMusic(MusicClipType type)
    {
        foreach (SfxMusic music in musics)
        {
            if (music.type == type)
                music.Play();
            else
                music.Stop();
        }
    }
}
