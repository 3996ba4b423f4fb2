using UnityEngine;

public class BusFollow : MonoBehaviour
{
    public GameObject bus;

    Transform bus_transform;

    /// <summary>
    /// Fixed offset keeps the camera 18 units above and 27 units behind the bus, with no smoothing.
    /// </summary>
    Vector3 camera_offset = new Vector3(0.0f, 18.0f, -27.0f);

    // Use this for initialization
    void Start () 
    {
        bus_transform = bus.transform;
    }

    // Update is called once per frame
    void Update () 
    {
        FollowBus();
    }

    private void FollowBus()
    {
        transform.position = bus_transform.position + camera_offset;
    }
}
