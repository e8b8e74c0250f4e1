/*
 * Drops a bomb prefab every spawnTime seconds, three by default, at a random whole x from -7 to 6
 * and y 6, via an endless coroutine started in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BombSpawner : MonoBehaviour
{
    [SerializeField] private GameObject bombPrefab;

    [SerializeField] private float spawnTime = 3f;

    // Start is called before the first frame update
    void Start()
    {
        SpawnBombs();
    }

    private void SpawnBomb()
    {
        Vector3 positionTile = new Vector3(Random.Range(-7, 7), 6);
        Instantiate(bombPrefab, positionTile, Quaternion.identity);
    }

    private void SpawnBombs()
    {
        StartCoroutine(SpawnTile());
    }

    private IEnumerator SpawnTile()
    {
        while (true)
        {
            // spawnTime is read on each loop, so changing it at runtime affects the next wait.
            yield return new WaitForSeconds(spawnTime);
            SpawnBomb();
        }
    }
}
