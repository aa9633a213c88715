// Runs level 1 on the engine stand-in: frames for a few seconds, then the grenade's contacts as the
// engine's physics would deliver them, and prints what the game shows.
using System;
using UnityEngine;

ScriptManager manager = Level.Build();
void Show(string moment)
{
    Console.WriteLine($"{moment,-18} kills {manager.killStreakText.text}  grenades {manager.grenadeText.text}  missiles {manager.missileText.text}");
}

for (int second = 1; second <= 3; second++)
{
    Engine.Step(0.02f, 50);
    Show($"{second} s");
}

GameObject grenade = GameObject.Find("Grenade");
for (int contact = 0; contact < 15; contact++)
    grenade.SendMessage("OnCollisionEnter", new Collision(GameObject.Find("Enemy")));
Engine.Step(0.02f);
Show("grenade exploded");

Engine.Step(0.02f, 110);
Show("5.2 s");
Console.WriteLine("level complete panel shown: " + manager.levelCompleteContainer.activeSelf);
Console.WriteLine("EasyUnlockedLevels " + PlayerPrefs.GetInt("EasyUnlockedLevels", 1));
