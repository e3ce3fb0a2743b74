/*
 * Holds a callback, defaulting to a no-op, and a single-use flag.
 */
using UnityEngine;

internal class SenderListener<D> {
	public bool IsOneTimeOnly;
	public System.Action<D> Action = (D d) => { };
}
