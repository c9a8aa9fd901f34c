using System.Collections.Generic;
using System.Reflection;
using admob;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

/// <summary>
/// The engine's part: the game scene's objects, each named after the GameManager field that the
/// Inspector points at it, and the messages the engine sends to GameManager. The example and the
/// tests both load the scene from here.
/// </summary>
public class GameScene
{
    public readonly GameManager manager = new GameManager();
    /// <summary>The objects that GameManager shows and hides.</summary>
    public readonly List<GameObject> objects = new List<GameObject>();
    public readonly List<GameObject> points = new List<GameObject>();

    public GameScene()
    {
        manager.Cars = new GameObject[10];
        for (int n = 0; n < 10; n++)
            manager.Cars[n] = Add("Cars[" + n + "]", false);
        for (int n = 1; n <= 20; n++)
        {
            var point = new GameObject("Level" + n + "StartingPoint");
            point.transform.position = new Vector3(n * 100, 0, n * 10);
            point.transform.rotation = new Quaternion(0, n / 20f, 0, 1);
            points.Add(point);
            Set(point.name, point);
            Set("Level" + n + "Objectives", Add("Level" + n + "Objectives", false));
        }
        foreach (var name in new[] { "RockTexture", "SnowTexture", "ForestTexture" })
            Set(name, new[] { new Texture2D { name = name + "[0]" }, new Texture2D { name = name + "[1]" } });
        foreach (var name in new[] { "roadRock", "roadsnow", "roadForest", "GreenSkyBox", "SnowSkybox", "RockSkybox" })
            Set(name, new Material { name = name });
        foreach (var name in new[] { "Snow", "Rain", "SnowTrees", "GreenTrees", "PausePanel", "LevelCompletePanel", "levelfailpanel" })
            Set(name, Add(name, false));
        foreach (var name in new[] { "CarControllPanel", "PauseBtn" })
            Set(name, Add(name, true));
        manager.trn = new Terrain { terrainData = new TerrainData() };
        manager.road = new GameObject("road");
        manager.road.AddComponent<MeshRenderer>().material = manager.roadRock;
        manager.RccCamera = new GameObject("RccCamera");
        manager.RccCamera.AddComponent<RCC_Camera>();
        manager.scoretxt = new Text();
    }

    GameObject Add(string name, bool active)
    {
        var gameObject = new GameObject(name);
        gameObject.SetActive(active);
        objects.Add(gameObject);
        return gameObject;
    }

    void Set(string field, object value) => typeof(GameManager).GetField(field).SetValue(manager, value);

    /// <summary>Calls a GameManager method by name, private or public, as the engine does.</summary>
    public void Send(string method) =>
        typeof(GameManager).GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(manager, null);

    /// <summary>Plays one of the player's steps; false for a word that is none.</summary>
    public bool Play(string step)
    {
        switch (step)
        {
            case "start": Send("Start"); break;
            case "win": GameManager.LevelComplete = 1; Send("Update"); break;
            case "fail": GameManager.Levelfail = 1; Send("Update"); break;
            case "frame": Send("Update"); break;
            case "pause": Send("Pause"); break;
            case "resume": Send("Resume"); break;
            case "home": Send("Home"); break;
            case "restart": Send("Restart"); break;
            case "next": Send("NextLevel"); break;
            case "steering": Send("SteeringControl"); break;
            case "unityads": Advertisement.ready = true; break;
            case "admob": Admob.Instance().loadInterstitial(); break;
            default: return false;
        }
        return true;
    }
}
