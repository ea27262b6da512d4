using UnityEngine;

/// <summary>
/// Sits on the player's weapon and feet colliders, so an enemy that is touched can reach the player.
/// </summary>
public class WeaponAttack : MonoBehaviour
{
    // The player's GameObject, which holds the PlayerController.
    public GameObject Controller;
}
