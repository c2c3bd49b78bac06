/*
 * Spins about Y and parents touching players and enemies to itself so they ride along, then
 * unparents them on exit.
 */
using UnityEngine;

public class spinPad : MonoBehaviour
{
    [SerializeField] private int _rotationSpeed = 150;
    

    [SerializeField] private int length;

    private bool activated = false;



    // Update is called once per frame
    void Update()
    {
        // Scaled by `deltaTime`, so 150 means 150 degrees per second at any frame rate.
        transform.Rotate(0f, _rotationSpeed * Time.deltaTime, 0f);
        
    }

    private void OnTriggerEnter(Collider other)
    {
        
        if(other.tag == "Player"){
            // For players, the collider's parent is reparented rather than the collider, so the
            // object above the collider rides the pad.
            other.transform.parent.parent = transform;
            activated = true;
             
            
        }else if(other.tag == "Enemy"){
            other.transform.parent = transform;
        }
        Debug.Log(other.tag);
    }

    private void OnTriggerExit(Collider other)
    {
        if(other.tag == "Enemy"){
            // Unparenting moves the object to the scene root, not back to any earlier parent.
            other.transform.parent = null;
            
        }

        if(other.tag == "Player"){
            other.transform.parent.parent = null;
            
        }
    }
}
