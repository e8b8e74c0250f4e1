/*
 * Spawns a point pickup every spawnTime seconds, two by default, from an endless coroutine begun
 * in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PointSpawner : MonoBehaviour
{
    [SerializeField] private GameObject pointPrefab;

    [SerializeField] private float spawnTime = 2f;

    // Start is called before the first frame update
    void Start()
    {
        SpawnPoints();
    }

    private void SpawnPoint()
    {
        // Random.Range with integers excludes the top, so x runs from -7 to 6; y is fixed at 6.
        Vector3 positionTile = new Vector3(Random.Range(-7, 7), 6);
        Instantiate(pointPrefab, positionTile, Quaternion.identity);
    }

    private void SpawnPoints()
    {
        StartCoroutine(SpawnTile());
    }

    private IEnumerator SpawnTile()
    {
        while (true)
        {
            yield return new WaitForSeconds(spawnTime);
            SpawnPoint();
        }
    }
}
