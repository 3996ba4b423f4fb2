// Builds in code what the Unity scene holds: the objects named and tagged as the scripts look
// them up, every public field that the scripts read wired, and the prefabs that the generator
// clones. The start and the tests both run the game through it.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class GameScene
{
    public static Main Build()
    {
        PlayerLoop.Reset();
        // Main's own trigger volume sits behind the bus, clear of the bus and of the rails.
        Main main = Box("Main", new Vector3(4.5f, 0, -20), new Vector3(2, 2, 2)).AddComponent<Main>();
        // The bus and an obstacle in its lane overlap once the obstacle is within 3 of z 0, so
        // none can pass at up to 2.5 a frame; boxes 3.0 apart across lanes never overlap.
        main.bus = Box("Bus", Vector3.zero, new Vector3(2, 2, 4));
        main.bus.AddComponent<Rigidbody>();
        main.bus.AddComponent<BusController>().main = main.gameObject;

        main.generator = Make("EnvironmentGenerator", "EnvironmentGenerator").AddComponent<EnvironmentGenerator>();
        main.generator.bus = main.bus;
        main.generator.cube = Prefab("cube", "Untagged", new Vector3(2, 2, 2));
        main.generator.sphere = Prefab("sphere", "Untagged", new Vector3(2, 2, 2));
        main.generator.bump = Prefab("bump", "Bump", new Vector3(2, 2, 2));
        // Rails lie at y -1.9, too low to touch the bus or an obstacle.
        main.generator.guard_rail = Prefab("model_guardRail", "Rail", new Vector3(0.5f, 0.5f, 12));

        PlayerManager players = Make("PlayerManager", "PlayerManager").AddComponent<PlayerManager>();
        players.windshieldPosition = Make("WindshieldPosition", "Untagged", new Vector3(4.5f, 2.5f, 1.8f));
        players.wheelPosition = Make("WheelPosition", "Untagged", new Vector3(3.9f, 1.5f, 1.2f));
        players.pedalPosition = Make("PedalPosition", "Untagged", new Vector3(3.9f, 0.5f, 1.4f));

        Make("Main Camera", "MainCamera").AddComponent<Camera>();
        GameObject follow_camera = Make("Follow Camera");
        follow_camera.AddComponent<Camera>();
        follow_camera.AddComponent<BusFollow>().bus = main.bus;
        Make("KeyController").AddComponent<KeyController>();

        main.start_screen = Make("StartScreen");
        main.WDWDNScreen = Make("WDWDNScreen", active: false);
        main.game_over_screen = Make("GameOverScreen", active: false);
        main.space_bar_image = Make("SpaceBarImage", active: false);
        main.game_over_text = Make("GameOverText").AddComponent<Text>();
        return main;
    }

    // The obstacles in play: every moving object but the rails.
    public static IEnumerable<GameObject> Obstacles()
    {
        return Object.FindObjectsOfType<CubeController>().Select(c => c.gameObject).Where(obj => obj.tag != "Rail");
    }

    static GameObject Make(string name, string tag = "Untagged", Vector3 position = default, bool active = true, bool in_play = true)
    {
        GameObject obj = new GameObject(name, in_play);
        obj.tag = tag;
        obj.transform.position = position;
        obj.SetActive(active);
        return obj;
    }

    static GameObject Box(string name, Vector3 position, Vector3 size)
    {
        GameObject obj = Make(name, "Untagged", position);
        obj.AddComponent<Collider>().size = size;
        return obj;
    }

    // A blank placeholder for the prefab's model: a box that moves, not itself in play.
    static GameObject Prefab(string name, string tag, Vector3 size)
    {
        GameObject prefab = Make(name, tag, in_play: false);
        prefab.AddComponent<Collider>().size = size;
        prefab.AddComponent<CubeController>();
        return prefab;
    }
}
