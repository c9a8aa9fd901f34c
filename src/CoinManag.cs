using UnityEngine;
public class CoinManag : MonoBehaviour
{
    // The coins picked up in the level; a win adds them to "Score".
    public static int coincount;
}
