/*
 * Holds product prices keyed by string, plus success and failure callbacks.
 */
using System.Collections.Generic;
using UnityEngine;

public class PriceGetter : MonoBehaviour {
   public Dictionary<string, string> productPrices;
   public System.Action OnSuccess;
   public System.Action<string> OnFail;      
}
