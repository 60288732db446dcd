/*
 * Scrolls the child ground segments left while the game runs and swaps any segment past the left
 * edge for a random new prefab. Start builds two segments at x 0 and 7.2. Setting InitGround, as
 * PlayerControl.StartGame does, makes the next Move rebuild those two segments instead of
 * scrolling, and the rebuild re-enables the Player.
 */
using UnityEngine;

public class GroundControl : MonoBehaviour
{
    public float Speed = 2;
    public GameObject[] GroundPrefabs;
    public float GroundWidth = 6.72f;
    public bool InitGround = false;
    // Start is called before the first frame update
    void Start()
    {
        InitGroundFuc();
    }

    // Update is called once per frame
    void Update()
    {
        if(PlayerControl.StartType){
            Move();
        }
    }

    public void Move(){
        if(InitGround){
            InitGroundFuc();
            return;
        }
        foreach(Transform child in transform){
            Vector3 pos = child.position;
            // Speed rises ten percent per level: at Level 3 the factor is 1.3, so Speed 2 moves
            // 2.6 units per second.
            pos.x -= Speed * Time.deltaTime * (PlayerControl.Level * 0.1f + 1);  
            if(pos.x < -7.2f){
                Transform g = Instantiate(GroundPrefabs[Random.Range(0,GroundPrefabs.Length)],transform).transform;
                Vector3 ug = g.position;
                // The new segment is placed 14.4 past the old one's overshot position, so the gap
                // between segments is kept.
                ug.x = pos.x + 14.4f;
                g.position= ug;
                Destroy(child.gameObject);
            }else{
                child.position=pos; 
            }
        }
    }

    public void InitGroundFuc(){
        foreach(Transform child in transform){
            Destroy(child.gameObject);
        }

        // The int overload of Random.Range excludes its upper bound, so the first segment never
        // uses the last prefab.
        Transform a = Instantiate(GroundPrefabs[Random.Range(0,GroundPrefabs.Length-1)],transform).transform;
        Transform b = Instantiate(GroundPrefabs[Random.Range(0,GroundPrefabs.Length)],transform).transform;

        Vector3 ga = a.position;
        Vector3 gb = b.position;
        ga.x = 0;
        gb.x = 7.2f;
        a.position = ga;
        b.position = gb;
        InitGround = false;
        GameObject.Find("PlayerBox").transform.Find("Player").gameObject.SetActive(true);

    }
}
