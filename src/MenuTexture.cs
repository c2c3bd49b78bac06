/*
 * Assigns one of the listed materials at random; the integer Range excludes Length.
 */
using UnityEngine;

public class MenuTexture : MonoBehaviour
{
    [SerializeField] Material[] Rooms_Mat;

    void Start()
    {
        GetComponent<Renderer>().material = Rooms_Mat[Random.Range(0, Rooms_Mat.Length)];
    }
}
