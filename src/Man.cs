/*
 * Player character: PlayerInputHandler drives its Rigidbody2D through Move and fires its Gun
 * through ShootGun; it also keeps a private score counter.
 */
using UnityEngine;

public class Man : MonoBehaviour
{
    private Rigidbody2D rb;

    [SerializeField] private float manSpeed = 6;

    [Header("Weapons")]
    [SerializeField] private Gun gun;

    private int score = 0;

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Move(Vector3 movement)
    {
        // Replaces the whole velocity, so y is zeroed; e.g. (1,0,0) gives (6,0) at the default
        // speed.
        rb.velocity = movement * manSpeed;
    }

    public void ShootGun()
    {
        gun.Shoot();
    }

    public Gun GetGun()
    {
        return gun;
    }

    public void AddScore()
    {
        score++;
    }

    public int GetScore()
    {
        return score;
    }
}
