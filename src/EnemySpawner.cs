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
            // This renames the prefab asset itself, not the clone. Each spawn appends more digits
            // to the name.
            enemy.name = enemy.name + UnityEngine.Random.Range(0, 100).ToString();
            Instantiate(enemy, transform.position, Quaternion.identity);
            Destroy(gameObject);
        }
    }
}
