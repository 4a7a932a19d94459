/*
 * Holds the player's life, experience and equipment and ties them to the PlayerController. Damage
 * and death request Hit or Die actions, and weapon changes set the attack action's activation
 * distance. Dropped equipment returns to the world from a pool as a pickup. Start parents all
 * weapons and shields to their link points and equips index 0 of each, so both arrays need at
 * least one entry. Update handles revival, dust and the weapon trail, and OnGUI draws the life and
 * experience bars.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerParameters : MonoBehaviour
{
    public int life;

    public int exp;

    public GameObject bloodParticles;

    public DemonstratePickup pickupDemonstration;

    public ParticleSystem dust;

    public Weapon[] weapons;

    public Transform weaponLinkPoint;

    public GameObject[] shields;

    public Transform shieldLinkPoint;

    public PoolManager equipmentPool;

    public int lifePickupDemoID;

    public Texture guiBGTexture;

    public Texture lifeBarTexture;

    public Texture expBarTexture;

    private float currentLife;

    private PlayerController playerController; // link to the playerController

    private InputManager inputManager;

    private int currentWeapon;

    private int currentShield;

    /// <summary>
    /// Cached index of the Attack action in the controller's action list, set in Start.
    /// </summary>
    private int attackActionIndex;

    public virtual void Heal(int amount)
    {
        this.currentLife += amount;
        this.pickupDemonstration.Show(this.lifePickupDemoID);
    }

    public virtual void IncEXP(int amount)
    {
        this.exp += amount;
    }

    public virtual void ChangeWeapon(int weaponID)
    {
        if (this.currentWeapon != weaponID)
        {
            this.pickupDemonstration.Show(weaponID);
        }

        // The old weapon is hidden before the pool lookup, and weapon 0 is never dropped, so the
        // starting weapon stays with the player.
        this.weapons[this.currentWeapon].gameObject.SetActive(false);

        if (this.currentWeapon != 0)
        {
            // The pool object is found by the weapon's name, then placed at the player's position
            // and tagged "pickup".
            GameObject equipment = this.equipmentPool.GetObjectByName(this.weapons[this.currentWeapon].gameObject.name);

            if (equipment)
            {
                equipment.transform.position = this.transform.position;
                equipment.tag = "pickup";
            }
        }

        this.currentWeapon = weaponID;
        // The attack now triggers from the new weapon's reach; a weapon with attackDistance 1.5
        // makes the player attack from 1.5 units.
        this.playerController.actions[this.attackActionIndex].activationDistance = this.weapons[weaponID].attackDistance;
        this.weapons[weaponID].gameObject.SetActive(true);
    }

    public virtual void ChangeShield(int shieldID)
    {
        if (this.currentShield != shieldID)
        {
            // Shield demo indices are offset by 3 from the shield ID, so shield 1 shows pickup 4.
            this.pickupDemonstration.Show(shieldID + 3);
        }

        this.shields[this.currentShield].gameObject.SetActive(false);

        if (this.currentShield != 0)
        {
            GameObject equipment = this.equipmentPool.GetObjectByName(this.shields[this.currentShield].gameObject.name);

            if (equipment)
            {
                equipment.transform.position = this.transform.position;
                equipment.tag = "pickup";
            }
        }

        this.currentShield = shieldID;
        this.shields[shieldID].gameObject.SetActive(true);
    }

    public virtual void Start()
    {
        Time.timeScale = 1;

        if (!this.inputManager)
        {
            this.playerController = (PlayerController)this.gameObject.GetComponent(typeof(PlayerController));
        }

        this.inputManager = this.playerController.inputManager;
        this.currentLife = this.life;

        if (this.weapons.Length > 0)
        {
            for (int i = 0; i < this.weapons.Length; i++)
            {
                this.weapons[i].transform.parent = this.weaponLinkPoint;
                this.weapons[i].gameObject.SetActive(false);
            }
        }

        if (this.shields.Length > 0)
        {
            for (int i = 0; i < this.shields.Length; i++)
            {
                this.shields[i].transform.parent = this.shieldLinkPoint;
                this.shields[i].gameObject.SetActive(false);
            }
        }

        this.attackActionIndex = this.playerController.GetActionIndexByID(ActionTypes.Attack);
        // Start equips weapon 0 directly rather than through ChangeWeapon, so no pickup screen
        // appears. ChangeShield(0) shows nothing either, because the IDs already match.
        this.currentWeapon = 0;
        this.playerController.actions[this.attackActionIndex].activationDistance = this.weapons[0].attackDistance;
        this.weapons[0].gameObject.SetActive(true);
        this.ChangeShield(0);
    }

    public virtual void Update()
    {
        if (this.currentLife <= 0)
        {
            if (this.playerController.enabled)
            {
                this.playerController.RequestActionByID(ActionTypes.Die);
            }

            // While dead, revival needs any button plus buttonsControl[2] pressed. It restores
            // full life, the "Player" tag and the controller, then returns to Idle.
            if (this.inputManager && this.inputManager.isAnyButtonPressed() && this.inputManager.buttonsControl[2].isPressed())
            {
                this.currentLife = this.life;
                this.gameObject.tag = "Player";
                this.playerController.enabled = true;
                this.playerController.RequestActionByID(ActionTypes.Idle);
            }
        }

        if (this.dust)
        {
            if (this.playerController.playerDirector.currentAction.actionType == ActionTypes.Move)
            {
                this.dust.enableEmission = true;
            }
            else
            {
                this.dust.enableEmission = false;
            }
        }

        // The trail follows the director's current action and is on only while attacking.
        if (this.weapons[this.currentWeapon].gameObject.activeSelf && this.weapons[this.currentWeapon].weaponTrail)
        {
            if (this.playerController.playerDirector.currentAction.actionType == ActionTypes.Attack)
            {
                this.weapons[this.currentWeapon].weaponTrail.SetActive(true);
            }
            else
            {
                this.weapons[this.currentWeapon].weaponTrail.SetActive(false);
            }
        }
    }

    public virtual void OnGUI()
    {
        GUI.DrawTexture(new Rect(0, 2, 256, 100), this.guiBGTexture);
        // Bar widths scale with the values: 50 life draws a 100-pixel bar, and 30 exp draws a
        // 30-pixel bar.
        GUI.DrawTexture(new Rect(68, 31, this.currentLife * 2, 8), this.lifeBarTexture);
        GUI.DrawTexture(new Rect(68, 49, this.exp, 8), this.expBarTexture);
        GUI.Label(new Rect(22, 25, 100, 20), "LIFE:  ");
        GUI.Label(new Rect(22, 45, 100, 20), "EXP:  ");
    }

    public virtual void ApplyDamage(float amount)
    {
        // Damage at or above the remaining life kills the player; for example, 10 life and 10
        // damage sets life to 0, clears the "Player" tag and requests Die.
        if (this.currentLife > amount)
        {
            // The shield ID reduces damage by integer division by 2: shield 3 takes 1 off, so 8
            // damage removes 7 life, and shields 0 and 1 give no reduction.
            this.currentLife -= amount - (this.currentShield / 2);
            this.playerController.RequestActionByID(ActionTypes.Hit);
        }
        else
        {
            this.currentLife = 0;
            this.gameObject.tag = "Untagged";
            this.playerController.RequestActionByID(ActionTypes.Die);
        }

        this.bloodParticles.SetActive(true);
    }
}
