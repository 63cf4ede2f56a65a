/*
 * Moves the player to this object when it is clicked, if the player wrapper is within 5 units
 * horizontally and the 2-second cooldown has run out. The cooldown starts at zero, so the first
 * click can teleport at once. A click plays the teleport-in sound and animation, then a coroutine
 * waits 1.2 seconds before playing the teleport-out effects and moving the wrapper.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioSource))]

public class teleport : MonoBehaviour {

    public GameObject PlayerWrap;
    public GameObject Player;

    public AudioClip TeleportIn;
    public AudioClip TeleportOut;

    private float timerCold;

    private bool approved;

    void Update()
    {
        timerCold -= Time.deltaTime;

        float Distance = PlayerWrap.transform.position.x - transform.position.x;

        if ((Distance>-5) && (Distance<5) && (timerCold<=0))
        {
            approved = true;
        }
        else
        {
            approved = false;
        }
    }

    void OnMouseDown()
    {
        if (approved)
        {

            AudioSource audio = Player.GetComponent<AudioSource>();
            audio.clip = TeleportIn;
            audio.Play();

            Player.GetComponent<Animator>().ResetTrigger("teleportOut");
            Player.GetComponent<Animator>().SetTrigger("teleportIN");

            StartCoroutine(teleportAfterDelay());

            timerCold = 2;
        }
    }

    IEnumerator teleportAfterDelay()
    {
        yield return new WaitForSeconds(1.2f);

        Player.GetComponent<Animator>().ResetTrigger("teleportIN");
        Player.GetComponent<Animator>().SetTrigger("teleportOut");

        AudioSource audio = Player.GetComponent<AudioSource>();
        audio.clip = TeleportOut;
        audio.Play();

        // Z is always set to 2 rather than kept from the wrapper's current position.
        PlayerWrap.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, 2);

    }
}
