using UnityEngine;

public class Music : MonoBehaviour {

    public AudioSource mainMusic;
    public AudioClip shuawang;
    public AudioClip luodi;
    public AudioClip tanlankuang;
    public GameObject par;
    private bool isY2 = false;
    private bool isY1 = true;

    void Start()
    {
        this.GetComponent<Animation>().Play("tiao");
        mainMusic.clip = luodi;
        mainMusic.Play();
    }
    
    void Update()
    {
        // isY1 and isY2 chain each clip once: "tou" after "tiao" ends, then "down" after "tou"
        // ends.
        if(!this.GetComponent<Animation>().IsPlaying("tiao") && isY1){
            this.GetComponent<Animation>().Play("tou");
            mainMusic.clip = shuawang;
            mainMusic.Play();
            isY1 = false;
            isY2 = true;
        }
        if(!this.GetComponent<Animation>().IsPlaying("tou") && isY2){
            this.GetComponent<Animation>().Play("down");
            mainMusic.clip = tanlankuang;
            mainMusic.Play();
            isY2 = false;
        }
    }
}
