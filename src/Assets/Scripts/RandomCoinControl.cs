using UnityEngine;
public class RandomCoinControl : MonoBehaviour
{
    public GameObject[] CoinPrefabs;
    // Start is called before the first frame update
    void Start()
    {
        // Spawns one random coin prefab as a child, once on start.
        Instantiate(CoinPrefabs[Random.Range(0,CoinPrefabs.Length)],transform);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
