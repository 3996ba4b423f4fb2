/*
 * Holds two tables of key groups, wheel and brake, each with left, middle and right sets of three
 * letters, and returns a group by name. Start fills the tables, so reading a group before Start
 * throws KeyNotFoundException.
 */
using System.Collections.Generic;
using UnityEngine;

public class KeyController : MonoBehaviour {

    Dictionary<string, string[]> wheel_controls = new Dictionary<string, string[]>();
    Dictionary<string, string[]> brake_controls = new Dictionary<string, string[]>();


    // Use this for initialization
    void Start ()
    {
        SetupKeyDictionary();
    }

 
    // Update is called once per frame
    void Update()
    {
		
    }


    /// <summary>
    /// Called only from Start; a second call would throw, because Add rejects a key that is already
    /// present.
    /// </summary>
    void SetupKeyDictionary()
    {
        //WHEEL CONTROLS
        wheel_controls.Add("left", new string[] { "q", "w", "e" });
        wheel_controls.Add("middle", new string[] { "r", "t", "y" });
        wheel_controls.Add("right", new string[] { "u", "i", "o" });

        // BRAKE CONTROLS
        brake_controls.Add("left", new string[] { "a", "s", "d" });
        brake_controls.Add("middle", new string[] { "f", "g", "h" });
        brake_controls.Add("right", new string[] { "j", "k", "l", });
    }


    //WHEEL METHODS
    public string[] LeftWheelControls()
    {
        return wheel_controls["left"];
    }

    public string[] MiddleWheelControls()
    {
        return wheel_controls["middle"];
    }

    public string[] RightWheelControls()
    {
        return wheel_controls["right"];
    }


    //BRAKE METHODS
    public string[] LeftBrakeControls()
    {
        return brake_controls["left"];
    }

    public string[] MiddleBrakeControls()
    {
        return brake_controls["middle"];
    }

    public string[] RightBrakeControls()
    {
        return brake_controls["right"];
    }

}
