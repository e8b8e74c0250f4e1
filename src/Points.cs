/*
 * Falling point pickup: it gets a random downward speed, and a Bullet- or Man-tagged trigger
 * destroys it and adds one to Score.instance once a FixedUpdate has run; off-screen copies destroy
 * themselves.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Points : MonoBehaviour
{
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

        // Destroy is deferred to the end of the frame, so the AddPoint call below still runs.
        Destroy(gameObject);

        Score.instance.AddPoint();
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
