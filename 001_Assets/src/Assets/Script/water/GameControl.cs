/*
 * Plays the "swing" animation with its sound and the first water clip. After swing stops, it plays
 * "eat" with the eat and second water clips exactly once, with isClip acting as the one-shot
 * latch.
 */
using UnityEngine;

public class GameControl : MonoBehaviour
{
    public AudioClip eatClip;
    public AudioClip waterClip1;
    public AudioClip waterClip2;
    public AudioClip swingClip;
    public AudioSource sharkSource;
    public AudioSource waterSource;

    private Animation myAnimation;
    private bool isClip;

    void Start()
    {
        isClip = true;
        myAnimation = GetComponent<Animation>();
        waterSource.clip = waterClip1;
        sharkSource.clip = swingClip;
        sharkSource.Play();
        waterSource.Play();
        myAnimation.Play("swing");
    }

    void Update()
    {
        if (!myAnimation.IsPlaying("swing") && isClip)
        {
            myAnimation.Play("eat");
            sharkSource.clip = eatClip;
            sharkSource.Play();
            waterSource.clip = waterClip2;
            waterSource.Play();
            isClip = false;
		}
    }
}
