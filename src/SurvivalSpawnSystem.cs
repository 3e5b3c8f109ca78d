/*
 * Spawns rows of asteroids across three lanes from a pool of 25, plus an occasional shield pickup,
 * in a loop that runs while spawnAsteroids is true. Each pass places one asteroid, may place the
 * shield in another lane, may place a second asteroid in a remaining lane, then waits a random
 * time from the shared spawn timings. xLocations holds the lanes still free in the current row. A
 * shield drop starts a cooldown coroutine, and the second asteroid depends on a flag that a
 * delayed Invoke sets again.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using System;

public class SurvivalSpawnSystem : MonoBehaviour
{
    [SerializeField] private GameObject[] asteroid;
    [SerializeField] private GameObject shieldPowerUp;
    [SerializeField] private MoveForward firstWaveMarker;
    private GlobalSpeeds spawnTimes;
    private bool spawnShield = false;
    private bool powerUpCoolDown = false;
    private bool powerUpReady = false;
    private bool spawnAsteroids = false;
    private int pooledAmount = 25;
    private List<GameObject> asteroids = new List<GameObject>();
    private List<float> xLocations = new List<float>();
    private bool spawnSecondAsteroidReady = true;
    private int shieldProbability = 201;

    private void Start()
    {
        Vector3 spawnOffScreen = new Vector3(0, 0, -50);

        for (int i = 0; i < pooledAmount; i++)
        {
            GameObject obj = Instantiate(asteroid[UnityEngine.Random.Range(0, asteroid.Length)], spawnOffScreen, Quaternion.identity);
            asteroids.Add(obj);
        }

        xLocations.Add(-4f); //left
        xLocations.Add(0); //centre
        xLocations.Add(4); //right
        spawnTimes = GlobalSpeeds.instance;
        // Starts the first wave marker moving as spawning begins.
        firstWaveMarker.enabled = true;

        StartCoroutine(CreateWave());
    }

    IEnumerator CreateWave()
    {
        spawnAsteroids = true;

        while (spawnAsteroids)
        {
            // During cooldown there is no shield roll, and shieldProbability does not shrink.
            if (powerUpCoolDown == false)
            {   int patternRoll = UnityEngine.Random.Range(1, shieldProbability);

                shieldProbability--;

                // Range(1, shieldProbability) yields 1 to shieldProbability - 1, so rolls 1 and 2
                // hit. That is 2 in 200 on the first row, rising to 2 in 100 after 100 misses, and
                // a hit resets the range.
                if (patternRoll >= 0 && patternRoll < 3)
                {
                    powerUpReady = true;
                    spawnShield = true;
                    shieldProbability = 201;
                }
            }

            float xPicked = xLocations[UnityEngine.Random.Range(0, xLocations.Count)];

            // Uses the first inactive pooled asteroid; if all 25 are active, this row gets no
            // first asteroid.
            for(int i = 0; i < asteroids.Count; i++) //spawn first asteroid
            {
                if (asteroids[i].activeInHierarchy == false)
                {
                    asteroids[i].transform.position = transform.position + new Vector3(xPicked, 0, 0);
                    asteroids[i].SetActive(true);
                    break;
                }
            }        

            // Removing the used lane keeps the shield or second asteroid out of it.
            xLocations.Remove(xPicked); //if a powerup will be spawned remove it

            if (powerUpReady)
            {
                xPicked = xLocations[UnityEngine.Random.Range(0, xLocations.Count)];  //place shield

                if (spawnShield)
                {
                    shieldPowerUp.transform.position = transform.position + new Vector3(xPicked, 0, 0);
                    shieldPowerUp.SetActive(true);
                    spawnShield = false;
                }

                powerUpReady = false;
                StartCoroutine(PowerDropCooldown());
                xLocations.Remove(xPicked);  //if a power will be spawned remove it so a second asteroid can't be there
                spawnSecondAsteroidReady = false;
                // Setting the flag false above and re-arming it only after the delay keeps a
                // second asteroid out of a shield row.
                Invoke("SpawnSecondAsteroid", UnityEngine.Random.Range(spawnTimes.secondAsteroidMinSt, spawnTimes.secondAsteroidMaxST)); //take the wait times here so they can't get put somewhere and still spawn
            }

            if (spawnSecondAsteroidReady)
            {
                spawnSecondAsteroidReady = false;
                // After a shield this pick is never reached; otherwise two lanes remain to choose
                // from.
                xPicked = xLocations[UnityEngine.Random.Range(0, xLocations.Count)];  //xpicked will hold the position of the second asteroid found
                
                for (int i = 0; i < asteroids.Count; i++)//spawn second asteroid
                {
                    if (asteroids[i].activeInHierarchy == false)
                    {
                        asteroids[i].transform.position = transform.position + new Vector3(xPicked, 0, 0);
                        asteroids[i].SetActive(true);
                        break;
                    }
                }

                Invoke("SpawnSecondAsteroid", UnityEngine.Random.Range(spawnTimes.secondAsteroidMinSt, spawnTimes.secondAsteroidMaxST));
            }

            // The rebuilt list leaves out whichever lane xPicked last held: the second asteroid's,
            // else the shield's, else the first asteroid's. The next row's first asteroid cannot
            // start there.
            xLocations.Clear();
            xLocations.Add(-4f); //left
            xLocations.Add(0); //centre
            xLocations.Add(4); //right
            xLocations.Remove(xPicked); //reset the list after a possible power up was placed
            yield return new WaitForSeconds(UnityEngine.Random.Range(spawnTimes.asteroidMinST, spawnTimes.asteroidMaxST));
        }
    }

    /// <summary>
    /// Called by name through Invoke after a random delay, re-arming the second asteroid for a
    /// later row.
    /// </summary>
    private void SpawnSecondAsteroid()
    {
        spawnSecondAsteroidReady = true;
    }

    IEnumerator PowerDropCooldown()
    {
        powerUpCoolDown = true;
        double i = 15;

        while (i > 0)
        {
            i -= 0.5;
            // WaitForSeconds counts scaled time, so multiplying by timeScale makes each wait about
            // 0.5 real seconds. Over 30 waits the cooldown lasts about 15 real seconds at any
            // nonzero time scale.
            yield return new WaitForSeconds(0.5f * Time.timeScale);
        }

        powerUpCoolDown = false;
        yield return null;
    }
}
