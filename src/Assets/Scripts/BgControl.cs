using UnityEngine;

public class BgControl : MonoBehaviour
{
    public float Speed = 1.5f;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(PlayerControl.StartType){
            Move();
        }
        
    }

    public void Move(){
        foreach(Transform child in transform){
            Vector3 pos = child.position;
            // Speed grows 10% per level. At Level 3 it is 1.5 * 1.3 = 1.95 units per second.
            pos.x -= Speed * Time.deltaTime * (PlayerControl.Level * 0.1f + 1);
            // Shifting by 14.4, twice the 7.2 limit, wraps each child back to the right.
            if(pos.x < -7.2f){
                pos.x += 14.4f;
            }
            child.position = pos;
        }
    }
}
