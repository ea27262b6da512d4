using UnityEngine;

/// <summary>
/// The player (tagged "Player"). Takes the enemies' hits, arms one punch or kick swing per button
/// press, and completes the level at the save place (a trigger tagged "Finish").
/// </summary>
public class PlayerController : MonoBehaviour
{
    public int currentHealth;
    // One swing lasts about half a second.
    public float swingTime = 0.5f;

    private bool isPunching, isKicking;
    private float swingTimeLeft;

    void Awake()
    {
        this.currentHealth = Constants.playerHealthPerLevel[Constants.currentLevel];
    }

    void Update()
    {
        if (this.swingTimeLeft > 0)
        {
            this.swingTimeLeft -= Time.deltaTime;
            if (this.swingTimeLeft <= 0)
            {
                this.setHitDisable();
            }
        }
    }

    // Returns true when the hit killed the player; the level then fails.
    public bool getEnemyHit(int pWeaponPower)
    {
        this.currentHealth -= pWeaponPower;
        Debug.Log("Player health " + this.currentHealth);
        if (this.currentHealth <= 0)
        {
            Constants.Level_Playing_State = false;
            Constants.Level_Failed_State = true;
            return true;
        }
        return false;
    }

    public int getCurrentPlayerWeaponPower()
    {
        return Constants.playerWeaponPower[Constants.currentWeapon];
    }

    public void punchButton()
    {
        this.isPunching = true;
        this.swingTimeLeft = this.swingTime;
    }

    public void kickButton()
    {
        this.isKicking = true;
        this.swingTimeLeft = this.swingTime;
    }

    public bool isHittingToEnemyWithPunch()
    {
        return this.isPunching;
    }

    public bool isHittingToEnemyWithLeg()
    {
        return this.isKicking;
    }

    public void setHitDisable()
    {
        this.isPunching = false;
        this.isKicking = false;
        this.swingTimeLeft = 0;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Finish" && Constants.Level_Playing_State)
        {
            Constants.Level_Completed_State = true;
            Constants.Level_Playing_State = false;
        }
    }
}
