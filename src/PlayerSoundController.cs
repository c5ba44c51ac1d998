/*
 * The player's sounds. The talking clip loops on its own source at the character's voice pitch
 * while a conversation shows. The puzzle, water spell and pop clips each play once on the other
 * source. PlayRandomPitch plays any source at a pitch varied by up to range either way.
 */
using UnityEngine;

public class PlayerSoundController : MonoBehaviour
{
    public AudioSource audioSource;
    public AudioSource talkingSource;
    public AudioClip puzzleStepSuccess;
    public AudioClip puzzleSuccess;
    public AudioClip waterSpell;
    public AudioClip pop;
    public AudioClip talking;

    public void PlayNPCTalking(bool talk, float pitch)
    {
        if (talk)
        {
            talkingSource.clip = talking;
            talkingSource.loop = true;
            talkingSource.pitch = pitch;
            talkingSource.Play();
        }
        else
        {
            talkingSource.Stop();
        }
    }

    public void PlayPuzzleStepSuccess()
    {
        audioSource.PlayOneShot(puzzleStepSuccess);
    }

    public void PlayPuzzleSuccess()
    {
        audioSource.PlayOneShot(puzzleSuccess);
    }

    public void PlayWaterSpell()
    {
        audioSource.PlayOneShot(waterSpell);
    }

    public void PlayPopSound()
    {
        audioSource.PlayOneShot(pop);
    }

    public static void PlayRandomPitch(AudioSource source, float pitch, float range)
    {
        source.pitch = pitch + Random.Range(-range, range);
        source.Play();
    }
}
