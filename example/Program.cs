// The engine's part: loads the game scene, plays the player's steps given as arguments and prints
// after each one line of what the scene shows.
using System;
using System.Linq;
using admob;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

var scene = new GameScene();
foreach (var arg in args)
{
    // An argument such as "Level=7", with an int after a single '=', sets that saved int before
    // the later steps run; "coins=35" sets the coin count instead. "Level=x" fails the int parse
    // and falls through to Play, which rejects it.
    var pair = arg.Split('=');
    if (pair.Length == 2 && int.TryParse(pair[1], out var value))
    {
        if (pair[0] == "coins")
            CoinManag.coincount = value;
        else
            PlayerPrefs.SetInt(pair[0], value);
        continue;
    }
    // An unknown step ends the run with exit code 1. Lines already printed for earlier steps stay
    // on the output.
    if (!scene.Play(arg))
    {
        Console.Error.WriteLine("usage: [Key=N | coins=N]... [start|win|fail|frame|pause|resume|home|restart|next|steering|unityads|admob]...");
        return 1;
    }
    Console.WriteLine(arg + ": " + Describe());
}
return 0;

string Describe()
{
    var m = scene.manager;
    // Only the first active car is described. Its place is shown as the starting point whose
    // position and rotation both match exactly, so after "start" with Level=7 it reads "Cars[n] at
    // Level7StartingPoint"; otherwise the raw position is shown.
    var car = m.Cars.FirstOrDefault(c => c.activeSelf);
    var at = car == null ? "no car" : car.name + " at " +
        (scene.points.FirstOrDefault(p => p.transform.position == car.transform.position && p.transform.rotation == car.transform.rotation)?.name
         ?? car.transform.position.ToString());
    var follows = m.Cars.FirstOrDefault(c => c.transform == m.RccCamera.GetComponent<RCC_Camera>().playerCar)?.name ?? "nothing";
    // Only levels 1 to 20 are checked. A level counts as done when its "levelN" int is non-zero.
    var levels = Enumerable.Range(1, 20).Where(n => PlayerPrefs.GetInt("level" + n) != 0).Select(n => "level" + n);
    var ads = Admob.Instance();
    return "active [" + string.Join(" ", scene.objects.Where(o => o.activeSelf).Select(o => o.name)) + "]; " + at +
        "; camera follows " + follows + "; skybox " + RenderSettings.skybox?.name +
        "; terrain [" + string.Join(" ", m.trn.terrainData.splatPrototypes.Select(s => s.texture.name)) + "]" +
        "; road " + m.road.GetComponent<MeshRenderer>().material.name + "; timeScale " + Time.timeScale +
        "; scoretxt '" + m.scoretxt.text + "'; Score " + PlayerPrefs.GetInt("Score") + "; done [" + string.Join(" ", levels) + "]" +
        "; scene " + SceneManager.loadedScene + "; LevelSelection.restart " + LevelSelection.restart +
        "; accelerometer " + RCC_Settings.Instance.useAccelerometerForSteering + ", wheel " + RCC_Settings.Instance.useSteeringWheelForSteering +
        "; ads shown: Unity " + Advertisement.shown + ", AdMob " + ads.interstitialsShown + "; banners [" + string.Join(" ", ads.banners) + "]";
}
