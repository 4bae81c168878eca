/*
 * Fades a music source in on Play and out on Stop over 0.3 seconds, stopping playback once the
 * volume reaches zero. Each call stops the running fade by name first, so a new fade starts from
 * the current volume.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Audio;

public class SfxMusic : MonoBehaviour
{
	public MusicClipType type;
    public AudioSource source;

    public float targetVolume = 1f;
    
    public void Play()
    {
        source.Play();
        StopCoroutine("ChangeVolumeOverTime");
        StartCoroutine("ChangeVolumeOverTime", targetVolume);
    }

    public void Stop()
    {        
        StopCoroutine("ChangeVolumeOverTime");
        StartCoroutine("ChangeVolumeOverTime", 0f);
    }

    private IEnumerator ChangeVolumeOverTime(float volumeTarget)
    {
        float startTime = Time.time;
        float overTime = .3f;
        float startVolume = source.volume;

        while (Time.time < startTime + overTime)
        {
           // Halfway through, 0.15 seconds in, a fade from 1 to 0 gives 0.5.
           source.volume = Mathf.Lerp(startVolume, volumeTarget, (Time.time - startTime) / overTime);
           yield return null;
        }

        source.volume = volumeTarget;

        if (volumeTarget == 0)
            source.Stop();
    }


}
