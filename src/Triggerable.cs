/*
 * Base for objects that TriggerArea activates with the collider that entered.
 */
using UnityEngine;

public abstract class Triggerable : MonoBehaviour
{
    public abstract void Trigger(Collider other);
}
