/*
 * Pools 15 matter gems off-screen at start. Activate then runs a coroutine that, once per second,
 * clears asteroids with z above 60 and moves a pooled gem to where each one was. Each cleared
 * asteroid also marks every object with a collider within 45 units, so the rest of that cluster is
 * skipped. After each wait the marked list drops objects that are no longer active. The loop ends
 * once a clearance budget set from the time scale runs out.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class MatterPowerUp : MonoBehaviour
{
    [SerializeField] private GameObject matterGem;
    [SerializeField] private GameObject matterExplosion;
    private int pooledAmount = 15;
    private List<GameObject> matterPool = new List<GameObject>();

    void Start()
    {
        Vector3 spawnOffScreenMatter = new Vector3(0, 0, -50);

        for (int i = 0; i < pooledAmount; i++)
        {
            GameObject matter = Instantiate(matterGem, spawnOffScreenMatter, Quaternion.identity);
            matterPool.Add(matter);
        }
    }

    public void Activate()
    {
        StartCoroutine(AsteroidTagger());
    }

    IEnumerator AsteroidTagger()
    {
        int currentMatterInstance = 0;
        List<GameObject> asteroidsMarked = new List<GameObject>();
        // Clearance budget: at time scale 1 it is 3. At 0.5 it is 1.5, which still allows two
        // clears (1.5, then 0.5, then -0.5), because the loop runs while the budget is above zero.
        double i = Time.timeScale * 3f;

        while (i > 0)
        {
            GameObject[] asteroids = GameObject.FindGameObjectsWithTag("Asteroid");

            foreach (GameObject asteroid in asteroids)
            {
                // Checking i > 0 here as well stops clearing partway through the array once the
                // budget is spent in this pass.
                if (i > 0 && asteroid.transform.position.z > 60 && asteroidsMarked.Contains(asteroid) == false) //only collect at the back of the view
                {
                    Collider[] asteroidsFound = Physics.OverlapSphere(asteroid.transform.position, 45);

                    foreach(Collider c in asteroidsFound)
                    {
                        asteroidsMarked.Add(c.gameObject);
                    }

                    i--;
                    
                    matterPool[currentMatterInstance].transform.position = asteroid.transform.position;
                    matterPool[currentMatterInstance].SetActive(true);
                    currentMatterInstance++;

                    // Gems are reused round-robin, so the sixteenth clear moves the first gem even
                    // if it is still showing.
                    if (currentMatterInstance == pooledAmount)
                    {
                        currentMatterInstance = 0;
                    }

                    Instantiate(matterExplosion, asteroid.transform.position, Quaternion.identity);
                    asteroid.SetActive(false);             
                }
            }

            yield return new WaitForSeconds(1);

            // Only still-active marks are kept, so a marked asteroid that was disabled can be
            // cleared normally once the pool reuses it.
            List<GameObject> deleteMarkered = new List<GameObject>();

            foreach (GameObject gO in asteroidsMarked)
            {
                if (gO.activeInHierarchy)
                {
                    deleteMarkered.Add(gO);
                }
            }

            asteroidsMarked = new List<GameObject>(deleteMarkered);
        }
    }
}
