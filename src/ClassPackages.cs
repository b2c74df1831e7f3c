/*
 * Unity component that exposes a public list of QuestionPackage entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class ClassPackages :  MonoBehaviour{
    public List<QuestionPackage> packages;
}
