/*
 * Moves the bus between three lanes and passes speed input on, choosing which keys to read from
 * the seat stored in the player manager. Update reads the steering keys for the windshield and
 * wheel seats, and the gas and brake keys for the pedals seat. Gas and brake only change the
 * generator's shared obstacle speed. Steering starts a coroutine that pushes the rigidbody, waits
 * until it has covered one lane width, then snaps it into place. Trigger contacts hand control to
 * Main, which either changes seats or ends the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BusController : MonoBehaviour 
{
    public GameObject main;
    public PlayerManager player_manager;

    private string current_left_key = "a";
    private string current_right_key = "d";
    private string current_brake_key = "q";
    private string current_gas_key = "e";

    private Main main_script;
    private EnvironmentGenerator generator;
    private Rigidbody rigid_body;
    private bool moving;
    private bool at_left_edge;
    private bool at_right_edge;

    public float lane_width = 3.0f;

    private void Awake()
    {
        player_manager = 
            GameObject.FindGameObjectWithTag("PlayerManager").GetComponent<PlayerManager>();

        generator = GameObject
            .FindGameObjectWithTag("EnvironmentGenerator")
            .GetComponent<EnvironmentGenerator>();

        main_script = main.GetComponent<Main>();
        rigid_body = GetComponent<Rigidbody>();
    }

    // Use this for initialization
    void Start()
    {
        // Starts in the middle lane. With lane_width 3 this is x 4.5, between the lanes at 1.5 and
        // 7.5 that obstacles also use.
        Vector3 start_pos = new Vector3(lane_width * 1.5f, 0, 0);
        transform.position = start_pos;
    }

    // Update is called once per frame
    void Update() 
    {
        switch (player_manager.currentPosition)
        {
            case "windshield":
                CheckWheelInputs();
                break;
            case "wheel":
                CheckWheelInputs();
                break;
            case "pedals":
                CheckSpeedInputs();
                break;
            default:
                break;
        }
    }

    void FixedUpdate() 
    {
    }

    public void CheckWheelInputs()
    {
        // anyKeyDown is true only on the frame a key goes down, and moving blocks a second
        // coroutine while a lane change is still running.
        if (Input.anyKeyDown && !moving)
        {
            if (Input.GetKey(current_left_key) && !at_left_edge)
            {
                StartCoroutine(MoveLeft());
            }
            else if (Input.GetKey(current_right_key) && !at_right_edge)
            {
                StartCoroutine(MoveRight());
            }
        }
    }

    public void CheckSpeedInputs()
    {
        if (Input.GetKey(current_gas_key))
        {
            PressGas();
        }
        else if (Input.GetKey(current_brake_key))
        {
            PressBrake();
        }
    }

    private IEnumerator MoveLeft()
    {
        moving = true;
        at_right_edge = false;
        float pos_x = transform.position.x;
        rigid_body.AddForce(new Vector3(-1000, 0, 0));
        // Yields one frame at a time until the bus passes the target, then snaps exactly onto it
        // and zeroes velocity so the overshoot does not carry on.
        while (transform.position.x > pos_x - lane_width)
        {   
            yield return null;
        }
        transform.position = new Vector3(pos_x - lane_width, 0, 0);
        rigid_body.velocity = Vector3.zero;
        // From 4.5 a left move lands on 1.5, which is below lane_width (3), so further left moves
        // are refused; MoveRight's check at 6 does the same for 7.5.
        if (transform.position.x < lane_width)
        {
            at_left_edge = true;
        }
        moving = false;
    }

    private IEnumerator MoveRight()
    {
        moving = true;
        at_left_edge = false;
        float pos_x = transform.position.x;
        rigid_body.AddForce(new Vector3(1000, 0, 0));
        while (transform.position.x < pos_x + lane_width)
        {
            yield return null;
        }
        transform.position = new Vector3(pos_x + lane_width, 0, 0);
        rigid_body.velocity = Vector3.zero;
        if (transform.position.x > lane_width * 2f)
        {
            at_right_edge = true;
        }
        moving = false;
    }

    void OnTriggerEnter(Collider coll)
    {
        // Any trigger not tagged Bump ends the game.
        if(coll.gameObject.tag == "Bump")
        {
            main_script.SetPlayerTransitionState();
        }
        else
        {
            main_script.SetGameOverState();
        }
    }

    private void PressGas()
    {
        // A held key calls this every frame, so the speed changes by 0.1 per frame within the
        // generator's limits.
        generator.SetObstacleSpeed(0.1f);
    }

    private void PressBrake()
    {
        generator.SetObstacleSpeed(-0.1f);
    }
}
