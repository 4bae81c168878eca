/*
 * Plays one random clip at a random pitch and fixed volume, ignoring the request while the source
 * still plays.
 */
using UnityEngine;
using UnityEngine.Audio;

public class SfxRandom : MonoBehaviour
{
	public E_SfxRandomType sfxRandomType;
  public AudioSource audioSource;
    public AudioClip[] clips;

    public float minPith;
    public float maxPith;
    public float volumeOveride = 1;
    
    public void Play()
    {
        if(audioSource.isPlaying) 
			return;

        audioSource.pitch = Random.Range(minPith, maxPith);
        audioSource.volume = volumeOveride;
        
        // The integer Random.Range excludes its upper bound, so every index is valid.
        audioSource.clip = clips[Random.Range(0, clips.Length)];
        audioSource.Play();
    }
}
