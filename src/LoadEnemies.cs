/*
 * Spawns enemies for a free mode from a fixed pool: the police pool when Free_Police_Mode is set,
 * the prison pool otherwise. A coroutine ticks once a second. While the level has not failed and
 * fewer enemies than the current limit are out, it reactivates the first inactive enemy at the
 * next spawn point. The limit starts at 3 and rises by one every 20 ticks up to the pool size;
 * each tick starts a fresh coroutine for the next one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadEnemies : MonoBehaviour {

    public Transform[] PoliceMen;
    public Transform[] enemies;
    public Transform[] positions;
    public Transform[] Prisons;
    public int currentEnemy,enemyCounter;

    float enemyShowTime = 1f;
    private float increasingTimeCounter;
    int currentPosition;
    int maxEnemyLimitInScene = 3;

    int currentActiveEnemies = 0;
    // Use this for initialization
    void Start () {
        if (Constants.Free_Police_Mode)
        {
            enemies = PoliceMen;
        }
        else
        {
            enemies = Prisons;
        }
        showEnemies();
	}
	
    void showEnemies()
    {
        StartCoroutine(ShowEnemiesInScene());
    }

    IEnumerator ShowEnemiesInScene()
    {
        if (!Constants.Level_Failed_State)
        {
            if (isEnemyShowed())
            {
                for (int i = 0; i < enemies.Length; i++)
                {
                    if (!enemies[i].gameObject.activeSelf)
                    {
                        // Spawn points are used in turn and wrap to the first after the last.
                        enemies[i].gameObject.transform.position = positions[currentPosition++].position;
                        enemies[i].gameObject.SetActive(true);
                        // A reused pooled enemy has its AI state reset after it is moved and
                        // shown.
                        enemies[i].gameObject.GetComponent<EnemyAI>().resetEnemy();
                        enemyCounter++;
                        if(currentPosition >= positions.Length)
                        {
                            currentPosition = 0;
                        }
                        break;
                    }


                }
            }

        }
        
        yield return new WaitForSeconds(enemyShowTime);
        increasingTimeCounter++;
        // Example: with 5 enemies, the limit becomes 4 after 20 ticks and 5 after 40, then stays
        // at 5; ticks count even after a failure.
        if (increasingTimeCounter >= 20)
        {
            increasingTimeCounter = 0;
            maxEnemyLimitInScene++;
            if (maxEnemyLimitInScene >= enemies.Length)
            {
                maxEnemyLimitInScene = enemies.Length;
            }
        }
        showEnemies();
    }

    bool isEnemyShowed()
    {
        // enemyCounter only counts spawns. Once it reaches the limit it is replaced by a recount of
        // active enemies, and spawning resumes when deaths bring that count below the limit.
        if (enemyCounter >= maxEnemyLimitInScene)
        {
            currentActiveEnemies = 0;

            for (int i = 0; i < enemies.Length; i++)
            {
                if (enemies[i].gameObject.activeSelf)
                {
                    currentActiveEnemies++;
                }
            }

            enemyCounter = currentActiveEnemies;

            if (enemyCounter < maxEnemyLimitInScene)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else {

            return true;
        }


    }
	// Update is called once per frame
	void Update () {
		
	}
}
