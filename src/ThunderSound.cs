/*
 * Plays a random thunder clip at the saved base volume scaled by the effects volume, waits a
 * random time and then starts itself again, for as long as the object lives.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ThunderSound : MonoBehaviour
{
    [SerializeField] private AudioClip[] thunderClip;
    [SerializeField] private float waitingTimeToThunderPlay;

    private AudioSource audioSource;
    private float volume;

    // Use this for initialization
    void Start()
    {
        audioSource = transform.GetComponent<AudioSource>();
        volume = audioSource.volume;
        StartCoroutine(ThunderCorutine());
    }

    IEnumerator ThunderCorutine()
    {
        // For example, with a setting of 12 the gap falls between 10 and 18 seconds.
        float timeToWait = Random.Range(waitingTimeToThunderPlay / 1.2f, waitingTimeToThunderPlay * 1.5f);
        float elapsedTime = 0;

        audioSource.volume = volume * Singleton<GameManager>.Instance.SoundLoader.GetFxVolume();

        audioSource.PlayOneShot(thunderClip[Random.Range(0, thunderClip.Length)]);

        // Time.deltaTime is scaled, so the wait does not advance while the time scale is zero.
        while (elapsedTime < timeToWait)
        {
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        StartCoroutine(ThunderCorutine());
    }
}
