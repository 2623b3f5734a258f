using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DORDAVIO
{
    internal class WaveController : MonoBehaviour
    {
        public event Action WaveCompleted;

        public Enemy EnemyPrefab;
        public int DistanceFromCenter = 32;
        private List<GameObject> enemyWave = new List<GameObject>();
        private int waveIndex;
        private int amountPerWave => 3 + waveIndex;

        public IEnumerator SpawnWaveRoutine(int level)
        {
            yield return new WaitForSeconds(3);

            // Leftover enemies from an earlier wave are destroyed before the new one spawns.
            foreach (var spawn in enemyWave)
            {
                Destroy(spawn);
            }

            enemyWave.Clear();

            // Count is (3 + waveIndex) * (1 + level) - 1. With both equal, wave 0
            // spawns 2 enemies and wave 1 spawns 7.
            for (int i = 0; i < amountPerWave * (1 + level) - 1; i++)
            {
                // A normalized random direction puts every spawn on a circle of radius
                // DistanceFromCenter around this object.
                var spawnPoint = transform.position + (Vector3)(UnityEngine.Random.insideUnitCircle.normalized * DistanceFromCenter);

                var spawn = Instantiate(EnemyPrefab, spawnPoint, Quaternion.identity);

                enemyWave.Add(spawn.gameObject);

                var health = spawn.GetComponent<Health>();

                // Integer division: wave 0 adds 3/1*30 = 90, wave 1 adds 4/2*30 = 60 and wave 2
                // adds 5/3*30 = 30 to both max and current health.
                health.Range.End += amountPerWave/(level+1) * 30;
                health.Current = health.Current + amountPerWave/(level+1) * 30;

                // Each level adds 0.2 to the enemy's base speed.
                spawn.GetComponent<MovementController>().baseSpeed += .2f*level;

                health.Died += (x) => EnemyDiedHandler(x.gameObject);

                yield return new WaitForSeconds(UnityEngine.Random.value/2f);
            }
        }

        private void EnemyDiedHandler(GameObject enemy)
        {
            enemyWave.Remove(enemy);

            // The last death in a wave raises the index and reports the wave completed; GameController
            // starts the next one.
            if (enemyWave.Count <= 0)
            {
                waveIndex++;

                WaveCompleted?.Invoke();
            }
        }
    }
}
