/*
 * Runs a timed minigame. While idle, Update waits for the player to stand on the start button's
 * footprint, then StartGame resets the notes, timer and score. Update counts up to gameTime and
 * calls EndGame, which hides the notes, keeps the best score and shows the button again. Notes
 * report points through AddScore. OnEnable has to run first, because it finds the player, computes
 * the button zone and puts the game into its idle state.
 */
using UnityEngine;
using TMPro;

public class BlockRevolution : MonoBehaviour
{
    public int highScore;
    public float gameTime;
    public Transform resetPosition;
    public Transform startButton;
    public AudioClip startSound;
    public TextMeshProUGUI scoreText;
    public TextMeshProUGUI gameText;
    public NotePusher notePusher;
    
    private bool gameStarted;
    private int score;
    private float currentTime;
    private float startFromX;
    private float startFromZ;
    private float startToX;
    private float startToZ;
    private PlayerHandler player;

    void Update()
    {
        if (gameStarted)
        {
            currentTime += Time.deltaTime;
            if (currentTime >= gameTime)
            {
                EndGame();
            }
        } else
        {
            // The zone is fixed by the bounds taken in OnEnable, so moving the button later does
            // not move it.
            if (player.transform.position.x > startFromX && player.transform.position.x < startToX &&
                player.transform.position.z > startFromZ && player.transform.position.z < startToZ)
            {
                StartGame();
            }
        }
        scoreText.text = "Score: " + score + "\nHighscore: " + highScore;
        // The countdown is truncated toward zero. At the end, 30 minus 30.01 shows 0, and that
        // value stays on screen while idle.
        gameText.text = "" + (int)(gameTime - currentTime);
    }

    private void StartGame()
    {
        notePusher.gameObject.SetActive(true);
        notePusher.transform.position = Vector3.zero;
        NoteBlock[] notes = notePusher.GetComponentsInChildren<NoteBlock>();
        foreach(NoteBlock note in notes)
        {
            // Notes are raised to upPos because a NoteBlock only scores or drops while it sits
            // above downPos.
            note.transform.position = new Vector3(note.transform.position.x, note.upPos, note.transform.position.z);
        }
        player.PlaySound(startSound);
        currentTime = 0f;
        gameStarted = true;
        player.transform.position = resetPosition.position;
        startButton.gameObject.SetActive(false);
        // Score is cleared at start and not at the end, so the last game's score stays visible
        // while idle.
        score = 0;
    }

    private void EndGame()
    {
        notePusher.gameObject.SetActive(false);
        if (score > highScore)
        {
            highScore = score;
        }
        gameStarted = false;
        player.transform.position = resetPosition.position;
        startButton.gameObject.SetActive(true);
    }

    public void AddScore(int amount)
    {
        score += amount;
    }

    public void OnEnable()
    {
        // The button's local scale is taken as its footprint size. A button at x 4 with scale 2
        // gives a zone from 3 to 5.
        startFromX = startButton.position.x - (startButton.localScale.x / 2f);
        startToX = startButton.position.x + (startButton.localScale.x / 2f);
        startFromZ = startButton.position.z - (startButton.localScale.z / 2f);
        startToZ = startButton.position.z + (startButton.localScale.z / 2f);
        player = GameObject.Find("Player").GetComponent<PlayerHandler>();
        // Calling EndGame here deactivates the pusher and shows the button. On the first enable it
        // compares a score of zero with highScore.
        EndGame();
    }
}
