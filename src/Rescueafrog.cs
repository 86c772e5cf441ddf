/*
 * Runs a timed road-crossing minigame driven by the player's position rather than by physics.
 * Standing on the start pad calls StartGame. While the game runs, Update spawns one vehicle every
 * spawnInterval seconds into one of four lists, slides each vehicle sideways and tests it against
 * the player with a small box. Once the frog is picked up, it moves with the player. Carrying the
 * frog back across the start pad's z scores a point, and a hit sends the player to resetPosition
 * and drops the frog. When gameTime elapses, EndGame clears the vehicles, updates the high score
 * and shows the pad again; OnEnable calls it to set the idle state.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class Rescueafrog : MonoBehaviour
{
    /// <summary>
    /// Best score so far; EndGame raises it, and the reward object appears only the first time it
    /// is beaten.
    /// </summary>
    public int highScore;
    public float gameTime;
    public float width;
    public float depth;
    /// <summary>
    /// Seconds between spawns; one vehicle appears each time spawnTime reaches this value.
    /// </summary>
    public float spawnInterval;
    /// <summary>
    /// Units per second on x; OnEnable bakes carSpeed and vanSpeed into signed move vectors, so
    /// later edits apply only after the next OnEnable.
    /// </summary>
    public float carSpeed;
    public float vanSpeed;

    /// <summary>
    /// Added to the player's position each frame while the frog is carried.
    /// </summary>
    public Vector3 frogOffset;

    public Transform resetPosition;
    /// <summary>
    /// Its position and local scale give the x/z area that starts a game, and its z is the line a
    /// carried frog must cross to score.
    /// </summary>
    public Transform startButton;
    /// <summary>
    /// Spawn points; the first point of each opposite-direction pair also sets the x limit where
    /// vehicles are destroyed.
    /// </summary>
    public Transform leftCarStart1;
    public Transform leftCarStart2;
    public Transform rightCarStart1;
    public Transform rightCarStart2;
    public Transform leftVanStart1;
    public Transform leftVanStart2;
    public Transform rightVanStart1;
    public Transform rightVanStart2;
    /// <summary>
    /// Needs at least four entries, because each pick uses Random.Range(0, 4), which returns 0 to
    /// 3.
    /// </summary>
    public Transform[] frogSpawns;

    public GameObject leftComputerCar;
    public GameObject rightComputerCar;
    public GameObject leftComputerVan;
    public GameObject rightComputerVan;
    public GameObject frog;
    public GameObject reward;

    public AudioClip startSound;
    public AudioClip hitSound;
    public AudioClip scoreSound;

    public TextMeshProUGUI scoreText;
    public TextMeshProUGUI gameText;

    private bool gameStarted;
    private bool carryingFrog;
    private bool highScoreHit;
    private int score;
    private float currentTime;
    private float spawnTime;

    private float fromX;
    private float fromZ;
    private float toX;
    private float toZ;

    private float startFromX;
    private float startFromZ;
    private float startToX;
    private float startToZ;

    private Vector3 leftCarMove;
    private Vector3 rightCarMove;
    private Vector3 leftVanMove;
    private Vector3 rightVanMove;
    /// <summary>
    /// Frog position while it is not carried; chosen again after scoring, on a hit and in OnEnable.
    /// </summary>
    private Vector3 chosenFrogSpawn;

    private PlayerHandler player;
    /// <summary>
    /// One list per direction and vehicle type; destroyed entries stay in the list and compare
    /// equal to null under Unity's overloaded ==, so the loops skip them.
    /// </summary>
    private List<GameObject> leftCars;
    private List<GameObject> rightCars;
    private List<GameObject> leftVans;
    private List<GameObject> rightVans;

    // Update is called once per frame
    void Update()
    {
        if (gameStarted)
        {
            // The player's position is sampled once, so every check this frame uses where the
            // player stood before any KillPlayer reset.
            float x = player.transform.position.x;
            float z = player.transform.position.z;

            currentTime += Time.deltaTime;
            spawnTime += Time.deltaTime;

            // Integer Random.Range(0, 8) returns 0 to 7, so each spawn point is equally likely and
            // default never runs. spawnTime goes back to 0, so with a 2 second interval a frame
            // reaching 2.03 drops the extra 0.03.
            if (spawnTime >= spawnInterval)
            {
                switch (Random.Range(0, 8))
                {
                    case 0:
                        GameObject leftCar = Instantiate(leftComputerCar, transform);
                        leftCar.transform.position = leftCarStart1.position;
                        leftCars.Add(leftCar);
                        break;
                    case 1:
                        GameObject leftCar2 = Instantiate(leftComputerCar, transform);
                        leftCar2.transform.position = leftCarStart2.position;
                        leftCars.Add(leftCar2);
                        break;
                    case 2:
                        GameObject rightCar = Instantiate(rightComputerCar, transform);
                        rightCar.transform.position = rightCarStart1.position;
                        rightCars.Add(rightCar);
                        break;
                    case 3:
                        GameObject rightCar2 = Instantiate(rightComputerCar, transform);
                        rightCar2.transform.position = rightCarStart2.position;
                        rightCars.Add(rightCar2);
                        break;
                    case 4:
                        GameObject leftVan = Instantiate(leftComputerVan, transform);
                        leftVan.transform.position = leftVanStart1.position;
                        leftVans.Add(leftVan);
                        break;
                    case 5:
                        GameObject leftVan2 = Instantiate(leftComputerVan, transform);
                        leftVan2.transform.position = leftVanStart2.position;
                        leftVans.Add(leftVan2);
                        break;
                    case 6:
                        GameObject rightVan = Instantiate(rightComputerVan, transform);
                        rightVan.transform.position = rightVanStart1.position;
                        rightVans.Add(rightVan);
                        break;
                    case 7:
                        GameObject rightVan2 = Instantiate(rightComputerVan, transform);
                        rightVan2.transform.position = rightVanStart2.position;
                        rightVans.Add(rightVan2);
                        break;
                    default:
                        break;
                }

                spawnTime = 0;
            }

            if (currentTime >= gameTime)
            {
                EndGame();
            }

            // Translate works in the car's local space, moving it by leftCarMove, which is
            // -carSpeed on x, scaled by frame time.
            foreach (GameObject car in leftCars)
            {
                if(car != null)
                {
                    car.transform.Translate(leftCarMove * Time.deltaTime);

                    // Hit box of 0.5 on x and 0.25 on z around the player: with the player at x 3,
                    // z 1, a car at x 3.4, z 1.2 hits, but one at z 1.3 does not.
                    if(car.transform.position.x > x - 0.5f && car.transform.position.x < x + 0.5f && car.transform.position.z > z - 0.25f && car.transform.position.z < z + 0.25f)
                   {
                        KillPlayer();
                   }

                    // Left-moving cars are removed once past rightCarStart1's x; right-moving cars
                    // below use leftCarStart1, and vans use the van start points the same way.
                    if(car.transform.position.x < rightCarStart1.position.x)
                    {
                        Destroy(car);
                    }
                }
            }

            foreach (GameObject car in rightCars)
            {
                if (car != null)
                {
                    car.transform.Translate(rightCarMove * Time.deltaTime);

                    if (car.transform.position.x > x - 0.5f && car.transform.position.x < x + 0.5f && car.transform.position.z > z - 0.25f && car.transform.position.z < z + 0.25f)
                    {
                        KillPlayer();
                    }

                    if (car.transform.position.x > leftCarStart1.position.x)
                    {
                        Destroy(car);
                    }
                }
            }

            foreach (GameObject van in leftVans)
            {
                if (van != null)
                {
                    van.transform.Translate(leftVanMove * Time.deltaTime);

                    if (van.transform.position.x > x - 0.5f && van.transform.position.x < x + 0.5f && van.transform.position.z > z - 0.25f && van.transform.position.z < z + 0.25f)
                    {
                        KillPlayer();
                    }

                    if (van.transform.position.x < rightVanStart1.position.x)
                    {
                        Destroy(van);
                    }
                }
            }

            foreach (GameObject van in rightVans)
            {
                if (van != null)
                {
                    van.transform.Translate(rightVanMove * Time.deltaTime);

                    if (van.transform.position.x > x - 0.5f && van.transform.position.x < x + 0.5f && van.transform.position.z > z - 0.25f && van.transform.position.z < z + 0.25f)
                    {
                        KillPlayer();
                    }

                    if (van.transform.position.x > leftVanStart1.position.x)
                    {
                        Destroy(van);
                    }
                }
            }

            if (carryingFrog)
            {
                frog.transform.position = player.transform.position + frogOffset;

                // Crossing below the start pad's z while carrying the frog scores one and picks a
                // new frog spawn.
                if(player.transform.position.z < startButton.position.z)
                {
                    player.PlaySound(scoreSound);
                    score++;
                    chosenFrogSpawn = frogSpawns[Random.Range(0, 4)].position;
                    carryingFrog = false;
                }
            } else
            {
                frog.transform.position = chosenFrogSpawn;

                // Pickup needs the player within 0.25 of the frog spawn on both x and z.
                if (chosenFrogSpawn.x > x - 0.25f && chosenFrogSpawn.x < x + 0.25f && chosenFrogSpawn.z > z - 0.25f && chosenFrogSpawn.z < z + 0.25f)
                {
                    carryingFrog = true;
                }
            }

        } else if(player.transform.position.x > startFromX && player.transform.position.x < startToX && player.transform.position.z > startFromZ &&  player.transform.position.z < startToZ)
        {
            // While idle, standing strictly inside the start pad area starts a game.
            StartGame();
        }

        // Refreshed every frame, playing or idle; the int cast truncates, so 47.9 seconds left
        // shows 47.
        scoreText.text = "Score: " + score + "\nHighscore: " + highScore;
        gameText.text = "" + (int)(gameTime - currentTime);
    }

    /// <summary>
    /// Resets the clock and score and moves the player to resetPosition; spawnTime keeps whatever
    /// value it had.
    /// </summary>
    private void StartGame()
    {
        player.PlaySound(startSound);
        currentTime = 0;
        gameStarted = true;
        player.transform.position = resetPosition.position;
        startButton.gameObject.SetActive(false);
        score = 0;
    }

    /// <summary>
    /// Score and timer are left untouched; only the player, the frog and its spawn are reset.
    /// </summary>
    private void KillPlayer()
    {
        player.transform.position = resetPosition.position;
        player.PlaySound(hitSound);
        chosenFrogSpawn = frogSpawns[Random.Range(0, 4)].position;
        carryingFrog = false;
    }

    private void EndGame()
    {
        carryingFrog = false;
        // Compared before anything is reset; a tie does not count as a new high score.
        if(score > highScore)
        {
            if(false == highScoreHit)
            {
                reward.SetActive(true);
                highScoreHit = true;
            }
            highScore = score;
        }
        gameStarted = false;
        player.transform.position = resetPosition.position;
        startButton.gameObject.SetActive(true);

        // Destroys every remaining vehicle; the lists keep the destroyed references.
        foreach (GameObject car in leftCars)
        {
            if (car != null)
            {
                Destroy(car);
            }
        }

        foreach (GameObject car in rightCars)
        {
            if (car != null)
            {
                Destroy(car);
            }
        }

        foreach (GameObject van in leftVans)
        {
            if (van != null)
            {
                Destroy(van);
            }
        }

        foreach (GameObject van in rightVans)
        {
            if (van != null)
            {
                Destroy(van);
            }
        }

    }

    /// <summary>
    /// EndGame at the end iterates the vehicle lists and uses player, so both must be set up before
    /// it is called.
    /// </summary>
    public void OnEnable()
    {
        fromX = transform.position.x - width / 2;
        toX = transform.position.x + width / 2;
        fromZ = transform.position.z - depth / 2;
        toZ = transform.position.z + depth / 2;

        startFromX = startButton.position.x - startButton.localScale.x / 2;
        startToX = startButton.position.x + startButton.localScale.x / 2;
        startFromZ = startButton.position.z - startButton.localScale.z / 2;
        startToZ = startButton.position.z + startButton.localScale.z / 2;

        leftCarMove = new Vector3(-carSpeed, 0, 0);
        rightCarMove = new Vector3(carSpeed, 0, 0);
        leftVanMove = new Vector3(-vanSpeed, 0, 0);
        rightVanMove = new Vector3(vanSpeed, 0, 0);

        // Needs a scene object named Player with a PlayerHandler; Update reads it every frame,
        // even when idle.
        player = GameObject.Find("Player").GetComponent<PlayerHandler>();
        leftCars = new List<GameObject>();
        rightCars = new List<GameObject>();
        leftVans = new List<GameObject>();
        rightVans = new List<GameObject>();

        chosenFrogSpawn = frogSpawns[Random.Range(0, 4)].position;
        carryingFrog = false;

        EndGame();
    }

    /// <summary>
    /// Destroys live vehicles only; the EndGame call in OnEnable stops any running game on return.
    /// </summary>
    public void OnDisable()
    {
        foreach (GameObject car in leftCars)
        {
            if (car != null)
            {
                Destroy(car);
            }
        }

        foreach (GameObject car in rightCars)
        {
            if (car != null)
            {
                Destroy(car);
            }
        }

        foreach (GameObject van in leftVans)
        {
            if (van != null)
            {
                Destroy(van);
            }
        }

        foreach (GameObject van in rightVans)
        {
            if (van != null)
            {
                Destroy(van);
            }
        }
    }
}
