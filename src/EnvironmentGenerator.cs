/*
 * Spawns obstacles and guard rails ahead of the bus and holds the speed that every CubeController
 * moves by. Start builds a still row of rails. Main calls Run each frame while a level runs, and
 * Run counts frames until the scaled count passes 500. It then spawns one random obstacle at z 200
 * in a random lane, adds a rail pair and resets the counter. Spawned obstacles are tracked so Main
 * can remove them on a seat change or at game over.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnvironmentGenerator : MonoBehaviour {
    public GameObject cube, sphere, bump;
    public GameObject bus;
    public GameObject guard_rail;

    public float generation_rate = 1.0f;
    /// <summary>
    /// CubeController subtracts this from z every frame; SetObstacleSpeed only accepts results
    /// strictly between 0.1 and 2.5.
    /// </summary>
    public float bus_speed = 1.0f;


    BusController bus_control;

    float generation_number;

    List<CubeController> obstacles_in_game = new List<CubeController>();

    GameObject[] potential_obstacles;

	// Use this for initialization
	void Awake ()
    {
        bus_control = bus.GetComponent<BusController>();
    }

    // Use this for initialization
    void Start () 
	{
        potential_obstacles = new GameObject[] { cube, sphere, bump};

        GenerateInitialRails();
    }
	
	public void Run()
    {
        float scaled_number = ScaledGenerationNumber();

        // With generation_rate 1 the counter climbs to 501 and the next call spawns; with a rate
        // of 2 it spawns once the counter reaches 251.
        if (scaled_number > 500.0f)
        {
            GenerateObstacle();
        }
        else
        {
            generation_number += 1;
        }         
    }


    float ScaledGenerationNumber()
    {
        return generation_number * generation_rate;
    }

    public void GenerateObstacle()
    {
        int obstacle_index = Random.Range(0, 3);
        GameObject which_obstacle = potential_obstacles[obstacle_index];

        Vector3 obstacle_position = new Vector3(0.0f, 0.0f, 200);
        obstacle_position.x = GenerateRandomNumber();
        // Lane 0, 1 or 2 times lane_width, plus half a lane, gives x 1.5, 4.5 or 7.5 with width 3,
        // the same centres the bus snaps to.
        obstacle_position.x += bus_control.lane_width / 2f;

        GameObject new_obstacle = Instantiate(which_obstacle, obstacle_position, Quaternion.identity);

        if (which_obstacle.name == "model_tree")
        {
            new_obstacle.transform.Rotate(new Vector3(270.0f, 0.0f, 0.0f));
            Vector3 tree_pos = new_obstacle.transform.position;
            tree_pos.y = 0.0f;
            tree_pos.z = -3.0f;
            new_obstacle.transform.position = tree_pos;
        }

        obstacles_in_game.Add(new_obstacle.GetComponent<CubeController>());

        GenerateRails();

        generation_number = 0.0f;
    }


    void GenerateRails(float z_pos = 200.0f, bool controller_on = true)
    {
        //left side
        GameObject rail = Instantiate(guard_rail, new Vector3(1.7f, -1.9f, z_pos), Quaternion.identity);
        rail.transform.Rotate(new Vector3(270.0f, 0.0f, 0.0f));
        // Disabled rails stay still until StartRailSpeed enables every object tagged Rail when a
        // level starts.
        rail.GetComponent<CubeController>().enabled = controller_on;

        //right side
        rail = Instantiate(guard_rail, new Vector3(30.0f, -1.9f, z_pos), Quaternion.identity);
        rail.transform.Rotate(new Vector3(270.0f, 0.0f, 0.0f));
        rail.GetComponent<CubeController>().enabled = controller_on;
    }

    void GenerateInitialRails()
    {
        float z_pos = 0.0f;
        // 18 pairs spaced 12.6 apart cover z 0 to 214.2, past the spawn point at 200.
        for (int i = 0; i < 18; i++)
        {
            GenerateRails(z_pos, false);
            z_pos += 12.6f;
        }
    }

    float GenerateRandomNumber()
    {
        int lane = Random.Range(0, 3);
        return lane * bus_control.lane_width;
    }

    public void StartRailSpeed()
    {
        GameObject[] rails = GameObject.FindGameObjectsWithTag("Rail");
        foreach (GameObject obj in rails)
        {
            obj.GetComponent<CubeController>().enabled = true;
        }
    }

    public void SetObstacleSpeed(float speed_change)
    { 
        float new_speed = bus_speed + speed_change;

        if(new_speed > 0.1f && new_speed < 2.5f)
        {
            bus_speed += speed_change;
        }
    }

    public void ResetBusSpeed()
    {
        bus_speed = 1.0f;
    }

    public void RemoveAllObstacles()
    {
        foreach (CubeController obj in obstacles_in_game)
        {
            // Destroyed entries compare equal to null in Unity and are skipped.
            if (obj != null)
                Destroy(obj.gameObject);
        }
    }
}
