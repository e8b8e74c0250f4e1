/*
 * Falling bomb with random speed and size: a Bullet-tagged hit destroys the bullet and the bomb, a
 * Man-tagged hit loads the MainMenu scene, and leaving the screen destroys it, though destruction
 * waits until a FixedUpdate has run.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Bomb : MonoBehaviour
{
    // Start is called before the first frame update
    private bool canExplode = false;

    void Start()
    {
        RandomizeSpeed();
        RandomizeSize();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void FixedUpdate()
    {
        canExplode = true;
    }

    [SerializeField] private float size = 1;

    private void RandomizeSize()
    {
        // Scale factor between 0.5 and 3; this local shadows the field, which Resize then sets.
        float size = Random.Range(0.5f, 3);
        Resize(size);
    }

    public void Resize(float newSize)
    {
        size = newSize;
        Resize();
    }

    public void Resize()
    {
        transform.localScale = Vector3.one * size;
    }


    public void RandomizeSpeed()
    {
        float speed = 8;

        // Downward velocity between 4 and 8 units per second, e.g. Random.Range(-8, -4) might give
        // -6.3.
        GetComponent<Rigidbody2D>().velocity = new Vector3(0, Random.Range(-speed, -4));
    }

    private void Explode()
    {
        if (!canExplode)
        {
            return;
        }

        Destroy(gameObject);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Bullet"))
        {
            Debug.Log("Explode!");
            Destroy(other.gameObject);
            Explode();
        }
        else if (other.CompareTag("Man"))
        {
            Debug.Log("Dead!");
            LoadMainMenu();
        }

        Debug.Log("Collision!");
    }

    private void OnBecameInvisible()
    {
        Explode();
    }

    public void LoadMainMenu()
    {
        SceneManager.LoadScene("MainMenu");
    }
}
