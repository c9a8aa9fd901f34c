/*
 * Sets up one driving level when the scene starts, then polls static flags to show the
 * end-of-level screens, show ads and save progress. Start reads the "Car" and "Level" PlayerPrefs
 * keys and activates the matching car from Cars. It points the RCC camera at that car, moves it to
 * a level starting point and turns on that level's objectives. For levels 1 to 15 it also swaps
 * the terrain textures, skybox and scenery through the ChangeMaterials methods. Update watches the
 * public static LevelComplete and Levelfail flags, which nothing in this class sets to 1, and
 * switches panels, shows interstitial and banner ads, and records score and completion. The button
 * handlers pause, resume, restart or leave, and each of them except Pause removes the shared
 * "lvlCompltyBan" banner first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using admob;
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// The Inspector fills in one objectives object and one starting point per level. Start
    /// activates only the objectives for the saved level and copies that starting point's position
    /// and rotation onto the chosen car.
    /// </summary>
    public GameObject Level1Objectives;
    public GameObject Level2Objectives;
    public GameObject Level3Objectives;
    public GameObject Level4Objectives;
    public GameObject Level5Objectives;
    public GameObject Level6Objectives;
    public GameObject Level7Objectives;
    public GameObject Level8Objectives;
    public GameObject Level9Objectives;
    public GameObject Level10Objectives;
    public GameObject Level11Objectives;
    public GameObject Level12Objectives;
    public GameObject Level13Objectives;
    public GameObject Level14Objectives;
    public GameObject Level15Objectives;
    public GameObject Level16Objectives;
    public GameObject Level17Objectives;
    public GameObject Level18Objectives;
    public GameObject Level19Objectives;
    public GameObject Level20Objectives;
    public GameObject Level1StartingPoint;
    public GameObject Level2StartingPoint;
    public GameObject Level3StartingPoint;
    public GameObject Level4StartingPoint;
    public GameObject Level5StartingPoint;
    public GameObject Level6StartingPoint;
    public GameObject Level7StartingPoint;
    public GameObject Level8StartingPoint;
    public GameObject Level9StartingPoint;
    public GameObject Level10StartingPoint;
    public GameObject Level11StartingPoint;
    public GameObject Level12StartingPoint;
    public GameObject Level13StartingPoint;
    public GameObject Level14StartingPoint;
    public GameObject Level15StartingPoint;
    public GameObject Level16StartingPoint;
    public GameObject Level17StartingPoint;
    public GameObject Level18StartingPoint;
    public GameObject Level19StartingPoint;
    public GameObject Level20StartingPoint;
    /// <summary>
    /// Each array becomes the whole terrain splat set for one scenery type, with one splat per
    /// texture, in the matching ChangeMaterials method.
    /// </summary>
    public Texture2D[] RockTexture;
    public Texture2D[] SnowTexture;
    public Texture2D[] ForestTexture;
    public Terrain trn;
    public Light dirLight;
    public GameObject road;
    public GameObject Snow;
    public GameObject Rain;
    public GameObject SnowTrees;
    public GameObject GreenTrees;
    public Material roadRock;
    public Material roadsnow;
    public Material roadForest;
    public Material GreenSkyBox;
    public Material SnowSkybox;
    public Material RockSkybox;
    /// <summary>
    /// The saved "Car" value, 0 to 9, is used directly as the index into this array. Start
    /// activates only that entry.
    /// </summary>
    public GameObject[] Cars;
    public GameObject RccCamera;
    public GameObject PausePanel;
    public GameObject PauseBtn;
    public GameObject LevelCompletePanel;
    public GameObject CarControllPanel;
    public Text scoretxt;
    public GameObject levelfailpanel;
    public GameObject[] Achievements;
    public static string hexstring;
    /// <summary>
    /// Stops the medium-rectangle banner from being requested more than once. Update and Pause set
    /// it, and only Resume clears it, so a later pause or end screen can show the banner again.
    /// </summary>
    bool onceAd;
    /// <summary>
    /// Holds the steering mode that SteeringControl cycles through: 0, then 1, then 2, then back to
    /// 0. Because it is static, it is not reset when this scene loads again.
    /// </summary>
    public static int steering = 0;
    /// <summary>
    /// These are end-of-level signals. Update acts when one of them is 1 and sets it back to 0
    /// afterwards. Start clears both so a value left over from an earlier run of the scene does not
    /// end the new level at once.
    /// </summary>
    public static int Levelfail = 0;
    public static int LevelComplete = 0;
    /// <summary>
    /// This is the index of the active car, used to position it. If the saved "Car" value is
    /// outside 0 to 9, no car is activated and i keeps its default of 0.
    /// </summary>
    private int i;
    private int getCar;
    int userscore;
    /// <summary>
    /// Start reads this from "Level" and levelcomplete reads it again.
    /// </summary>
    public static int getLevel = 0;
    /// <summary>
    /// Start sets this to 1. Update handles a failure only while it is 1 and then sets it to 0, so
    /// the failure screen appears at most once per scene load.
    /// </summary>
    public static int counter;
    /// <summary>
    /// Makes sure this scene instance adds the earned coins to the saved "Score" only once.
    /// </summary>
    bool once = false;
    void Start()
    {
        onceAd = false;
        // Time.timeScale is global and survives scene loads. Pause sets it to 0, and Home and
        // Restart load another scene without restoring it, so resetting it here keeps a new level
        // from starting frozen.
        Time.timeScale = 1;
        LevelComplete = 0;
        Levelfail = 0;
        getCar = PlayerPrefs.GetInt("Car");
        counter = 1;
        // Each branch maps the saved value straight to an index. For example, "Car" = 3 activates
        // Cars[3], sets i to 3 and makes the camera follow Cars[3]. An unset key reads as 0, so
        // the first car is the default.
        if (PlayerPrefs.GetInt("Car") == 0)
        {
            Cars[0].SetActive(true);
            i = 0;
            RccCamera.gameObject.GetComponent<RCC_Camera>().playerCar = Cars[0].transform;

        }
        else if (PlayerPrefs.GetInt("Car") == 1)
        {
            Cars[1].SetActive(true);
            i = 1;
            RccCamera.gameObject.GetComponent<RCC_Camera>().playerCar = Cars[1].transform;
        }
        else if (PlayerPrefs.GetInt("Car") == 2)
        {
            Cars[2].SetActive(true);
            i = 2;
            RccCamera.gameObject.GetComponent<RCC_Camera>().playerCar = Cars[2].transform;
        }
        else if (PlayerPrefs.GetInt("Car") == 3)
        {
            Cars[3].SetActive(true);
            i = 3;
            RccCamera.gameObject.GetComponent<RCC_Camera>().playerCar = Cars[3].transform;
        }
        else if (PlayerPrefs.GetInt("Car") == 4)
        {
            Cars[4].SetActive(true);
            i = 4;
            RccCamera.gameObject.GetComponent<RCC_Camera>().playerCar = Cars[4].transform;
        }
        else if (PlayerPrefs.GetInt("Car") == 5)
        {
            Cars[5].SetActive(true);
            i = 5;
            RccCamera.gameObject.GetComponent<RCC_Camera>().playerCar = Cars[5].transform;

        }
        else if (PlayerPrefs.GetInt("Car") == 6)
        {
            Cars[6].SetActive(true);
            i = 6;
            RccCamera.gameObject.GetComponent<RCC_Camera>().playerCar = Cars[6].transform;

        }
        else if (PlayerPrefs.GetInt("Car") == 7)
        {
            Cars[7].SetActive(true);
            i = 7;
            RccCamera.gameObject.GetComponent<RCC_Camera>().playerCar = Cars[7].transform;

        }
        else if (PlayerPrefs.GetInt("Car") == 8)
        {
            Cars[8].SetActive(true);
            i = 8;
            RccCamera.gameObject.GetComponent<RCC_Camera>().playerCar = Cars[8].transform;

        }
        else if (PlayerPrefs.GetInt("Car") == 9)
        {
            Cars[9].SetActive(true);
            i = 9;
            RccCamera.gameObject.GetComponent<RCC_Camera>().playerCar = Cars[9].transform;

        }
        // Levels 1 to 5 use rock scenery, 6 to 10 use snow and 11 to 15 use forest. A value of 0,
        // which is what an unset key gives, or anything above 20 matches no branch. In that case
        // the car stays where the scene placed it, no objectives are turned on and the scenery is
        // unchanged.
        getLevel = PlayerPrefs.GetInt("Level");
        if (getLevel == 1)
        {
            ChangeMaterialsForRocks();

            Cars[i].transform.position = Level1StartingPoint.transform.position;
            Cars[i].transform.rotation = Level1StartingPoint.transform.rotation;
            Level1Objectives.SetActive(true);
        }
        else if (getLevel == 2)
        {
            ChangeMaterialsForRocks();

            Cars[i].transform.position = Level2StartingPoint.transform.position;
            Cars[i].transform.rotation = Level2StartingPoint.transform.rotation;
            Level2Objectives.SetActive(true);
        }
        else if (getLevel == 3)
        {
            ChangeMaterialsForRocks();

            Cars[i].transform.position = Level3StartingPoint.transform.position;
            Cars[i].transform.rotation = Level3StartingPoint.transform.rotation;
            Level3Objectives.SetActive(true);
        }
        else if (getLevel == 4)
        {
            ChangeMaterialsForRocks();

            Cars[i].transform.position = Level4StartingPoint.transform.position;
            Cars[i].transform.rotation = Level4StartingPoint.transform.rotation;
            Level4Objectives.SetActive(true);
        }
        else if (getLevel == 5)
        {
            ChangeMaterialsForRocks();

            Cars[i].transform.position = Level5StartingPoint.transform.position;
            Cars[i].transform.rotation = Level5StartingPoint.transform.rotation;
            Level5Objectives.SetActive(true);
        }
        else if (getLevel == 6)
        {
            ChangeMaterialsForSnow();

            Cars[i].transform.position = Level6StartingPoint.transform.position;
            Cars[i].transform.rotation = Level6StartingPoint.transform.rotation;
            Level6Objectives.SetActive(true);
        }
        else if (getLevel == 7)
        {
            ChangeMaterialsForSnow();

            Cars[i].transform.position = Level7StartingPoint.transform.position;
            Cars[i].transform.rotation = Level7StartingPoint.transform.rotation;
            Level7Objectives.SetActive(true);
        }
        else if (getLevel == 8)
        {
            ChangeMaterialsForSnow();

            Cars[i].transform.position = Level8StartingPoint.transform.position;
            Cars[i].transform.rotation = Level8StartingPoint.transform.rotation;
            Level8Objectives.SetActive(true);
        }
        else if (getLevel == 9)
        {
            ChangeMaterialsForSnow();

            Cars[i].transform.position = Level9StartingPoint.transform.position;
            Cars[i].transform.rotation = Level9StartingPoint.transform.rotation;
            Level9Objectives.SetActive(true);
        }
        else if (getLevel == 10)
        {
            ChangeMaterialsForSnow();

            Cars[i].transform.position = Level10StartingPoint.transform.position;
            Cars[i].transform.rotation = Level10StartingPoint.transform.rotation;
            Level10Objectives.SetActive(true);
        }
        else if (getLevel == 11)
        {
            ChangeMaterialsForForest();

            Cars[i].transform.position = Level11StartingPoint.transform.position;
            Cars[i].transform.rotation = Level11StartingPoint.transform.rotation;
            Level11Objectives.SetActive(true);
        }
        else if (getLevel == 12)
        {
            ChangeMaterialsForForest();

            Cars[i].transform.position = Level12StartingPoint.transform.position;
            Cars[i].transform.rotation = Level12StartingPoint.transform.rotation;
            Level12Objectives.SetActive(true);
        }
        else if (getLevel == 13)
        {
            ChangeMaterialsForForest();

            Cars[i].transform.position = Level13StartingPoint.transform.position;
            Cars[i].transform.rotation = Level13StartingPoint.transform.rotation;
            Level13Objectives.SetActive(true);
        }
        else if (getLevel == 14)
        {
            ChangeMaterialsForForest();

            Cars[i].transform.position = Level14StartingPoint.transform.position;
            Cars[i].transform.rotation = Level14StartingPoint.transform.rotation;
            Level14Objectives.SetActive(true);
        }
        else if (getLevel == 15)
        {
            ChangeMaterialsForForest();

            Cars[i].transform.position = Level15StartingPoint.transform.position;
            Cars[i].transform.rotation = Level15StartingPoint.transform.rotation;
            Level15Objectives.SetActive(true);
        }
        else if (getLevel == 16)
        {
   

            // Levels 16 to 20 call no scenery method, so the terrain and skybox stay as the scene
            // has them. They reuse other levels' points and objectives: 16 uses level 11, 17 uses
            // 19, 18 uses 13, 19 uses 15 and 20 uses its own.
            Cars[i].transform.position = Level11StartingPoint.transform.position;
            Cars[i].transform.rotation = Level11StartingPoint.transform.rotation;
            Level11Objectives.SetActive(true);
        }
        else if (getLevel == 17)
        {
    

            Cars[i].transform.position = Level19StartingPoint.transform.position;
            Cars[i].transform.rotation = Level19StartingPoint.transform.rotation;
            Level19Objectives.SetActive(true);
        }
        else if (getLevel == 18)
        {
         

            Cars[i].transform.position = Level13StartingPoint.transform.position;
            Cars[i].transform.rotation = Level13StartingPoint.transform.rotation;
            Level13Objectives.SetActive(true);
        }
        else if (getLevel == 19)
        {
    

            Cars[i].transform.position = Level15StartingPoint.transform.position;
            Cars[i].transform.rotation = Level15StartingPoint.transform.rotation;
            Level15Objectives.SetActive(true);
        }
        else if (getLevel == 20)
        {
  

            Cars[i].transform.position = Level20StartingPoint.transform.position;
            Cars[i].transform.rotation = Level20StartingPoint.transform.rotation;
            Level20Objectives.SetActive(true);
        }

    }
    /// <summary>
    /// Update checks completion first. A failure is only looked at on frames where LevelComplete is
    /// not 1.
    /// </summary>
    private void Update()
    {
        if (LevelComplete == 1)
        {
            // Unity Ads are tried first. The AdMob interstitial is shown only when no Unity ad is
            // ready, and loadInterstitial then requests the next one so a later call can find it
            // ready.
            if (Advertisement.IsReady())
            {
                Advertisement.Show();
            }
            else if (admob.Admob.Instance().isInterstitialReady())
            {
                admob.Admob.Instance().showInterstitial();
                admob.Admob.Instance().loadInterstitial();
            }
            if (!onceAd)
            {
                // The banner is identified by the name "lvlCompltyBan". Home, Restart, Resume and
                // NextLevel remove it by that same name.
                admob.Admob.Instance().showBannerRelative(admob.AdSize.MediumRectangle, admob.AdPosition.BOTTOM_LEFT,0, "lvlCompltyBan");
                onceAd = true;
            }
            // The coin count from CoinManag is shown and added to the stored total once. For
            // example, with a saved Score of 500 and 120 coins, the text reads "120" and Score
            // becomes 620.
            userscore = CoinManag.coincount;
            CarControllPanel.SetActive(false);
            LevelCompletePanel.SetActive(true);
            if (!once)
            {
                scoretxt.text = "" + userscore;
                PlayerPrefs.SetInt("Score", PlayerPrefs.GetInt("Score") + userscore);
                print(PlayerPrefs.GetInt("Score"));
                once = true;
            }
            // Progress is saved in the same frame the panel appears. LevelComplete is then reset,
            // so this whole branch runs again only if the flag is set to 1 again.
            levelcomplete();
            PauseBtn.SetActive(false);
            LevelComplete = 0;
        }
        else if (counter == 1)
        {
            if (Levelfail == 1)
            {
                if (Advertisement.IsReady())
                {
                    Advertisement.Show();
                }
                else if (admob.Admob.Instance().isInterstitialReady())
                {
                    admob.Admob.Instance().showInterstitial();
                    admob.Admob.Instance().loadInterstitial();
                }
                if (!onceAd)
                {
                    admob.Admob.Instance().showBannerRelative(admob.AdSize.MediumRectangle, admob.AdPosition.BOTTOM_LEFT, 0, "lvlCompltyBan");
                    onceAd = true;
                }
                CarControllPanel.SetActive(false);
                levelfailpanel.SetActive(true);
                PauseBtn.SetActive(false);
                // Setting counter to 0 makes this failure branch unreachable until Start runs in a
                // fresh scene load.
                counter = 0;
                Levelfail = 0;
            }
        }
    }
    /// <summary>
    /// Pause tries AdMob first and Unity Ads second, the reverse of Update. A zero timeScale
    /// freezes time-based updates and physics until Resume sets it back to 1.
    /// </summary>
    public void Pause()
    {
        if (admob.Admob.Instance().isInterstitialReady())
        {
            admob.Admob.Instance().showInterstitial();
            admob.Admob.Instance().loadInterstitial();
        }
        else if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
        Time.timeScale = 0;
        PausePanel.SetActive(true);
        if (!onceAd)
        {
            admob.Admob.Instance().showBannerRelative(admob.AdSize.MediumRectangle, admob.AdPosition.BOTTOM_LEFT, 0, "lvlCompltyBan");
            onceAd = true;
        }

    }
    public void Home()
    {
        // The banner is removed before the scene changes, and an interstitial may be shown on the
        // way out.
        admob.Admob.Instance().removeBanner("lvlCompltyBan");
        if (admob.Admob.Instance().isInterstitialReady())
        {
            admob.Admob.Instance().showInterstitial();
            admob.Admob.Instance().loadInterstitial();
        }
        SceneManager.LoadScene("MainMenu");

    }
    public void Restart()
    {
        admob.Admob.Instance().removeBanner("lvlCompltyBan");
        // Sets a static flag on LevelSelection before that scene loads.
        LevelSelection.restart = 1;
        SceneManager.LoadScene("LevelSelection");

    }
    public void Resume()
    {
        // Clearing onceAd together with removing the banner lets the next Pause or end screen
        // request the banner again.
        onceAd = false;
        admob.Admob.Instance().removeBanner("lvlCompltyBan");
        Time.timeScale = 1;
        PausePanel.SetActive(false);

    }
    /// <summary>
    /// Loads the level selection scene without setting LevelSelection.restart. The saved "Level"
    /// key is not changed here.
    /// </summary>
    public void NextLevel()
    {
        admob.Admob.Instance().removeBanner("lvlCompltyBan");
        if (admob.Admob.Instance().isInterstitialReady())
        {
            admob.Admob.Instance().showInterstitial();
            admob.Admob.Instance().loadInterstitial();
        }
        SceneManager.LoadScene("LevelSelection");
    }
    /// <summary>
    /// Marks the saved level as finished by setting the key "level" plus its number to 1. For
    /// example, level 7 sets "level7". Levels outside 1 to 20 write nothing. The method reads
    /// "Level" again instead of trusting the static getLevel.
    /// </summary>
    public void levelcomplete()    {

        getLevel = PlayerPrefs.GetInt("Level");
        if (getLevel == 1)
        {
            PlayerPrefs.SetInt("level1", 1);
        }
        else if (getLevel == 2)
        {
            PlayerPrefs.SetInt("level2", 1);
        }
        else if (getLevel == 3)
        {
            PlayerPrefs.SetInt("level3", 1);
        }
        else if (getLevel == 4)
        {
            PlayerPrefs.SetInt("level4", 1);
        }
        else if (getLevel == 5)
        {
            PlayerPrefs.SetInt("level5", 1);
        }
        else if (getLevel == 6)
        {
            PlayerPrefs.SetInt("level6", 1);
        }
        else if (getLevel == 7)
        {
            PlayerPrefs.SetInt("level7", 1);
        }
        else if (getLevel == 8)
        {
            PlayerPrefs.SetInt("level8", 1);
        }
        else if (getLevel == 9)
        {
            PlayerPrefs.SetInt("level9", 1);
        }
        else if (getLevel == 10)
        {
            PlayerPrefs.SetInt("level10", 1);
        }
        else if (getLevel == 11)
        {
            PlayerPrefs.SetInt("level11", 1);
        }
        else if (getLevel == 12)
        {
            PlayerPrefs.SetInt("level12", 1);
        }
        else if (getLevel == 13)
        {
            PlayerPrefs.SetInt("level13", 1);
        }
        else if (getLevel == 14)
        {
            PlayerPrefs.SetInt("level14", 1);
        }
        else if (getLevel == 15)
        {
            PlayerPrefs.SetInt("level15", 1);
        }
        else if (getLevel == 16)
        {
            PlayerPrefs.SetInt("level16", 1);
        }
        else if (getLevel == 17)
        {
            PlayerPrefs.SetInt("level17", 1);
        }
        else if (getLevel == 18)
        {
            PlayerPrefs.SetInt("level18", 1);
        }
        else if (getLevel == 19)
        {
            PlayerPrefs.SetInt("level19", 1);
        }
        else if (getLevel == 20)
        {
            PlayerPrefs.SetInt("level20", 1);
        }
    }
    /// <summary>
    /// Each call moves to the next steering mode. From 0 it enables the accelerometer, from 1 it
    /// enables the steering wheel, and from 2 it turns both off and returns to 0. So three calls
    /// starting at 0 give accelerometer, then wheel, then neither.
    /// </summary>
    public void SteeringControl()
    {
        if (steering == 0)
        {
            RCC_Settings.Instance.useAccelerometerForSteering = true;
            RCC_Settings.Instance.useSteeringWheelForSteering = false;
            steering++;
        }
        else if (steering == 1)
        {
            RCC_Settings.Instance.useSteeringWheelForSteering = true;
            RCC_Settings.Instance.useAccelerometerForSteering = false;
            steering++;
        }
        else if (steering == 2)
        {
            RCC_Settings.Instance.useSteeringWheelForSteering = false;
            RCC_Settings.Instance.useAccelerometerForSteering = false;
            steering = 0;
        }
    }
    /// <summary>
    /// Every scenery method puts each texture of its array (RockTexture, SnowTexture or
    /// ForestTexture) on the terrain, one splat a texture. An empty array assigns an empty splat
    /// set to the terrain.
    /// </summary>
    public void ChangeMaterialsForRocks()
    {                      // for rock

        // The splat array is the same length as the texture array, and splat i gets texture i.
        SplatPrototype[] splats = new SplatPrototype[RockTexture.Length];
        for (int i = 0; i < RockTexture.Length; i++)
        {

            splats[i] = new SplatPrototype();
            splats[i].texture = RockTexture[i];
        }

        // This assignment replaces the terrain's whole splat set rather than adding to it.
        trn.terrainData.splatPrototypes = splats;      
        // Only the terrain and skybox change for rock. The road material and the weather and tree
        // objects keep their scene settings.
        RenderSettings.skybox = RockSkybox;
    }
    public void ChangeMaterialsForSnow()
    {   // for Snow

        SplatPrototype[] splats = new SplatPrototype[SnowTexture.Length];
        for (int i = 0; i < SnowTexture.Length; i++)
        {
            splats[i] = new SplatPrototype();
            splats[i].texture = SnowTexture[i];
        }

        trn.terrainData.splatPrototypes = splats;       
        RenderSettings.skybox = SnowSkybox;
        // Besides the terrain and sky, the snow scenery swaps the road material and turns on the
        // snow and snow-tree objects. Nothing here turns them off again, and Start calls at most
        // one scenery method.
        road.GetComponent<MeshRenderer>().material = roadsnow;
        Snow.SetActive(true);
        SnowTrees.SetActive(true);
    }
    public void ChangeMaterialsForForest()
    {// for Forest
        
        SplatPrototype[] splats = new SplatPrototype[ForestTexture.Length];
        for (int i = 0; i < ForestTexture.Length; i++)
        {
            splats[i] = new SplatPrototype();
            splats[i].texture = ForestTexture[i];
        }

        trn.terrainData.splatPrototypes = splats;
        RenderSettings.skybox = GreenSkyBox;
        // The forest scenery uses the forest road material and turns on the rain and green-tree
        // objects instead of the snow ones.
        road.GetComponent<MeshRenderer>().material = roadForest;
        Rain.SetActive(true);
        GreenTrees.SetActive(true);
    }
}
