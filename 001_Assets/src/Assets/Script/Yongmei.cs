/*
 * Toggles a scene of a poem and a blooming plum on tap or when the image is found. The first
 * activation shows the poem, sets the Animator bool, plays "Bloom" at 0.7 speed with audio, and
 * locks taps for 20 s. The next activation calls Reset, which hides the poem, clears the bool,
 * rewinds "Bloom" to time 0 with negative speed, stops the audio and locks taps for 0.5 s.
 */
using UnityEngine;

public class Yongmei : MonoBehaviour,ControlInterface {
    public Transform poem; //开头object
    public Transform plum; //梅子object

    private Animator animator;
    private bool isBegin; //判断初始状态
    /// <summary>
    /// Only taps in Update check this lockout. ChangeImageFindEvent calls Activity directly.
    /// </summary>
    private float touchTime; //设置延迟判断，防止连点
    // Use this for initialization
	void Start () {
        animator = poem.GetComponent<Animator>();
        isBegin = true;
        touchTime = 0;
        InitControl();
	}
	
	void OnDisable () {
        touchTime = 0;
        Reset();
	}

    public void InitControl()
    {
        this.gameObject.GetComponentInParent<ImageEvent>().m_change = this;
    }

    public void ChangeImageFindEvent()
    {
        Activity();
    }

    void Update()
    {
        touchTime -= Time.deltaTime;
        if (Input.GetKey(KeyCode.Mouse0)&&touchTime<=0)
        {
            if ((Input.mousePosition.y / Screen.height) * 1136 > 130) //隔离按钮区域
            {
                Activity();
            }
        }
    }

    private void Activity()
    {
        if (isBegin)
        {
            poem.gameObject.SetActive(true);
            animator.SetBool("isBegin",true);  //动画状态机根据bool值来判断播放状态
            plum.GetComponent<Animation>()["Bloom"].speed = 0.7f;
            plum.GetComponent<Animation>().Play();
            GetComponent<AudioSource>().Play();
            isBegin = false;
            // Blocks taps for 20 s, so the bloom cannot be reset by a tap soon after it starts.
            touchTime = 20;
            
        }
        else
        {
            Reset(); //对信息进行复原
        }
    }

    /// <summary>
    /// Also runs from OnDisable, so disabling the object returns the scene to its starting state
    /// with isBegin true.
    /// </summary>
    private void Reset() 
    {
        poem.gameObject.SetActive(false);
        animator.SetBool("isBegin", false);
        // Rewinds "Bloom" to the start and sets a negative speed; it does not call Play.
        plum.GetComponent<Animation>()["Bloom"].normalizedTime = 0;
        plum.GetComponent<Animation>()["Bloom"].speed = -1f;
        GetComponent<AudioSource>().Stop();
        isBegin = true;
        touchTime = 0.5f;
    }
}
