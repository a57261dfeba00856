/*
 * Applies an underwater look while a camera is inside this trigger. On entry it spawns bubbles at
 * the mouth transform and turns on the Volume profile's ColorAdjustments, with the water colour as
 * its filter. On exit it destroys the bubbles and turns the adjustment off.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.HighDefinition;

public class Water : MonoBehaviour
{
    public Volume volume;
    public Color waterColour;

    public ParticleSystem bubblesPrefab;
    public Transform mouth;

    private ParticleSystem bubbles;

    private void OnTriggerEnter(Collider other)
    {
        // Only colliders whose GameObject has a Camera count, so other objects passing through
        // leave the effect untouched.
        if (other.gameObject.GetComponent<Camera>() != null)
        {
            bubbles = Instantiate(bubblesPrefab, mouth);
            // Zeroing the local position and rotation places the bubbles exactly at the mouth and
            // aligns them with it.
            bubbles.transform.localPosition = Vector3.zero;
            bubbles.transform.localRotation = Quaternion.identity;
            
            Debug.Log("Enter " + other.gameObject.name);
            ActivatePostProcessing();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.GetComponent<Camera>() != null)
        {
            Destroy(bubbles.gameObject);
            
            Debug.Log("Exit " + other.gameObject.name);
            DeactivatePostProcessing();
        }
    }

    private void ActivatePostProcessing()
    {
        volume.profile.TryGet(typeof(ColorAdjustments), out ColorAdjustments colorAdjustments);
        colorAdjustments.active = true;
        colorAdjustments.colorFilter.Override(waterColour);
    }

    private void DeactivatePostProcessing()
    {
        volume.profile.TryGet(typeof(ColorAdjustments), out ColorAdjustments colorAdjustments);
        colorAdjustments.active = false;
    }
}
