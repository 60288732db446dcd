using UnityEngine;
public class RandomCoinControl : MonoBehaviour
{
    public GameObject[] GroundPrefabs;
    // Start is called before the first frame update
    void Start()
    {
        Transform a = Instantiate(GroundPrefabs[Random.Range(0,GroundPrefabs.Length)],transform).transform;
        Vector3 ga = a.position;
        a.position = ga;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
