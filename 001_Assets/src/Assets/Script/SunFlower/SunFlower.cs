/*
 * Makes three flowers appear one after another, or hides all of them, each time the screen is
 * tapped or the image is found. Activity toggles isAppear. On show it starts the first flower, its
 * dirt particles and its sound, and Order brings in the second and third flowers 0.5 s apart. A
 * 1.5 s touchTime lockout inside Activity throttles both input paths.
 */
using UnityEngine;
using System.Collections;

public class SunFlower : MonoBehaviour, ControlInterface {

    // 向日葵交互事件
    // 使用点击或者识别图片出现效果
    // 使向日葵构件依次实现动画效果

    public Transform flower1;
	public ParticleSystem dirt1;
	public Transform flower2;
	public ParticleSystem dirt2;
    public Transform flower3;
	public ParticleSystem dirt3;
    public AudioSource source;
    private bool isAppear;
    /// <summary>
    /// Counts down in Update; Activity runs only when it has reached 0 or below.
    /// </summary>
    private float touchTime;
	// Use this for initialization
	void Start () {
        flower1.gameObject.SetActive(false);
        flower2.gameObject.SetActive(false);
        flower3.gameObject.SetActive(false);
        isAppear = false;
        InitControl();
	}
	
	// Update is called once per frame
	void Update () {
        touchTime -= Time.deltaTime;
        // Fires on every frame the button is held; the lockout in Activity limits how often that
        // takes effect.
        if (Input.GetKey(KeyCode.Mouse0))
        {
            if ((Input.mousePosition.y / Screen.height) * 1136 > 130)//按钮隔离区域
            {
                Activity();
            }
        }
    }
    public void InitControl()
    {
        this.gameObject.GetComponentInParent<ImageEvent>().m_change = this;
    }

    public void ChangeImageFindEvent()
    {
        Activity();
    }

    private void Activity() {
        if (touchTime <= 0)
        {
            if (isAppear)
            {
                Debug.Log(123);
                flower1.gameObject.SetActive(false);
                flower2.gameObject.SetActive(false);
                flower3.gameObject.SetActive(false);
                isAppear = false;
            }
            else
            {
                flower1.gameObject.SetActive(true);
                flower1.GetComponent<Animation>().Play("Appear");
                // Simulate(0) resets the particle system to its start before Play, so the burst
                // restarts on each appearance.
                dirt1.Simulate(0);
                dirt1.Play();
                source.Play();
                StartCoroutine(Order());
                isAppear = true;
            }
            // The 1.5 s lockout is longer than the 1.0 s that Order runs, so a hide cannot start
            // while flowers are still appearing.
            touchTime = 1.5f;
        }
    }

    /// <summary>
    /// Waits 0.5 s before each of the second and third flowers, repeating the first flower's
    /// animation, particle and sound steps.
    /// </summary>
    private IEnumerator Order() { //使Order依次实现动画
        yield return new WaitForSeconds(0.5f);
        flower2.gameObject.SetActive(true);
        flower2.GetComponent<Animation>().Play("Appear");
        dirt2.Simulate(0);
        dirt2.Play();
        source.Play();
        yield return new WaitForSeconds(0.5f);
        flower3.gameObject.SetActive(true);
        flower3.GetComponent<Animation>().Play("Appear");
        dirt3.Simulate(0);
        dirt3.Play();
        source.Play();
        
    }
}
