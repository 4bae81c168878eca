/*
 * Plays one source at a random pitch between minPith and maxPith, either at once or after delay
 * seconds of real time, which Time.timeScale does not affect.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Audio;


public class SfxSingle : MonoBehaviour
{
	public E_SFX_Single sfxType;
    public AudioSource audioSource;
    public float minPith;
    public float maxPith;

    public float delay;
 
    public void Play()
    {
        audioSource.pitch = Random.Range(minPith, maxPith);
        if (delay > 0)
        {
            StartCoroutine("PlayDelayed");
        }
        else
            audioSource.Play();


    }

    public void Pause()
    {
        audioSource.Pause();
    }

    private IEnumerator PlayDelayed()
    {
        yield return new WaitForSecondsRealtime(delay);
        audioSource.Play();
    }
}
