/*
 * Holds the displayed score: Awake publishes itself as Score.instance, Start shows 0, and each
 * AddPoint increments and redraws the text.
 */
using UnityEngine;
using TMPro;

public class Score : MonoBehaviour
{
    public static Score instance;

    [SerializeField] private TextMeshProUGUI scoreCounter;

    private int score = 0;

    private void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        scoreCounter.text = score.ToString();
    }

    public void AddPoint()
    {
        score++;
        scoreCounter.text = score.ToString();
    }
}
