/*
 * A pickup that, when any 2D trigger enters it, plays a sound, adds one point through the Player's
 * PlayerControl, then destroys itself.
 */
using UnityEngine;

public class CoinControl : MonoBehaviour
{
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnTriggerEnter2D(Collider2D collision) {
        AudioManager.Instance.Play("金币");
        GameObject.Find("Player").GetComponent<PlayerControl>().AddScore();
        Destroy(this.gameObject);
    }
}
