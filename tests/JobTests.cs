// One test for each job of the game, run through the scene that the start builds and the frame
// loop, with keys fed as the start feeds them; the rules each job rests on are checked with it.
using System.Linq;
using UnityEngine;
using Xunit;

public class JobTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test builds its own scene, and Build
    /// empties the static world first, so nothing carries over from one test to the next.
    /// </summary>
    readonly Main main = GameScene.Build();

    /// <summary>
    /// FindGameObjectWithTag returns the first active object with the tag, so this is null if the
    /// manager is ever deactivated.
    /// </summary>
    PlayerManager Players => GameObject.FindGameObjectWithTag("PlayerManager").GetComponent<PlayerManager>();
    float BusX => main.bus.transform.position.x;

    /// <summary>
    /// Every frame of a run holds the same keys. Input keeps the previous frame's keys, so a key
    /// held across consecutive frames, even across two calls, counts for anyKeyDown only on the
    /// first of them.
    /// </summary>
    static void Run(int frames, params string[] keys)
    {
        for (int i = 0; i < frames; i++)
        {
            PlayerLoop.RunFrame(keys);
        }
    }

    // An obstacle made from the generator's own prefab, in the given lane.
    static GameObject Place(GameObject prefab, float x, float z)
    {
        // The clone keeps the prefab's tag and components, joins play and is awoken at once; its
        // scripts start in the next frame's FixedUpdate pass.
        return Object.Instantiate(prefab, new Vector3(x, 0, z), Quaternion.identity);
    }

    // A bump met in the bus's lane, then space to play on in the next seat.
    void Bump()
    {
        // Four ahead is beyond the 3 at which the boxes overlap, so the bump meets the bus during
        // the three frames and not in the frame it is placed.
        Place(main.generator.bump, BusX, 4);
        Run(3);
        Run(1, "space");
    }

    // Presses the key for one frame, then lets the move finish.
    void Steer(string key)
    {
        Run(1, key);
        // One frame of the key starts the move. The a and d test shows that two frames leave the
        // bus between lanes and twelve bring it to the next lane.
        Run(10);
    }

    [Fact]
    public void SpaceStartsARound()
    {
        Run(1);
        // The rails are laid in the first frame, before any space press.
        Assert.Equal(36, GameObject.FindGameObjectsWithTag("Rail").Length);
        Run(1, "space");
        Assert.False(main.start_screen.activeSelf);
        Assert.Equal(0, main.score);
        GameObject obstacle = Assert.Single(GameScene.Obstacles());
        Assert.Contains(obstacle.name, new[] { "cube(Clone)", "sphere(Clone)", "bump(Clone)" });
        // The three lanes are 3.0 apart, so an obstacle in another lane never overlaps the bus.
        Assert.Contains(obstacle.transform.position.x, new[] { 1.5f, 4.5f, 7.5f });
        Assert.Equal(200f, obstacle.transform.position.z);
        GameObject[] rails = GameObject.FindGameObjectsWithTag("Rail");
        // A rail on each side comes at the same z as the new obstacle.
        Assert.Equal(2, rails.Count(rail => rail.transform.position.z == 200f));
        Assert.All(rails, rail => Assert.True(rail.GetComponent<CubeController>().enabled));
    }

    [Fact]
    public void ObstaclesComeAboutEvery500Frames()
    {
        int Made(int frames)
        {
            int made = 0;
            for (int frame = 0; frame < frames; frame++)
            {
                // Steer out of the lane of whatever comes, so that the round goes on.
                bool in_lane = GameScene.Obstacles().Any(o => System.Math.Abs(o.transform.position.x - BusX) < 1);
                // An obstacle within 1 in x is in the bus's lane. Below x 3 the bus is in the left
                // lane, so it moves right with d; otherwise it moves left with a.
                Run(1, in_lane ? new[] { BusX < 3 ? "d" : "a" } : new string[0]);
                made += GameScene.Obstacles().Count(o => o.transform.position.z == 200f);
            }
            return made;
        }
        Run(1, "space");
        Assert.Equal(2, Made(1010));
        // Two passes at 10 each.
        Assert.Equal(20, main.score);
        // At twice the rate, they come twice as often.
        main.generator.generation_rate = 2f;
        // At rate 2 the 510 frames hold two spawns, about one in 250 frames.
        Assert.Equal(2, Made(510));
    }

    [Fact]
    public void ObstaclesMoveAndScoreButRailsDoNot()
    {
        Run(1, "space");
        GameObject cube = Place(main.generator.cube, 1.5f, 12);
        int rails = GameObject.FindGameObjectsWithTag("Rail").Length;
        main.generator.SetObstacleSpeed(0.5f);
        Run(1);
        // At speed 0.5 the cube moves 1.5 in a frame: 12 to 10.5.
        Assert.Equal(10.5f, cube.transform.position.z);
        Run(8);
        // Eight more frames take it another 12, to z -1.5 and past the bus. Lane 1.5 is one lane
        // from the bus at 4.5, so the two never touch.
        Assert.DoesNotContain(cube, GameScene.Obstacles());
        Assert.True(GameObject.FindGameObjectsWithTag("Rail").Length < rails);
        // The cube's pass adds 10; the rails removed with it add nothing.
        Assert.Equal(10, main.score);
    }

    [Fact]
    public void AAndDMoveTheBusOneLaneWithinTheOuterLanes()
    {
        Run(1);
        Run(2, "a");
        // After two frames the bus is between lanes.
        Assert.InRange(BusX, 1.6f, 4.4f);
        Run(10);
        Assert.Equal(1.5f, BusX);
        Steer("a");
        Assert.Equal(1.5f, BusX);
        Steer("d");
        Steer("d");
        Assert.Equal(7.5f, BusX);
        Steer("d");
        Assert.Equal(7.5f, BusX);
        // Rigidbody.Step adds the velocity to the position every frame, so zero velocity means
        // each move leaves the bus at rest.
        Assert.Equal(Vector3.zero, main.bus.GetComponent<Rigidbody>().velocity);
    }

    [Fact]
    public void PedalsChangeTheSpeedWithinItsBounds()
    {
        Run(1, "space");
        Bump();
        Bump();
        // Two bumps move the seat from windshield to wheel to pedals.
        Assert.Equal("pedals", Players.currentPosition);
        Steer("a");
        // In the pedals seat a does not steer, and the bus stays in the middle lane.
        Assert.Equal(4.5f, BusX);
        Run(3, "e");
        // e raises the speed by 0.1 a frame: 1.0 + 3 × 0.1 = 1.3.
        Assert.Equal(1.3f, main.generator.bus_speed, 4);
        Run(30, "e");
        // Thirty more frames would reach 4.3, so the speed stops at a cap between 2.35 and 2.5.
        Assert.True(main.generator.bus_speed > 2.35f && main.generator.bus_speed < 2.5f);
        Run(30, "q");
        // q lowers the speed in the same way, down to a floor between 0.1 and 0.25.
        Assert.True(main.generator.bus_speed > 0.1f && main.generator.bus_speed < 0.25f);
        main.generator.ResetBusSpeed();
        Assert.Equal(1.0f, main.generator.bus_speed);
    }

    [Fact]
    public void ACrashShowsTheCountUpThenSpaceRestarts()
    {
        Run(1, "space");
        Place(main.generator.cube, 1.5f, 1);
        // These two sit one lane to each side, level with the bus but not touching it.
        Place(main.generator.cube, 7.5f, 1);
        // The cube that the bus meets is not the generator's, so it is not cleared: it passes too.
        Place(main.generator.cube, BusX, 4);
        Run(3);
        Assert.True(main.game_over_screen.activeSelf);
        Assert.DoesNotContain(GameScene.Obstacles(), o => o.transform.position.z > 100);
        // The count-up starts after 1 s and adds 10 every 0.2 s; space does nothing until it ends.
        Run(49, "space");
        Assert.Equal("", main.game_over_text.text);
        // Score 30: the three placed cubes pass at 10 each.
        Assert.Equal(30, main.score);
        Run(1, "space");
        Assert.Equal("10", main.game_over_text.text);
        // Ten frames of 0.02 s make the 0.2 s between steps.
        Run(10);
        Assert.Equal("20", main.game_over_text.text);
        Assert.False(main.space_bar_image.activeSelf);
        Run(10, "space");
        Assert.Equal("30", main.game_over_text.text);
        Assert.False(main.space_bar_image.activeSelf);
        Run(10);
        // The count stops at the score, 30, and only then is the space bar image shown.
        Assert.Equal("30", main.game_over_text.text);
        Assert.True(main.space_bar_image.activeSelf);
        Run(1, "space");
        Assert.False(main.game_over_screen.activeSelf);
        Assert.Equal(0, main.score);
        // The restart leaves a single obstacle, the new round's first.
        Assert.Single(GameScene.Obstacles());
    }

    [Fact]
    public void ABumpPausesForASeatChangeAndKeepsTheScore()
    {
        Run(1, "space");
        Place(main.generator.cube, 1.5f, 1);
        // Two frames let the side cube move on before the bump is placed.
        Run(2);
        Place(main.generator.bump, BusX, 4);
        Run(3);
        Assert.True(main.WDWDNScreen.activeSelf);
        Assert.Equal("wheel", Players.currentPosition);
        // Transform has no hierarchy here, so parent only records the seat that the camera is
        // attached to.
        Assert.Equal(Players.wheelPosition.transform, Camera.main.transform.parent);
        Assert.DoesNotContain(GameScene.Obstacles(), o => o.transform.position.z > 100);
        Run(1, "space");
        Assert.False(main.WDWDNScreen.activeSelf);
        // The side cube's 10 is kept through the pause.
        Assert.Equal(10, main.score);
        Assert.Equal(200f, Assert.Single(GameScene.Obstacles(), o => o.transform.position.z > 100).transform.position.z);
        Steer("d");
        // In the wheel seat d still steers.
        Assert.Equal(7.5f, BusX);
    }

    [Fact]
    public void TheFollowCameraKeepsItsOffsetFromTheBus()
    {
        Run(1);
        Steer("d");
        Run(1);
        Transform follow_camera = Object.FindObjectsOfType<BusFollow>()[0].transform;
        // With the bus at x 7.5, y 0, z 0, the camera sits 18 above the bus and 27 behind it.
        Assert.Equal(new Vector3(7.5f, 18, -27), follow_camera.position);
    }

    [Fact]
    public void EachSeatSetsTheCamera()
    {
        Run(1, "space");
        Assert.Equal(Players.windshieldPosition.transform.position, Camera.main.transform.position);
        Bump();
        Assert.Equal(Players.wheelPosition.transform, Camera.main.transform.parent);
        Bump();
        Assert.Equal(Players.pedalPosition.transform, Camera.main.transform.parent);
        // Moving the camera away first shows that the return to the windshield sets its position
        // again.
        Camera.main.transform.position = Vector3.zero;
        Bump();
        Assert.Equal("windshield", Players.currentPosition);
        Assert.Equal(Players.windshieldPosition.transform.position, Camera.main.transform.position);
    }

    [Fact]
    public void KeySetsForEachSide()
    {
        Run(1);
        KeyController keys = Object.FindObjectsOfType<KeyController>()[0];
        Assert.Equal(new[] { "q", "w", "e" }, keys.LeftWheelControls());
        Assert.Equal(new[] { "r", "t", "y" }, keys.MiddleWheelControls());
        Assert.Equal(new[] { "u", "i", "o" }, keys.RightWheelControls());
        Assert.Equal(new[] { "a", "s", "d" }, keys.LeftBrakeControls());
        Assert.Equal(new[] { "f", "g", "h" }, keys.MiddleBrakeControls());
        Assert.Equal(new[] { "j", "k", "l" }, keys.RightBrakeControls());
    }

    [Fact]
    public void SetSpeedTakesOnlyANewSpeedWithinItsBounds()
    {
        Run(1, "space");
        CubeController obstacle = GameScene.Obstacles().First().GetComponent<CubeController>();
        // The asserted numbers fit the argument being taken from the current speed: 1.0 − 5 and
        // 0.5 − 0.4 = 0.1 and 0.5 − (−1.6) = 2.1 are refused, while 1.0 − 0.5 = 0.5 and 0.5 −
        // (−1.4) = 1.9 are kept.
        obstacle.SetSpeed(5f);
        Assert.Equal(1.0f, main.generator.bus_speed);
        obstacle.SetSpeed(0.5f);
        Assert.Equal(0.5f, main.generator.bus_speed);
        obstacle.SetSpeed(0.4f);
        Assert.Equal(0.5f, main.generator.bus_speed);
        obstacle.SetSpeed(-1.6f);
        Assert.Equal(0.5f, main.generator.bus_speed);
        obstacle.SetSpeed(-1.4f);
        Assert.Equal(1.9f, main.generator.bus_speed, 4);
    }

    [Fact]
    public void MainsTriggerRemovesWhatEntersIt()
    {
        Run(1);
        // The cube is placed exactly on Main's box at (4.5, 0, -20); the frame before it lets
        // every script start.
        GameObject cube = Place(main.generator.cube, 4.5f, -20);
        // Its own controller would remove it behind the bus too, so only the trigger may act.
        cube.GetComponent<CubeController>().enabled = false;
        Run(1);
        // Find returns null because destroyed objects leave the list at the end of the frame.
        Assert.Null(GameObject.Find("cube(Clone)"));
        // A removal by the trigger adds nothing to the score.
        Assert.Equal(0, main.score);
    }

    [Fact]
    public void TheEndStateStopsInputAndObstacles()
    {
        Run(1);
        main.SetEndState();
        // 600 frames are longer than the gap between spawns, yet no obstacle comes and space
        // starts no round.
        Run(600, "space");
        Assert.True(main.start_screen.activeSelf);
        Assert.Empty(GameScene.Obstacles());
    }

    [Fact]
    public void BackAtTheStartScreenSpaceStartsARound()
    {
        Run(1, "space");
        main.SetWaitingForStartState();
        Assert.True(main.start_screen.activeSelf);
        Run(1, "space");
        Assert.False(main.start_screen.activeSelf);
        // The first round's obstacle is still there beside the new round's, so the change of state
        // does not clear obstacles.
        Assert.Equal(2, GameScene.Obstacles().Count());
    }
}
