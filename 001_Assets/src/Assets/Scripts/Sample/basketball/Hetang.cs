/*
 * Extends Button with a tap-driven cycle. Each tap outside the corner taken by the inherited
 * button, or each change event from the parent ImageEvent, calls Activition. Activition starts the
 * rain and audio, then plays a jump with a frog sound, and returns to idle once no animation is
 * playing. Start clears the shared isGame flag so the base class draws its 03Game button.
 */
using UnityEngine;
using Qualcomm.Vuforia.UnityExtensions;

public class Hetang : Button,ControlInterface
{
    public AudioClip frog_clip;
	public ParticleSystem rain;


	protected override void  Start()
	{
		base.Start();
        SetIsGame(false);
		rain.gameObject.SetActive(false);
        InitControl();
	}
    public void InitControl()
    {
        this.gameObject.GetComponentInParent<ImageEvent>().m_change = this;
    }

    public void ChangeImageFindEvent()
    {
        Activition();
    }
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Mouse0))
        {
		        // Tap y is measured from the bottom and mapped to the 1136-high reference: taps at
		        // 130 or below are ignored, and those up to 300 count only left of x 450, which
		        // roughly leaves out the base button at GUI (450, 825), spanning 161–311 from the
		        // bottom.
		        if ((Input.mousePosition.y / Screen.height) * 1136 > 130)
		        {
                if ((Input.mousePosition.y / Screen.height) * 1136 > 300 || (Input.mousePosition.x / Screen.width) * 640 < 450)
			        {
				        Activition();
			        }
		        }
		}
	}
	
	public void Activition()
	{
        Animation water_Animation = GetComponent<Animation>();
        AudioSource water_audio = GetComponent<AudioSource>();
        if(water_Animation.isPlaying)
        {
            // Rain off is the first stage: show it and start the audio; a later tap, while jump is
            // not already playing, triggers the jump.
            if (!rain.gameObject.activeSelf)
            {
                rain.gameObject.SetActive(true);
                water_audio.Play();
            }
            else if (!water_Animation.IsPlaying("jump"))
            {
                water_Animation.CrossFade("jump");
                water_audio.PlayOneShot(frog_clip);
            }
        }
        else
        {
            water_Animation.CrossFade("daiji");
            rain.gameObject.SetActive(false);
            water_audio.Stop();
        }
	}

}
