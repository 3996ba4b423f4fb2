/*
 * Drives the game through a state machine polled in Update and owns the score screen. Pressing
 * space on the start or restart screen begins a level, spawning the first obstacle and starting
 * the rails; while the level runs, Update ticks the generator. The bus triggers either a seat
 * change or game over. A seat change clears the obstacles and waits for space without resetting
 * the score. Game over clears the obstacles and counts the score up on screen before waiting for
 * space again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Main : MonoBehaviour {

    public EnvironmentGenerator generator;
    public GameObject bus;

    BusController bus_control;

    public GameObject WDWDNScreen;
    public GameObject game_over_screen;
    public GameObject space_bar_image;

    /// <summary>
    /// Raised by 10 for each non-rail object that passes z 0 in CubeController, and zeroed only by
    /// ResetGameOverScreen.
    /// </summary>
    public int score;
    public int enumerating_score;

    public Text game_over_text;
    public GameObject start_screen;

    enum GameState {WaitingForConnections,
                    StartAnimation,
                    WhatDoWeDoNow,
                    LevelRunning,
                    GameOver,
                    WaitingForEnumeration,
                    WaitingForRestart,
                    PlayerTransition,
                    End
    };

    GameState state;


    void StateChange(GameState game_state)
    {
        state = game_state;
    }


    // Use this for initialization
    void Awake ()
    {
        bus_control = bus.GetComponent<BusController>();
    }


    // Use this for initialization
    void Start ()
    {
        ResetGameOverScreen();
        state = GameState.WhatDoWeDoNow;
    }
	
	// Update is called once per frame
	void Update ()
    {
		switch (state)
        {
            case GameState.WaitingForConnections:
                break;
            case GameState.StartAnimation:
                break;
            case GameState.WhatDoWeDoNow:
                CheckEnterInput();
                break;
            case GameState.LevelRunning:
                generator.Run();
                break;
            case GameState.GameOver:
                SetGameOverScreenActive(true);
                // Game over lasts one frame: the state moves on at once, so the screen and the
                // coroutine start only once.
                StartScoreEnumeration();
                StateChange(GameState.WaitingForEnumeration);
                 break;
            case GameState.WaitingForEnumeration:
                break;
            case GameState.PlayerTransition:
                CheckEnterInputNoReset();
                break;
            case GameState.WaitingForRestart:
                CheckEnterInput();
                break;
            case GameState.End:
                break;
        }
    }

    private void CheckEnterInput()
    {
        // Also used after the score count, so a restart resets the score and screens before the
        // new level begins.
        if(Input.GetKey(KeyCode.Space))
        {
                start_screen.SetActive(false);
                ResetGameOverScreen();
            StateChange(GameState.LevelRunning);
            generator.GenerateObstacle();
            generator.StartRailSpeed();
        }
    }

    private void CheckEnterInputNoReset()
    {
        if (Input.GetKey(KeyCode.Space))
        {
            WDWDNScreen.SetActive(false);
            StateChange(GameState.LevelRunning);
            generator.GenerateObstacle();
        }
    }

    IEnumerator EnumerateScore()
    {
        // Counts up in steps of 10 every 0.2 s after a 1 s pause. A score of 30 shows 10, 20, 30
        // and finishes 1.6 s after it starts.
        yield return new WaitForSeconds(1f);
        game_over_text.text = "0";

        while (enumerating_score < score)
        {
            enumerating_score += 10;
            game_over_text.text = enumerating_score.ToString();
            yield return new WaitForSeconds(0.2f);
        }

        space_bar_image.SetActive(true);
        StateChange(GameState.WaitingForRestart);
    }


    void SetGameOverScreenActive(bool active)
    {
        game_over_screen.SetActive(active);
    }


    void ResetGameOverScreen()
    {
        score = 0;
        enumerating_score = 0;
        game_over_text.text = string.Empty;
        space_bar_image.SetActive(false);
        game_over_screen.SetActive(false);
    }


    void StartScoreEnumeration()
    {
        ResetScene();
        StartCoroutine(EnumerateScore());
    }


    void OnTriggerEnter(Collider coll)
    {
        // Destroys anything that enters this object's trigger.
        Destroy(coll.gameObject);
    }


    public void SetEndState()
    {
        StateChange(GameState.End);
    }


    public void SetGameOverState()
    {
        StateChange(GameState.GameOver);
    }


   public void SetPlayerTransitionState()
    {
        // Clears the obstacles but keeps the score, since only ResetGameOverScreen zeroes it.
        ResetScene();
        WDWDNScreen.SetActive(true);
        TransitionPlayers();
        StateChange(GameState.PlayerTransition);
    }


    void TransitionPlayers()
    {
        // Seats turn windshield, wheel, pedals, then windshield again.
        string[] seats = { "windshield", "wheel", "pedals" };
        PlayerManager player_manager = bus_control.player_manager;
        // A seat missing from the list gives index -1, which wraps to windshield; pedals at index
        // 2 also gives (2 + 1) % 3 = 0.
        int seat = System.Array.IndexOf(seats, player_manager.currentPosition);
        player_manager.currentPosition = seats[(seat + 1) % seats.Length];
        player_manager.SetCamera();
    }


    public void SetWaitingForStartState()
    {
        // Back where Start() leaves the game, with the start screen shown.
        ResetGameOverScreen();
        start_screen.SetActive(true);
        StateChange(GameState.WhatDoWeDoNow);
    }


    void ResetScene()
    {
        generator.RemoveAllObstacles();
    }
}
