/*
 * Plays one clip: on the object's AudioSource, or at the object's position through a temporary
 * source that outlives the object.
 */
using UnityEngine;

public class PlayOneSound : MonoBehaviour
{
    public AudioClip sound;

    public void PlaySoundThenDestroy()
    {
        AudioSource.PlayClipAtPoint(sound, transform.position);
    }

    public void PlaySound()
    {
        AudioSource source = GetComponent<AudioSource>();
        source.clip = sound;
        source.Play();
    }
}
