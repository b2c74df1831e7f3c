/*
 * Holds callbacks for a restored product, overall success and failure.
 */
using UnityEngine;

public class Restore : MonoBehaviour {
    public System.Action<string> ProductRestored;
    public System.Action OnSuccess;
    public System.Action<string> OnFail;
}
