/*
 * Runs the wave loop. After a one-second start delay it launches a wave at level 0. Each completed
 * wave then either starts the next wave at once, or raises the level, pauses time and opens the
 * skill tree. Picking a skill resumes time and starts the next wave.
 */
using System.Collections;
using UnityEngine;

namespace DORDAVIO
{
    internal class GameController : MonoBehaviour
    {
        public WaveController WaveController;
        public SkillTreeController SkillTreeController;

        private int level;

        private IEnumerator Start()
        {
            WaveController.WaveCompleted += WaveCompletedHandler;

            SkillTreeController.SkillSelected += SkillSelectedHandler;

            yield return new WaitForSeconds(1);

            StartCoroutine(WaveController.SpawnWaveRoutine(level));
        }

        private void SkillSelectedHandler()
        {
            // The wave routine waits with scaled-time delays, which would never finish while the
            // time scale is still 0.
            Time.timeScale = 1;
            StartCoroutine(WaveController.SpawnWaveRoutine(level));
        }

        private void WaveCompletedHandler()
        {
            // The level stops rising at 2, so the skill tree opens only after the first two
            // completed waves; later waves follow each other directly.
            if (level >= 2)
            {
                StartCoroutine(WaveController.SpawnWaveRoutine(level));
            }
            else
            {
                level++;
                Time.timeScale = 0;
                SkillTreeController.Show();
            }
        }
    }
}
