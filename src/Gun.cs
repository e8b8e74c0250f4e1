/*
 * Singleton gun that spawns upward-moving bullets while ammo remains, plays a pitch-randomised
 * shot sound, and refills five rounds per Reload up to 20.
 */
using UnityEngine;

public class Gun : MonoBehaviour
{
    public static Gun instance;

    [Header("Prefabs")]
    [SerializeField] private GameObject bulletPrefab;

    [Header("Helpers")]
    [SerializeField] private Transform spawnTransform;
    [SerializeField] private AudioSource audioSource;

    [Header("Config")]
    [SerializeField] private float bulletSpeed = 1;

    [Header("Ammo")]
    [SerializeField] private int maxAmmo = 20;
    [SerializeField] private int currentAmmo = 20;


    private void Awake()
    {
        // Overrides any inspector value of currentAmmo, so every run starts full.
        currentAmmo = maxAmmo;
        instance = this;
    }

    public void Shoot()
    {
        if (currentAmmo < 1)
        {
            return;
        }

        GameObject tempBullet = Instantiate(bulletPrefab, spawnTransform.position, Quaternion.identity);
        tempBullet.GetComponent<Rigidbody2D>().velocity = new Vector3(0, bulletSpeed);

        audioSource.pitch = Random.Range(0.6f, 1.5f);
        audioSource.Play();

        currentAmmo--;

        // Bullets that hit nothing are removed after three seconds.
        Destroy(tempBullet, 3f);
    }

    public void Reload()
    {
        // Adds five but caps at 20: 17 becomes 20, 10 becomes 15.
        if(currentAmmo + 5 > 20)
        {
            currentAmmo = 20;
            return;
        }

        currentAmmo += 5;
    }

    public int GetAmmo()
    {
        return currentAmmo;
    }
}
