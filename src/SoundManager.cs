/*
 * On start, assigns reverseGear to the required AudioSource and starts playing it.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundManager : MonoBehaviour
{
    public AudioClip reverseGear;

    void Start()
    {
        GetComponent<AudioSource>().clip = reverseGear;
        GetComponent<AudioSource>().Play(1);
    }

}
