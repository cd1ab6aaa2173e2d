/*
 * Declares an empty behaviour with no fields or methods, so attaching it adds nothing.
 */
using UnityEngine;

public class SimpleToast : MonoBehaviour
{
}
