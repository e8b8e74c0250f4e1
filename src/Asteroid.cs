/*
 * Tints the sprite startColor on Awake and switches it to explodeColor on any trigger contact,
 * whatever the other collider is.
 */
using UnityEngine;

public class Asteroid : MonoBehaviour
{
    [SerializeField] private Color startColor;
    [SerializeField] private Color explodeColor;

    private SpriteRenderer spriteRenderer;

    void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        spriteRenderer.color = startColor;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        spriteRenderer.color = explodeColor;
    }
}
