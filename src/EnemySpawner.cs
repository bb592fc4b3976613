using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Replaces itself with one randomly chosen enemy prefab. If the list is null or empty, the spawner
/// stays in the scene.
/// </summary>
public class EnemySpawner : MonoBehaviour
{
    public List<GameObject> Enemies;

    // Start is called before the first frame update
    void Start()
    {
        if (Enemies != null && Enemies.Count > 0)
        {
            // With the int overload, Random.Range excludes the max, so every index is in range.
            int enemyIndex = UnityEngine.Random.Range(0, Enemies.Count);
            GameObject enemy = Enemies[enemyIndex];
            // The clone, not the prefab, takes the prefab's name with a number added.
            Instantiate(enemy, transform.position, Quaternion.identity).name = enemy.name + UnityEngine.Random.Range(0, 100).ToString();
            Destroy(gameObject);
        }
    }
}
