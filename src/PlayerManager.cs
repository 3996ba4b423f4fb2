/*
 * Tracks which seat the player holds, as one of three strings that other scripts read and set, and
 * places the main camera for that seat.
 */
using UnityEngine;

public class PlayerManager : MonoBehaviour
{
    public string currentPosition;
    public GameObject windshieldPosition;
    public GameObject wheelPosition;
    public GameObject pedalPosition;

    private void Awake ()
    {
        // Set in Awake so BusController and Main find a seat before any Update runs.
        currentPosition = "windshield";
    }

    // Use this for initialization
    private void Start ()
    {
        SetCamera();
    }

    // Update is called once per frame
    private void Update ()
    {
    }

    public void SetCamera()
    {
        switch(currentPosition)
        {
            case "windshield":
                Camera.main.transform.position = windshieldPosition.transform.position;
                break;
            case "wheel":
                // Parenting keeps the camera's world position, so it follows the seat object only
                // from then on; any other seat name leaves the camera untouched.
                Camera.main.transform.parent = wheelPosition.transform;
                break;
            case "pedals":
                Camera.main.transform.parent = pedalPosition.transform;
                break;
        }
    }
}
