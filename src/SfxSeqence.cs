/*
 * Plays its clips in order, one per Play call after delay seconds, wrapping to the first clip
 * after the last. It rewinds to the first clip after resetSeqenceAfter seconds without another
 * Play. A new Play cancels the pending coroutine, restarting both the delay and the reset timer.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Audio;

public class SfxSeqence : MonoBehaviour
{
    public E_SFX_Seqence seqenceType;
    public AudioSource audioSource;

    public AudioClip[] seqenceClips;
    public int currentClip;

    public Coroutine currentCoroutine;

    public float minPith;
    public float maxPith;

    public float delay;

    public float volumeOveride = 1;
    
    public void Play(float resetSeqenceAfter)
    {
        audioSource.pitch = Random.Range(minPith, maxPith);
        audioSource.volume = volumeOveride;
        
        if (currentCoroutine != null)
            StopCoroutine(currentCoroutine);

      
        currentCoroutine = StartCoroutine(ResetDelayed(resetSeqenceAfter));
    }

    private IEnumerator ResetDelayed(float resetSeqenceAfter)
    {
        yield return new WaitForSeconds(delay);

        // The wrap check runs before indexing: with 3 clips, index 3 becomes 0.
        if (currentClip == seqenceClips.Length)
            currentClip = 0;

        audioSource.clip = seqenceClips[currentClip];
        
        audioSource.Play();
        currentClip++;

        if (resetSeqenceAfter > 0)
        {
            yield return new WaitForSeconds(resetSeqenceAfter);
            currentClip = 0;
        }


        currentCoroutine = null;


    }
}
