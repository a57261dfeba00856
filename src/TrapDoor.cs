/*
 * A trap that stays shut until Trigger arms it. After that, the next collider entering this
 * object's own trigger lets both door bodies fall under physics and removes the false floor.
 */
using UnityEngine;

public class TrapDoor : Triggerable
{
    public Rigidbody door1;
    public Rigidbody door2;
    public GameObject falsePlane;
    
    bool active;

    private void Start()
    {
        door1.isKinematic = true;
        door2.isKinematic = true;   
    }

    private void OnTriggerEnter(Collider other)
    {
        Debug.Log("HIT");        
        if (active)
        {
            Activate();
        }
    }
    
    private void Activate()
    {
        door1.isKinematic = false;
        door2.isKinematic = false;
        Destroy(falsePlane);
    }

    public override void Trigger(Collider other)
    {
        active = true;
    }
}
