/*
 * Asset holding a player's display name, colour and key bindings; Sniper and Trencher copy these
 * in their Start. Both actions default to Space.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Player", menuName = "Players/Player")]
public class Player : ScriptableObject
{   [Header("Stats")]
    public string name = "New Player";
    public Color label = Color.green;

    [Header("keyboard Command")]
    public KeyCode up =  KeyCode.W;
    public KeyCode left = KeyCode.A;
    public KeyCode down = KeyCode.S;
    public KeyCode right = KeyCode.D;
    public KeyCode actionOne = KeyCode.Space;
    public KeyCode actionTwo = KeyCode.Space;
}
