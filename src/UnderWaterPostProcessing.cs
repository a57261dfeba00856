/*
 * Component whose attribute makes Unity add a Volume alongside it.
 */
using UnityEngine;
using UnityEngine.Rendering;

[RequireComponent(typeof(Volume))]
public class UnderWaterPostProcessing : MonoBehaviour
{
}
