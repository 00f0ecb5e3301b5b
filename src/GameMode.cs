/*
 * Declares the two game modes, normal play and tutorial.
 */
using UnityEngine;

public enum GameMode {Normal, Tutorial}
