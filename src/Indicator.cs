    /*
     * Makes this object's mesh blink once it is enabled. Two coroutines start each other in turn,
     * hiding the renderer for half a second and then showing it for half a second, with no end.
     */
    using UnityEngine;
using System.Collections;

public class Indicator : MonoBehaviour {

    bool ison;
    
	// Use this for initialization
	void Start () {
        
	}

    void OnEnable () {
        if (gameObject.activeSelf) {
            ison = true;
        }
        if (ison) {
            StartCoroutine("wait");
            ison = false;
        }
    }


	// Update is called once per frame
	void Update () {
	}


    /// <summary>
    /// WaitForSeconds runs on scaled time, so the blinking holds still while timeScale is 0.
    /// </summary>
    IEnumerator wait() {
        gameObject.GetComponent<MeshRenderer>().enabled = false;
        yield return new WaitForSeconds(0.5f);
        StartCoroutine("wait2");

    }
    IEnumerator wait2() {
        gameObject.GetComponent<MeshRenderer>().enabled = true;
        yield return new WaitForSeconds(0.5f);
        StartCoroutine("wait");
        
    }
}
