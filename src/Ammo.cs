/*
 * Falling ammo pickup: Start gives it a random downward speed, and a trigger hit by a Bullet- or
 * Man-tagged collider destroys it and calls Gun.instance.Reload, unless no FixedUpdate has run
 * yet; it also removes itself once off-screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Ammo : MonoBehaviour
{
    /// <summary>
    /// Stays false until the first physics step, so triggers that fire on the spawn frame are
    /// ignored.
    /// </summary>
    private bool canCollect = false;

    private void FixedUpdate()
    {
        canCollect = true;
    }

    // Start is called before the first frame update
    void Start()
    {
        RandomizeSpeed();
    }

    public void RandomizeSpeed()
    {
        float speed = 5;

        GetComponent<Rigidbody2D>().velocity = new Vector3(0, Random.Range(-speed, -2));
    }

    private void Collect()
    {
        if(!canCollect)
        {
            return;
        }

        Destroy(gameObject);

        Gun.instance.Reload();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Bullet"))
        {
            Debug.Log("Collected!");
            Destroy(other.gameObject);
            Collect();
        }
        else if (other.CompareTag("Man"))
        {
            Debug.Log("Collected!");
            Collect();
            
        }

        Debug.Log("Collision!");
    }

    private void OnBecameInvisible()
    {
        Destroy(this.gameObject);
    }
}
