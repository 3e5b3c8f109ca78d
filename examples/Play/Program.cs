// The start: the engine's part for one round in wave mode. It builds the objects the scripts look
// up or are wired to, then plays typed commands (left, right, wait, quit), one second of frames each.
using System;
using _Scripts;
using UnityEngine;
using UnityEngine.UI;

SaveAndLoad.LoadAll();
new GameObject("EventSystem", typeof(AudioSource), typeof(AudioSource), typeof(AudioSource));
new GameObject("GlobalSpeeds", typeof(GlobalSpeeds));
var scoring = new GameObject("GameScoring", typeof(GameScoring)).GetComponent<GameScoring>();

var ship = new GameObject("Ship", typeof(AudioSource), typeof(SphereCollider));
var sideways = ship.AddComponent<MoveSideways>();

var scoreText = new GameObject("Score", typeof(RectTransform), typeof(Text)).GetComponent<Text>();
scoreText.text = "0";
var waveNo = new GameObject("WaveNo", typeof(RectTransform), typeof(Text));
var bannerObject = new GameObject("WaveBanner", typeof(RectTransform), typeof(Text), typeof(CanvasGroup));
bannerObject.SetActive(false);
var banner = bannerObject.AddComponent<WaveBanner>()
    .Set("waveBannerCanvasGroup", new GameObject("WaveBannerGroup", typeof(CanvasGroup)).GetComponent<CanvasGroup>())
    .Set("waveLabel", new GameObject("WaveLabel", typeof(RectTransform)).GetComponent<RectTransform>())
    .Set("waveNo", (RectTransform)waveNo.transform)
    .Set("waveNoT", waveNo.GetComponent<Text>());
bannerObject.SetActive(true);

// Placeholders that fly toward the ship; the spawner keeps them inactive until it places them.
GameObject Flying(string name, string tag = "Untagged")
{
    var o = new GameObject(name, typeof(SphereCollider), typeof(MoveForward)) { tag = tag };
    o.transform.position = new Vector3(0, 0, 100);
    o.SetActive(false);
    return o;
}
// The marker spans the three lanes, halfway to the ship at first; its collider sits behind it, so a
// row spawned just before the spawner places it is not caught.
var marker = Flying("WaveMarker");
marker.GetComponent<SphereCollider>().radius = 6f;
marker.GetComponent<SphereCollider>().center = new Vector3(0, 0, 7);
marker.transform.position = new Vector3(0, 0, 50);
marker.AddComponent<WaveMarker>().Set("gameScoring", scoring).Set("scoreText", scoreText).Set("waveBanner", banner);

var spawnerObject = new GameObject("Spawner");
spawnerObject.transform.position = new Vector3(0, 0, 100);
spawnerObject.SetActive(false);
spawnerObject.AddComponent<WaveSurvivalSpawnSystem>()
    .Set("asteroid", new[] { Flying("Asteroid", "Asteroid") })
    .Set("shieldPowerUp", Flying("ShieldPowerUp"))
    .Set("bumperPowerUp", Flying("BumperPowerUp"))
    .Set("matterPowerUp", Flying("MatterPowerUp"))
    .Set("waveMarker", marker)
    .Set("matterGem", Flying("MatterGem"));
spawnerObject.SetActive(true);

Host.Step();
string line;
while ((line = Console.ReadLine()) != null)
{
    string command = line.Trim().ToLowerInvariant();
    if (command == "quit") break;
    if (command == "left") sideways.TouchLeft();
    else if (command == "right") sideways.TouchRight();
    else if (command != "wait") { Console.WriteLine("commands: left, right, wait, quit"); continue; }
    Host.Run(1f);
    Console.WriteLine($"ship x: {ship.transform.position.x:0}  score: {scoreText.text}");
}
