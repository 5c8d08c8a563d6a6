/*
 * An empty component: it declares no fields and adds no behavior.
 */
using UnityEngine;

public class GroundCheck : MonoBehaviour {
}
