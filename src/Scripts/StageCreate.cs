/*
 * An empty component with no fields, methods or behavior of its own.
 */
using UnityEngine;

public class StageCreate : MonoBehaviour {
}
