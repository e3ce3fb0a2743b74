using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Base of the characters that walk across the fight scene.
/// </summary>
public class CharController : MonoBehaviour
{
    /// <summary>
    /// Walks at speed units per second of game time, then calls onArrived.
    /// </summary>
    protected IEnumerator CharacterMoveToDestination(Vector3 destination, float speed, Action onArrived)
    {
        while (transform.position != destination)
        {
            transform.position = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
            yield return null;
        }

        onArrived();
    }
}
