/*
 * Plays the clip stored for a voice type on one shared source, optionally after a delay. Unless
 * forced, a call is dropped while the source is playing, and that check happens at call time, not
 * when a delayed clip starts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

	public class SfxVoice : MonoBehaviour
	{
		public AudioSource source;
		public List<VoiceData> clips = new List<VoiceData>();

		public void Play(E_SfxVoiceType type, float delay, float volume, bool force)
		{
			if(!force && source.isPlaying) return;

			if (delay > 0)
			{
				StartCoroutine(PlayeDeleyed(type, delay, volume));
				return;
			}

			// SingleOrDefault throws if two entries share a type, and returns null when none
			// match, in which case nothing plays.
			var clipData = clips.SingleOrDefault(o => o.type == type);
			if(clipData != null)
			{
				 source.clip = clipData.clip;
				 source.volume = volume;
				 source.Play();
			}
		}

		private IEnumerator PlayeDeleyed(E_SfxVoiceType type, float delay, float volume)
		{
			yield return new WaitForSeconds(delay);
			var clipData = clips.SingleOrDefault(o => o.type == type);
			if(clipData != null)
			{
				 source.clip = clipData.clip;
				 source.volume = volume;
				 source.Play();
			}
		}
	}

	[System.Serializable]
	public class VoiceData
	{
		public E_SfxVoiceType type;
		public AudioClip clip;
	}
