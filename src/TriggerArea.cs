/*
 * Passes every collider that enters this box trigger to the assigned Triggerable.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class TriggerArea : MonoBehaviour
{
    public Triggerable triggerable;

    private void OnTriggerEnter(Collider other)
    {
        triggerable.Trigger(other);
    }
}
