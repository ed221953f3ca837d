/*
 * Plays audio through two sources: background music loops on musicSource, while hit, explosion and
 * death-scream effects fire as one-shots on effectsSource, so they play over the music instead of
 * replacing its clip.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	public AudioSource musicSource;
	public AudioSource effectsSource;
	public AudioClip backgroundMusic;
	public AudioClip mobDeathExplode;
	public AudioClip mobOnHit;
	public AudioClip[] mobDeathScreams;

	public void PlayBackgroundMusic ()
	{
		musicSource.clip = backgroundMusic;
		musicSource.loop = true;
		musicSource.Play ();
	}

	public void PlayMobDeathExplode ()
	{
		effectsSource.PlayOneShot (mobDeathExplode);
	}

	public void PlayMobDeathScream (int index)
	{
		// index must lie within mobDeathScreams, or the array access throws.
		effectsSource.PlayOneShot (mobDeathScreams[index]);
	}

	public void PlayMobOnHit ()
	{
		effectsSource.PlayOneShot (mobOnHit);
	}
}
