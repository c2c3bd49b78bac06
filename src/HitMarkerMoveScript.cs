using UnityEngine;

public class HitMarkerMoveScript : MonoBehaviour
{
    private float timerSpeed=1;
    private float timeToMove = 0.5f;
    public float HorizontalSpeed; //Speed to move on the x axis
    public float MaxHorizontalPosition; //Set Max range of random x position
    public float MinHorizontalPosition; //Set Min range of random x position
    Vector2 position; //Save initial hit marker position;
    Vector2 destination; //Where to move the hit marker
    float timer=0;

    RectTransform rectTransform;

    public static bool jumpingAimDebuff;
    void Start()
    {
        rectTransform = GetComponent<RectTransform>();
        position = rectTransform.anchoredPosition; //Save our hit marker position.
        destination = position; //First time our destination is where we are now
    }

    // Update is called once per frame
    void Update()
    {
        if(jumpingAimDebuff)
        {
            timer = timer + Time.deltaTime*timerSpeed;
            if (timer >= timeToMove)
            {
                var randomHorizontalPostion = Random.Range(MinHorizontalPosition, MaxHorizontalPosition);
                var randomVerticalPostion = Random.Range(MinHorizontalPosition, MaxHorizontalPosition);
                destination = position + new Vector2(randomHorizontalPostion, randomVerticalPostion);
                timer = 0;
            }
            rectTransform.anchoredPosition = Vector2.Lerp(rectTransform.anchoredPosition, destination, Time.deltaTime * HorizontalSpeed); //Moving our hit marker towards our destination
        } 
    }
}
