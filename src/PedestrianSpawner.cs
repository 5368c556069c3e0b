/*
 * Spawns pickups and drop-offs on selected tiles. Start scans the container's renderers once and
 * keeps the ones that use any of eight tile sprites. One frame later, SpawnPed puts a pedestrian
 * on a random kept tile and makes it the car's target. SpawnDest clears that target and returns a
 * destination placed one unit off a random kept tile.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class PedestrianSpawner : MonoBehaviour {

    public GameObject container;
    List<SpriteRenderer> tiles = new List<SpriteRenderer>();

    public GameObject pedestrianPrefab;
    public GameObject destinationPrefab;

    public static PedestrianSpawner instance;

	// Use this for initialization
	void Start () 
    {
        instance = this;
       SpriteRenderer[] renderers =  container.GetComponentsInChildren<SpriteRenderer>();
       foreach (SpriteRenderer spr in renderers)
       {
           if (spr.sprite)
           {
               // Only these eight sprite names become spawn tiles; the check above skips renderers
               // that have no sprite.
               if (spr.sprite.name == "TaxiTiles_15" || spr.sprite.name == "TaxiTiles_16" || spr.sprite.name == "TaxiTiles_17" || spr.sprite.name == "TaxiTiles_18" || spr.sprite.name == "TaxiTiles_34" || spr.sprite.name == "TaxiTiles_35" || spr.sprite.name == "TaxiTiles_36" || spr.sprite.name == "TaxiTiles_37")
               {
                   tiles.Add(spr);
               }
           }
       }
        StartCoroutine("SPAWNPED");
	}

    IEnumerator SPAWNPED()
    {
        // Waiting one frame lets every Start run first, so PlayerCar.instance is assigned before
        // SpawnPed uses it.
        yield return null;
        SpawnPed();
    }

    public void SpawnPed()
    {
        // With an empty tile list, Random.Range(0, 0) returns 0 and the list index throws.
        PlayerCar.instance.SetTarget(Instantiate(pedestrianPrefab, tiles[Random.Range(0, tiles.Count)].transform.position, Quaternion.identity) as GameObject);
    }

    public GameObject SpawnDest()
    {
        PlayerCar.instance.SetTarget(null);
        int randomTile = Random.Range(0, tiles.Count);
        Vector3 vec = tiles[randomTile].transform.position;
        // The offset depends on the tile's sprite: 15 or 35 shift +1 on x, 16 or 34 shift -1 on x,
        // 17 or 37 shift +1 on y, and 18 or 36 shift -1 on y.
        if (tiles[randomTile].GetComponent<SpriteRenderer>().sprite.name == "TaxiTiles_15" || tiles[randomTile].GetComponent<SpriteRenderer>().sprite.name == "TaxiTiles_35")
        {
            vec += new Vector3(1,0,0);
        }
        if (tiles[randomTile].GetComponent<SpriteRenderer>().sprite.name == "TaxiTiles_16" || tiles[randomTile].GetComponent<SpriteRenderer>().sprite.name == "TaxiTiles_34")
        {
            vec += new Vector3(-1, 0, 0);
        }
        if (tiles[randomTile].GetComponent<SpriteRenderer>().sprite.name == "TaxiTiles_17" || tiles[randomTile].GetComponent<SpriteRenderer>().sprite.name == "TaxiTiles_37")
        {
            vec += new Vector3(0, 1, 0);
        }
        if (tiles[randomTile].GetComponent<SpriteRenderer>().sprite.name == "TaxiTiles_18" || tiles[randomTile].GetComponent<SpriteRenderer>().sprite.name == "TaxiTiles_36")
        {
           vec += new Vector3(0, -1, 0);
        }
        return Instantiate(destinationPrefab, vec, Quaternion.identity) as GameObject;
    }

    void Update()
    {
    }

}
