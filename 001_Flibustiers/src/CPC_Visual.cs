/*
 * Serializable holder of four colours, defaulting to green, gray, white and yellow.
 */
using UnityEngine;

[System.Serializable]
public class CPC_Visual {
    public Color pathColor = Color.green;
    public Color inactivePathColor = Color.gray;
    public Color frustrumColor = Color.white;
    public Color handleColor = Color.yellow;
}
