    /*
     * Calls GameManager.GameOver one second after an object tagged "Goods" leaves this trigger.
     */
    using UnityEngine;

public class Luggage_Drop : MonoBehaviour {
    GameManager gm;
	// Use this for initialization
	void Start () {
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();
	}
    void Update()
    {
    }
	public void OnTriggerExit (Collider other) {
        if(other.tag == "Goods")
        {
            Invoke("gameTimeOver", 1);
        }
        
    }
    public void gameTimeOver()
    {
        gm.GameOver();
    }
}
