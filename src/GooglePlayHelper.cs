/*
 * Starts Google Play billing and reports the result through two static callbacks. The first
 * Initialize subscribes to the billing events and calls GoogleIAB.init, and calls made after a
 * result has arrived reuse the stored result.
 */
using UnityEngine;

public class GooglePlayHelper : MonoBehaviour {
    private static string publicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

    public static System.Action onGoogleIABInitSuccess;
    public static System.Action<string> onGoogleIABInitFail;

    static bool initialized;
    static bool billingSupported;

    
    static void BillingSupported() {
        // Both handlers unsubscribe from both events, so only the first outcome is handled and a
        // later init cannot run them again.
        GoogleIABManager.billingSupportedEvent -= BillingSupported;
        GoogleIABManager.billingNotSupportedEvent -= BillingNotSupported;

        Debug.Log("Billing Supported");

        initialized = true;
        billingSupported = true;

        if (onGoogleIABInitSuccess != null) {
            onGoogleIABInitSuccess();
        }
    }

    static void BillingNotSupported(string error) {
        GoogleIABManager.billingSupportedEvent -= BillingSupported;
        GoogleIABManager.billingNotSupportedEvent -= BillingNotSupported;

        Debug.Log("Billing Not Supported : " + error);

        initialized = true;
        billingSupported = false;

        if (onGoogleIABInitFail != null) {
            onGoogleIABInitFail("billing_not_supported");
        }
    }

    public static void Initialize() {
        // Already initialized
        if (initialized) {
            // Repeat calls only re-raise success; if billing was unsupported, nothing is raised
            // again.
            if (billingSupported && onGoogleIABInitSuccess != null) {
                onGoogleIABInitSuccess();
            }
        } else {
            // First Initialize
            Debug.Log("NEW INITIALIZE BILLING");
            GoogleIABManager.billingSupportedEvent += BillingSupported;
            GoogleIABManager.billingNotSupportedEvent += BillingNotSupported;
            GoogleIAB.init(publicKey);
        }
    }
}
