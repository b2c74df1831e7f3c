/*
 * Exposes a single UILabel reference for other components to set.
 */
using UnityEngine;

public class QuestionBoard : MonoBehaviour
{
    public UILabel label;
}
