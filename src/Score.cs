using TMPro;
using UnityEngine;

public class Score : MonoBehaviour
{
    public TextMeshProUGUI scoreText;
    public static int scoreValue;

    int prevScore;
    // Start is called before the first frame update
    void Start()
    {
        prevScore = scoreValue;
        scoreText = GetComponent<TextMeshProUGUI>(); 
    }

    // Update is called once per frame
    void Update()
    {
        scoreText.text = scoreValue + "";

        if (scoreValue > prevScore)
        {
            prevScore = scoreValue;
        }

        if (PlayerHealth.Health <= 0)
        {
            scoreValue = 0;
        }
    }
}
