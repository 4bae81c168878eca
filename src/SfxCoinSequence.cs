/*
 * Plays its audio sources in round-robin order, one per Play call, and rewinds to the first source
 * after a quiet period. Each Play cancels the pending coroutine, so the rewind happens only if no
 * Play follows within resetSeqenceAfter seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Audio;

public class SfxCoinSequence : MonoBehaviour
{
    public AudioSource[] sources;

    public int currentSource;

    public Coroutine currentCoroutine;
    
    public void Play(float resetSeqenceAfter)
    {

        if (currentCoroutine != null)
            StopCoroutine(currentCoroutine);

        currentCoroutine = StartCoroutine(ResetDelayed(resetSeqenceAfter));
    }

    private IEnumerator ResetDelayed(float resetSeqenceAfter)
    {
        // The one-frame wait means a second Play in the same frame cancels this one before any
        // source plays.
        yield return new WaitForSeconds(0f);

        if (currentSource == sources.Length)
            currentSource = 0;

        sources[currentSource].Play();
        currentSource++;
        
        if (resetSeqenceAfter > 0)
        {
            yield return new WaitForSeconds(resetSeqenceAfter);
            currentSource = 0;
        }

        currentCoroutine = null;
    }
}
