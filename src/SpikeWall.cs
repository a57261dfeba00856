/*
 * Each frame, moves the wall deltaTime of the remaining way toward wallExtent; for example, 2% at
 * 0.02 s per frame.
 */
using UnityEngine;

public class SpikeWall : MonoBehaviour
{   
    public Transform wallExtent;
    public Transform wallStart;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = Vector3.Lerp(transform.position, wallExtent.position, Time.deltaTime);
    }
}
