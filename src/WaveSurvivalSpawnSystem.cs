using System.Collections.Generic;
using System.Collections;
using UnityEngine;


/// <summary>
/// Timed-wave spawner: rows spawn in waves separated by a marker, with shield, matter power and gem
/// drops.
/// </summary>
public class WaveSurvivalSpawnSystem : MonoBehaviour
{
    [SerializeField] private GameObject[] asteroid;
    [SerializeField] private GameObject shieldPowerUp;
    [SerializeField] private GameObject bumperPowerUp;
    [SerializeField] private GameObject matterPowerUp;
    [SerializeField] private GameObject waveMarker;
    [SerializeField] private GameObject matterGem;
    /// <summary>
    /// Each bound is exclusive, so 201 rolls 1 to 200; the bound drops by one every roll until a
    /// hit resets it.
    /// </summary>
    [Header("Probability: 1 in X per row spawned")]
    [SerializeField] private int shieldProbability = 201;
    [SerializeField] private int bumperProbability = 101;
    [SerializeField] private int matterPowerProbability = 351;
    [SerializeField] private int matterGemProbability = 101;
    private int queuedAsteroidIndex = 0;
    private int queuedGemIndex = 0;
    GlobalSpeeds spawnTimes;
    public bool spawnAsteroids = false;
    private bool spawnShield = false;
    private bool spawnBumper = false;
    private bool spawnMatterPower = false;
    private bool powerUpCoolDown = false;
    private bool powerUpReady = false;
    private int pooledAmount = 25;
    private List<GameObject> asteroids = new List<GameObject>();
    private int gemPooledAmount = 4;
    private List<GameObject> gemPool = new List<GameObject>();

    private List<float> xLocations = new List<float>();
    private bool spawnSecondAsteroidReady = true;
    /// <summary>
    /// Wave duration in seconds; each wave adds 0.1.
    /// </summary>
    private double waveLength = 3;

    private void Start()
    {
        Vector3 spawnOffScreen = new Vector3(0, 0, -50);

        for (int i = 0; i < pooledAmount; i++)
        {
            GameObject obj = Instantiate(asteroid[UnityEngine.Random.Range(0, asteroid.Length)], spawnOffScreen, Quaternion.identity);
            asteroids.Add(obj);
        }

        for (int i = 0; i < gemPooledAmount; i++)
        {
            GameObject gem = Instantiate(matterGem, spawnOffScreen, Quaternion.identity);
            gemPool.Add(gem);
        }

        // Lane x positions for this mode are -5, 0 and 5, matching the ship's dodge distance.
        xLocations.Add(-5f); //left
        xLocations.Add(0); //centre
        xLocations.Add(5); //right
        spawnTimes = GlobalSpeeds.instance;

        waveMarker.SetActive(true);

        StartCoroutine(CreateWave());
        StartCoroutine(WaveTimer());
    }

