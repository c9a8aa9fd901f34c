using UnityEngine;
public class LevelSelection : MonoBehaviour
{
    // Set to 1 by GameManager.Restart before this scene loads.
    public static int restart;
}
