using UnityEngine;
using TMPro;

public class magazinescript : MonoBehaviour
{
    public TextMeshPro magazineText;
    public GunController gunController;

    public bool Rail;

    // Start is called before the first frame update
    void Start()
    {
        magazineText = GetComponent<TextMeshPro>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Rail)
        {   
            magazineText.text = (Mathf.Round(gunController.m_railGunPower * 100)).ToString() + "%";
        }
        else
        {
            magazineText.text = gunController.magazinecount + "";
        }  
    }
}
