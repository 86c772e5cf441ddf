/*
 * Runs a timed mini-game. While idle, Update waits for the player to step inside the start
 * button's area on the XZ plane and then calls StartGame. During play, Update spawns copies of
 * computerNPC at random points on the edges of a width-by-depth rectangle centred on this object,
 * and spawns them faster over time. When gameTime runs out, EndGame updates the high score and
 * destroys the spawned NPCs. OnEnable must run before Update, because it computes the bounds,
 * finds the player and creates the NPC list.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class Whacacolleague : MonoBehaviour
{
    public int highScore;
    public float gameTime;
    public float startSpawnInterval;
    /// <summary>
    /// Seconds taken off spawnInterval per second of play.
    /// </summary>
    public float spawnIntervalInterval;
    public float width;
    public float depth;

    public Transform resetPosition;
    public Transform startButton;
    public GameObject computerNPC;
    public GameObject reward;

    public AudioClip startSound;

    bool gameStarted;
    bool highScoreHit;
    int score;
    float currentTime;
    float spawnTime;
    float spawnInterval;

    /// <summary>
    /// World-space edges of the spawn rectangle, set in OnEnable.
    /// </summary>
    float fromX;
    float fromZ;
    float toX;
    float toZ;

    /// <summary>
    /// Start button area, using its local scale as its size.
    /// </summary>
    float startFromX;
    float startFromZ;
    float startToX;
    float startToZ;

    PlayerHandler player;
    List<GameObject> npcs;

    public TextMeshProUGUI scoreText;
    public TextMeshProUGUI gameText;

    void Update()
    {
        if (gameStarted == true)
        {
            currentTime += Time.deltaTime;

            spawnTime += Time.deltaTime;
            // Only one NPC can spawn per frame, and resetting spawnTime to 0 drops any overshoot.
            if (spawnTime >= spawnInterval)
            {
                GameObject currentNPC = Instantiate(computerNPC, this.transform);

                // The integer Range excludes the maximum, so this picks one of four edges: 0 is
                // the max-Z edge, 1 is max-X, 2 is min-Z and 3 is min-X.
                switch (Random.Range(0, 4))
                {
                    case 0:
                        {
                            currentNPC.transform.position = new Vector3(Random.Range(fromX, toX), 0.6f, toZ);
                            break;
                        }
                    case 1:
                        {
                            currentNPC.transform.position = new Vector3(toX, 0.6f, Random.Range(fromZ, toZ));
                            break;
                        }
                    case 2:
                        {
                            currentNPC.transform.position = new Vector3(Random.Range(fromX, toX), 0.6f, fromZ);
                            break;
                        }
                    case 3:
                        {
                            currentNPC.transform.position = new Vector3(fromX, 0.6f, Random.Range(fromZ, toZ));
                            break;
                        }
                }

                npcs.Add(currentNPC);

                spawnTime = 0;
            }

            // Nothing stops this from going below zero. With a start of 2 and a rate of 0.1, it
            // reaches 0 after 20 seconds, and from then on an NPC spawns every frame.
            spawnInterval -= Time.deltaTime * spawnIntervalInterval;

            if (currentTime >= gameTime) { EndGame(); }
        }
        else
        {
            // The comparisons are strict, so standing exactly on the button's edge does not start
            // a game.
            if (player.transform.position.x > startFromX && player.transform.position.x < startToX && player.transform.position.z > startFromZ && player.transform.position.z < startToZ)
            {
                StartGame();
            }
        }

        scoreText.text = "Score: " + score + "\nHighscore: " + highScore;
        // The cast truncates toward zero, so a small overshoot past gameTime still shows 0.
        gameText.text = "" + (int)(gameTime - currentTime);
    }

    void StartGame()
    {
        player.PlaySound(startSound);

        spawnInterval = startSpawnInterval;

        currentTime = 0;

        gameStarted = true;

        player.transform.position = resetPosition.position;
        startButton.gameObject.SetActive(false);
        score = 0;
    }

    void EndGame()
    {
        // highScoreHit makes the reward appear only on the first new high score; later ones only
        // raise highScore.
        if (score > highScore)
        {
            if (highScoreHit == false)
            {
                reward.SetActive(true);
                highScoreHit = true;
            }
            highScore = score;
        }

        gameStarted = false;

        // Moving the player off the button stops the next frame from restarting the game at once.
        player.transform.position = resetPosition.position;
        startButton.gameObject.SetActive(true);
        foreach (GameObject npc in npcs)
        {
            // This skips NPCs that were already destroyed elsewhere.
            if (npc != null)
                Destroy(npc);
        }
    }

    public void AddScore(int amount)
    {
        score += amount;
    }

    public void OnEnable()
    {
        fromX = this.transform.position.x - (width / 2.0f);
        toX = this.transform.position.x + (width / 2.0f);
        fromZ = this.transform.position.z - (depth / 2.0f);
        toZ = this.transform.position.z + (depth / 2.0f);

        startFromX = startButton.position.x - (startButton.localScale.x / 2.0f);
        startToX = startButton.position.x + (startButton.localScale.x / 2.0f);
        startFromZ = startButton.position.z - (startButton.localScale.z / 2.0f);
        startToZ = startButton.position.z + (startButton.localScale.z / 2.0f);

        player = GameObject.Find("Player").GetComponent<PlayerHandler>();
        npcs = new List<GameObject>();
        // Calling EndGame here sets up the idle state. With score at 0, the high score is left
        // unchanged.
        EndGame();
    }

    public void OnDisable()
    {
        foreach (GameObject npc in npcs)
        {
            if (npc != null)
                Destroy(npc);
        }
    }
}
