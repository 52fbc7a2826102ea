/*
 * Counts "zombi"-tagged objects every frame. When none are left, it raises Waves by one and spawns
 * that many zombies, so wave n has n zombies, each at a randomly chosen spawn point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZombiSpawner : MonoBehaviour
{

    public GameObject zombi;
    public GameObject[] spawnZombi;
    public int Waves;
    public int CurrentZombis;
    public int Forcast;
    public bool new_Wave;

    // Start is called before the first frame update
    void Start()
    {
        Waves = 0; 




    }



    // Update is called once per frame
    void Update()
    {
        CurrentZombis = GameObject.FindGameObjectsWithTag("zombi").Length;
        // new_Wave stops the wave number from rising twice before the spawn below runs.
        if (CurrentZombis == 0&& new_Wave ==false ) { Waves = Waves + 1;
            new_Wave = true;
        }

        if(new_Wave)
        {
            spawn(Waves);
            new_Wave=false;
        }

    }


    void spawn(int ZombiNumber)
    {
        for (int i = 0; i < ZombiNumber; i++)
        {
            GameObject newZombi;
            // The integer overload of Random.Range excludes its maximum, so the index runs from 0
            // to Length - 1. The zombie is created under the spawn point to take its position,
            // then unparented.
            newZombi = Instantiate(zombi, spawnZombi[Random.Range(0, spawnZombi.Length)].transform);
            newZombi.transform.parent = null;
            // Forcast keeps a running total of zombies spawned across all waves.
            Forcast = Forcast + 1;
        }
    }

   IEnumerator SpawnDelay()
    {
        yield return new WaitForSeconds(0.5f);
    }

}
