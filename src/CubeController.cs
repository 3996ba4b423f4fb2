using UnityEngine;

public class CubeController : MonoBehaviour 
{
    private EnvironmentGenerator generator;
    Main main_script;

	// Use this for initialization
    private void Awake() 
    {
        GameObject main = GameObject.Find("Main");

        generator = GameObject.FindGameObjectWithTag("EnvironmentGenerator").GetComponent<EnvironmentGenerator>();

        main_script = main.GetComponent<Main>();
    }

	// Use this for initialization
    void Start () 
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        MoveFoward();
        CheckDestroy();       
    }

    void FixedUpdate()
    {
        
    }

    void MoveFoward()
    {
        Vector3 new_position = this.transform.position;
        // Speed is applied per frame rather than per second, so obstacles move faster at higher
        // frame rates.
        new_position.z -= generator.bus_speed;
        this.transform.position = new_position;
    }

    void CheckDestroy()
    {
        // Passing z = 0 counts as dodged; rail clones are destroyed without scoring, every other
        // object adds 10.
        if (this.transform.position.z < 0.0f)
        {
            if (this.gameObject.name != "model_guardRail(Clone)")
            {
                main_script.score += 10;
            }
            Destroy(this.gameObject);
        }
    }

    //Change cube movespeed while allowing cube continue going forward
    public void SetSpeed(float change)
    {
        // Only takes a change whose new speed stays strictly between 0.2 and 2.0.
        if(generator.bus_speed - change > 0.2f && generator.bus_speed - change < 2.0f)
        {
            generator.bus_speed -= change;
        }
    }
}
