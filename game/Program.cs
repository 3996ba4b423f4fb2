// The start: does the Unity player's part. It builds the scene, then runs one step for each line
// of standard input: its words are the keys held (space, a, d, q, e), and a number among them is
// how many frames the step lasts (1 by default). After each step it prints what a player sees.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Main main = GameScene.Build();
PlayerManager players = GameObject.FindGameObjectWithTag("PlayerManager").GetComponent<PlayerManager>();
GameObject[] screens = { main.start_screen, main.WDWDNScreen, main.game_over_screen, main.space_bar_image };
int frame = 0;
string line;
while ((line = System.Console.ReadLine()) != null)
{
    int frames = 1;
    List<string> keys = new List<string>();
    foreach (string word in line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries))
    {
        if (int.TryParse(word, out int count))
        {
            frames = count;
        }
        else
        {
            keys.Add(word);
        }
    }
    for (int i = 0; i < frames; i++, frame++)
    {
        PlayerLoop.RunFrame(keys);
    }
    System.Console.WriteLine(
        $"frame {frame} | shown: {string.Join(" ", screens.Where(s => s.activeSelf).Select(s => s.name).DefaultIfEmpty("none"))}"
        + $" | text: {main.game_over_text.text} | seat: {players.currentPosition}"
        + $" | bus x: {main.bus.transform.position.x:0.0#} | speed: {main.generator.bus_speed:0.0#} | score: {main.score}"
        + $" | obstacles: {string.Join(" ", GameScene.Obstacles().Select(o => $"{o.name} x {o.transform.position.x:0.0#} z {o.transform.position.z:0.0#}"))}");
}
