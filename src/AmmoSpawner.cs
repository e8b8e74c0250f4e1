/*
 * Spawns ammo prefabs forever from a coroutine started in Start, waiting a random two to five
 * seconds between drops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AmmoSpawner : MonoBehaviour
{
    [SerializeField] private GameObject ammoPrefab;

    [SerializeField] private float spawnTime = 3f;

    // Start is called before the first frame update
    private void Start()
    {
        SpawnAmmunition();
    }

    private void SpawnAmmo()
    {
        // The integer overload of Random.Range excludes its maximum, so x is a whole number from
        // -7 to 6, at height 6.
        Vector3 positionTile = new Vector3(Random.Range(-7, 7), 6);
        Instantiate(ammoPrefab, positionTile, Quaternion.identity);
    }

    private void SpawnAmmunition()
    {
        StartCoroutine(SpawnTile());
    }

    private IEnumerator SpawnTile()
    {
        while(true)
        {
            spawnTime = Random.Range(2, 6);
            yield return new WaitForSeconds(spawnTime);
            SpawnAmmo();
        }
    }
}
