/*
 * Spawns robots onto a line in waves from coroutines and lights light-bulb positions in sequence.
 * Each robot's prefab comes from a random roll against thresholds that shift as waves advance. A
 * spawn coroutine runs until GameController reports the game ended: it reads the wave size, spawns
 * robots one delay apart and adds each to activeRobots, then after the last one sets waveCompleted
 * and advances WaveCount. Update waits for activeRobots to empty before ResetValues clears count
 * and waveCompleted, which lets the coroutine's next outer pass start the following wave.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class Spawner : MonoBehaviour
{
    [System.Serializable]
    public struct robotwave
    {
        public int robotsPerWave;

        [SerializeField]
        private float waveDelay;
        /// <summary>
        /// The setter floors the delay at 2.3 seconds: 2.4 minus 0.16 gives 2.24, which is stored
        /// as 2.3. A value entered in the serialized field in the Inspector does not pass through
        /// this setter.
        /// </summary>
        public float WaveDelay
        {
            get
            {
                return waveDelay;
            }

            set
            {
                float val = value;
                if (val <= 2.3f)
                {
                    val = 2.3f;
                }
                waveDelay = val;
            }
        }
    }

    [System.Serializable]
    public struct lightBolbWave
    {
        public int lightBolbsPerWave;
        public bool hasInterval;

        [SerializeField]
        private float waveDelay;
        public float WaveDelay
        {
            get
            {
                return waveDelay;
            }

            set
            {
                float val = value;
                if (val <= 2.3f)
                {
                    val = 2.3f;
                }
                waveDelay = val;
            }
        }
    }

    [SerializeField]
    private int[] robotsPerWave;

    /// <summary>
    /// These are thresholds on the 0 to 99 roll in GetRandomShape. The branches there assume
    /// valueForComplete &lt; valueForEasyPieces &lt; valueForNormalPieces.
    /// </summary>
    [SerializeField]
    private int valueForNormalPieces, valueForEasyPieces, valueForComplete; // robot pieces shaping logic
    [SerializeField]
    public bool waveCompleted;
    /// <summary>
    /// count is the number of robots spawned in the current wave and is cleared by ResetValues.
    /// count2, count3 and countForBolbs index and limit SpawnLightbolbs.
    /// </summary>
    public int robotCount, lightsCount, count, count2, count3,countForBolbs,bolbsComplete;

    private int waveCount;

    public robotwave[] robotWaves;
    public robotwave[] robotWavesGame2;
    public lightBolbWave[] lightBolbsWave;
    public GameObject[] lightBolbPositions;
    public GameObject lightBolb;

    [SerializeField]
    public Dictionary<int, float> wavesConditions = new Dictionary<int, float>();

    public List<RobotController> activeRobots = new List<RobotController>();
    public GameObject[] robotPrefabsHard;
    public GameObject[] robotPrefabsEasy;
    public GameObject[] robotPrefabsNormal;
    public GameObject[] robotPrefabsComplete;

    [SerializeField]
    public float robotSpawnDelay = 5 ;

    public float delayForGameTwoLights = 6.5f;
    public float delayForGameTwoRobots = 5.0f;

    [SerializeField]
    private int spawnInterval;

    /// <summary>
    /// Every assignment of 1 to 10 lowers the thresholds again, including the one made by
    /// WaveCount++ in the spawn coroutines. From wave 1 through 10 the easy threshold drops by 15
    /// in total and the normal threshold by 11, so later waves draw harder prefabs. Values of 11 or
    /// more change neither threshold, and ResetValues does not restore them.
    /// </summary>
    public int WaveCount
    {
        get => waveCount; 
        set {
            waveCount = value;
            switch (waveCount)
            {
                case 1:
                 valueForEasyPieces -= 2;
                    break;
                case 2:
                    valueForEasyPieces -= 2;
                    break;
                case 3:
                    valueForEasyPieces -= 2;
                    break;
                case 4:
                    valueForNormalPieces -= 2;
                    valueForEasyPieces -= 2;
                    break;
                case 5:
                    valueForNormalPieces -= 2;
                    valueForEasyPieces--;
                    break;
                case 6:
                    valueForNormalPieces -= 2;
                    valueForEasyPieces--;
                    break;
                case 7:
                    valueForNormalPieces -= 2;
                    valueForEasyPieces -= 2;
                    break;
                case 8:
                    valueForNormalPieces--;
                    valueForEasyPieces--;
                    break;
                case 9:
                    valueForNormalPieces--;
                    valueForEasyPieces--;
                    break;
                case 10:
                    valueForNormalPieces--;
                    valueForEasyPieces--;
                    break;
                default:
                    break;
            }
        }
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // The next wave starts once the last one is complete and its robots have left the line.
        if (waveCompleted && activeRobots.Count == 0)
        {
            ResetValues();
        }
    }

    public void CallCrSpawnRobots()
    {
        StartCoroutine(SpawnRobots());
    }

    public void CallCrSpawnRobotsGame2()
    {
        StartCoroutine(SpawnRobotsGame2());
    }

    /// <summary>
    /// Destroys every robot on the line and empties the list, so Update sees an empty line once
    /// waveCompleted is set.
    /// </summary>
    public void ClearRobotLine()
    {
        foreach (var robot in activeRobots)
        {
            Destroy(robot.gameObject);
        }
        activeRobots.Clear();
    }

    public void ResetValues()
    {
        count = 0;
        waveCompleted = false;
    }

    /// <summary>
    /// Spawns one robot per step while count is at most robotCount, without the outer four-second
    /// pause of SpawnRobots.
    /// </summary>
    IEnumerator SpawnRobotsTest()
    {
        while (!GameController.instance.gameEnded)
        {
            print("wavecount " + WaveCount);
            if (WaveCount >= 11)
            {
                WaveCount = 11;
            }
            robotCount = robotWaves[WaveCount].robotsPerWave;
            if (count<= robotCount)
            {
              var clone =  Instantiate(GetRandomShape(), this.transform.position, Quaternion.identity);
              robotWaves[WaveCount].WaveDelay -= 0.16f;
              clone.GetComponent<RobotController>().moveDelay = robotWaves[WaveCount].WaveDelay;
              activeRobots.Add(clone.GetComponent<RobotController>());
            }
          
            else if(count> robotCount && count< robotCount + 5)
            {
              
            }


            print("robotCount " + count);
            foreach (var robot in activeRobots)
            {
                robot.moveDelay = robotWaves[WaveCount].WaveDelay;
            }
            count++;
            yield return new WaitForSeconds(robotWaves[WaveCount].WaveDelay);
            {
                if (count == robotCount)
                {
                    waveCompleted = true;
                    WaveCount++;
                }
            }
        }
    }

    /// <summary>
    /// The four-second wait also turns the outer loop into a poll. After a wave completes, the
    /// inner loop is skipped on each pass until Update has reset count and waveCompleted. WaveCount
    /// is capped at 11, so robotWaves needs at least 12 entries.
    /// </summary>
    IEnumerator SpawnRobots()
    {
        while (!GameController.instance.gameEnded)
        {
            yield return new WaitForSeconds(4.0f);
            print("wavecount " + WaveCount);
            if (WaveCount >= 11)
            {
                WaveCount = 11;
            }
            robotCount = robotWaves[WaveCount].robotsPerWave;
            // This stops when waveCompleted is set. Update clears waveCompleted and count once the
            // wave's robots have left the line, and the next wave starts.
            while (count <= robotCount && !GameController.instance.gameEnded && !waveCompleted)
            {
                print("robotCount " + count);
                var clone = Instantiate(GetRandomShape(), this.transform.position, Quaternion.identity);
                // The element is changed in place in the array, so each spawn shortens this wave's
                // delay for good. Starting from 3.0, the first robot gets 2.84, the next 2.68, and
                // so on down to the 2.3 floor. A capped wave 11 keeps its shortened delay.
                robotWaves[WaveCount].WaveDelay -= 0.16f;
                clone.GetComponent<RobotController>().moveDelay = robotWaves[WaveCount].WaveDelay;
                activeRobots.Add(clone.GetComponent<RobotController>());
                // Every robot already on the line is given the new delay, so the whole line
                // changes together, not just the new robot.
                foreach (var robot in activeRobots)
                {
                    robot.moveDelay = robotWaves[WaveCount].WaveDelay;
                }
                count++;
                yield return new WaitForSeconds(robotWaves[WaveCount].WaveDelay);

                {
                    // This check runs after the wait, so the wave ends one delay after its last
                    // spawn. With robotsPerWave 3 and count starting at 0, robots spawn at count
                    // 0, 1 and 2, and the check succeeds when count reaches 3.
                    if (count == robotCount)
                    {
                        waveCompleted = true;
                        WaveCount++;
                    }
                }
            }
        }         
    }

    IEnumerator SpawnRobotsGame2()
    {
        while (!GameController.instance.gameEnded)
        {
            yield return new WaitForSeconds(2.0f);
            print("wavecount " + WaveCount);
            if (WaveCount >= 11)
            {
                WaveCount = 11;
            }
            robotCount = robotWavesGame2[WaveCount].robotsPerWave;
            while (count <= robotCount && !GameController.instance.gameEnded && !waveCompleted)
            {
                print("robotCount " + count);
                var clone = Instantiate(GetRandomShape(), this.transform.position, Quaternion.identity);
                // The robot count comes from robotWavesGame2, the delay is delayForGameTwoRobots.
                // This loop does not reduce the delay.
                clone.GetComponent<RobotController>().moveDelay = delayForGameTwoRobots;
                activeRobots.Add(clone.GetComponent<RobotController>());
                foreach (var robot in activeRobots)
                {
                    robot.moveDelay = delayForGameTwoRobots;
                }
                count++;
                yield return new WaitForSeconds(delayForGameTwoRobots);

                {
                    if (count == robotCount)
                    {
                        waveCompleted = true;
                        WaveCount++;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Lights one position per step and, after each wait, turns the previous one off. It runs while
    /// countForBolbs is at most 5, which is six steps from 0. With hasInterval set, once count2
    /// passes 2 a second position indexed by count3 is also lit. Only the count2-1 position is
    /// turned off after each wait.
    /// </summary>
    IEnumerator SpawnLightbolbs()
    {
        while (!GameController.instance.gameEnded)
        {
            yield return new WaitForSeconds(4.0f);
            print("wavecount " + WaveCount);
            if (WaveCount >= 11)
            {
                WaveCount = 11;
            }
            lightsCount = lightBolbsWave[WaveCount].lightBolbsPerWave;
            while (countForBolbs <= 5 && !GameController.instance.gameEnded && !waveCompleted)
            {
                print("robotCount " + count);
             if(lightBolbsWave[waveCount].hasInterval)
                {
                    lightBolbPositions[count2].SetActive(true);
                    if(count2 > 2)
                    {
                        lightBolbPositions[count3].SetActive(true);
                        count3++;
                    }
                }                 
             else
                {
                    lightBolbPositions[count2].SetActive(true);
                }
              
                countForBolbs++;
                count2++;
                yield return new WaitForSeconds(lightBolbsWave[WaveCount].WaveDelay);

                if (count2 > 0)
                {
                    lightBolbPositions[count2 - 1].SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Rolls 0 to 99, since Random.Range with ints excludes the upper bound, and returns the prefab
    /// for the band the roll falls in. Example with thresholds 5, 40 and 80: roll 3 gives the
    /// complete prefab, 30 an easy one, 60 a normal one and 90 the hard one. Lowering the easy
    /// threshold by 2 moves two rolls into the normal band. If the easy threshold falls below
    /// valueForComplete, the easy branch can no longer match.
    /// </summary>
    private GameObject GetRandomShape()
    {
      
        int rnd = Random.Range(0, 100);

        if (rnd <= valueForComplete)
        {
            return robotPrefabsComplete[0];
        }

        if (rnd > valueForComplete && rnd <= valueForEasyPieces)
        {
           int index = Random.Range(0, robotPrefabsEasy.Length);
            return robotPrefabsEasy[index];
        }

        if (rnd > valueForEasyPieces && rnd <= valueForNormalPieces)
        {          
           int index = Random.Range(0, robotPrefabsNormal.Length);
            return robotPrefabsNormal[index];
        }

        else 
        {       
            return robotPrefabsHard[0];
        }
    }
}