    IEnumerator CreateWave()
    {
        spawnAsteroids = true;

        while (spawnAsteroids)
        {
            if (powerUpCoolDown == false)
            {
                int patternRoll = UnityEngine.Random.Range(1, shieldProbability);

                shieldProbability--;

                // Both power-up kinds can hit in one row; the shield takes the slot and the matter
                // flag stays set until a later drop.
                if (patternRoll == 1)
                {
                    powerUpReady = true;
                    spawnShield = true;
                    shieldProbability = 201;
                }

                patternRoll = UnityEngine.Random.Range(1, matterPowerProbability);

                matterPowerProbability--;

                if (patternRoll == 1)
                {
                    powerUpReady = true;
                    spawnMatterPower = true;
                    matterPowerProbability = 351;
                }

            }

            float xPicked = xLocations[UnityEngine.Random.Range(0, xLocations.Count)];

            //spawn first asteroid using objectpool
            asteroids[queuedAsteroidIndex].transform.position = transform.position + new Vector3(xPicked, 0, 0);
            // Uses the pool as a ring buffer with no active check, so an asteroid still in flight
            // can be repositioned.
            asteroids[queuedAsteroidIndex].SetActive(true);
            queuedAsteroidIndex++;
 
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
                else if (spawnBumper)
                {
                    bumperPowerUp.transform.position = transform.position + new Vector3(xPicked, 0, 0);
                    bumperPowerUp.SetActive(true);
                    spawnBumper = false;
                }
                else
                {
                    matterPowerUp.transform.position = transform.position + new Vector3(xPicked, 0, 0);
                    matterPowerUp.SetActive(true);
                    spawnMatterPower = false;
                }

                powerUpReady = false;
                StartCoroutine(PowerDropCooldown());
                xLocations.Remove(xPicked);  //if a power will be spawned remove it so a second asteroid can't be there

                // A power-up row also starts the second-asteroid delay, so no second asteroid
                // lands beside the power-up.
                if (spawnSecondAsteroidReady)
                {
                    spawnSecondAsteroidReady = false; //if one spawns the other should
                    Invoke("SpawnSecondAsteroid", UnityEngine.Random.Range(spawnTimes.secondAsteroidMinSt, spawnTimes.secondAsteroidMaxST)); //take the wait times here so they can't get put somewhere and still spawn
                }
            }

            if (spawnSecondAsteroidReady)
            {
                spawnSecondAsteroidReady = false;
                xPicked = xLocations[UnityEngine.Random.Range(0, xLocations.Count)];  //xpicked will hold the position of the second asteroid found

                asteroids[queuedAsteroidIndex].transform.position = transform.position + new Vector3(xPicked, 0, 0);
                asteroids[queuedAsteroidIndex].SetActive(true);
                queuedAsteroidIndex++;
 
                Invoke("SpawnSecondAsteroid", UnityEngine.Random.Range(spawnTimes.secondAsteroidMinSt, spawnTimes.secondAsteroidMaxST));
                xLocations.Remove(xPicked); //if a power up was not in the row but an oteroid was remove it for the matter gem placement below
            }

            // Range(0, 101) gives 0 to 100, so equality with 1 is a 1-in-101 chance; the gem goes
            // in the first lane still free.
            if (xLocations.Count > 0 && UnityEngine.Random.Range(0, matterGemProbability) == 1) //if the row after stripping out power up and second asteroid has space drop a single matter gem
            {
                gemPool[queuedGemIndex].transform.position = transform.position + new Vector3(xLocations[0], 0, 0);
                gemPool[queuedGemIndex].SetActive(true);
                queuedGemIndex++;
            }

            if(queuedGemIndex == gemPooledAmount)
            {
                queuedGemIndex = 0;
            }

            // Wraps after index 23 with pool size 25; each row can advance the index twice, so
            // this keeps it inside the list.
            if(queuedAsteroidIndex > pooledAmount - 2) //reset asteroid index to zero if near the end of the pool to while keeping it well ahead (pool is large - shouldn't be much of a problem)
            {
                queuedAsteroidIndex = 0;
            }

            xLocations.Clear();
            xLocations.Add(-5f); //left
            xLocations.Add(0); //centre
            xLocations.Add(5); //right
            xLocations.Remove(xPicked); //reset the list after a possible power up was placed
            yield return new WaitForSeconds(UnityEngine.Random.Range(spawnTimes.asteroidMinST, spawnTimes.asteroidMaxST));
        }
    }

    private void SpawnSecondAsteroid()
    {
        spawnSecondAsteroidReady = true;
    }

    IEnumerator PowerDropCooldown()
    {
        powerUpCoolDown = true;
        double i = 15;

        while(i > 0)
        {
            i-= 0.5;
            yield return new WaitForSeconds(0.5f * Time.timeScale);
        }

        powerUpCoolDown = false;
        yield return null;
    }

    /// <summary>
    /// Counts the wave down in 0.1-step waits scaled by time scale, then pauses spawning and shows
    /// the marker.
    /// </summary>
    IEnumerator WaveTimer()
    {
        double i = waveLength;

        while(i > 0)
        {
            yield return new WaitForSeconds(0.1f * Time.timeScale);
            i -= 0.1;
        }

        waveLength += 0.1; // so next wave is 0.1 seconds longer
        spawnAsteroids = false;
        waveMarker.transform.position = transform.position;
        waveMarker.SetActive(true);
        // Gap between waves is 2 seconds times the time scale before spawning restarts.
        yield return new WaitForSeconds(2 * Time.timeScale);
        // CreateWave sets spawnAsteroids again, and the timer restarts with the longer wave
        // length.
        StartCoroutine(CreateWave());
        StartCoroutine(WaveTimer());
    }
}
