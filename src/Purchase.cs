/*
 * Holds a product id with success, cancel and failure callbacks.
 */
using UnityEngine;

public class Purchase : MonoBehaviour {
    public string productId;

    public System.Action<string> OnSuccess;
    public System.Action<string> OnCancelled;
    public System.Action<string> OnFail;
}
