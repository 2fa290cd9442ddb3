/*
 * Holds one weapon's stats, which RangedWeapons reads for range, damage, burst size and fire rate,
 * and plays its firing effects.
 */
using UnityEngine;

public class WeaponScript : MonoBehaviour {

    public int damage;
    public float Weapon_Attack_Range;
    public int attack_Per_Busts;
    public int remainingBurst;
    public float fireRate;
    public bool hasWeapon;
    public GameObject projectile_prefab;
    public AudioClip fireSound;
    public GameObject muzzleFlash;

	// Use this for initialization
	void Start () {
		
	}

    public void Fire()
    {
        // The sound plays only if an AudioSource is present; the muzzle flash is switched on but
        // not off here.
        if (GetComponent<AudioSource>())
        {
            GetComponent<AudioSource>().PlayOneShot(fireSound);
        }

        if (muzzleFlash)
        {
            muzzleFlash.SetActive(true);
        }
    }
}
