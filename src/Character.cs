/*
 * Declares power-up kinds, the ways a run ends, and playable characters.
 */
using UnityEngine;

public enum PowerUpName {Boots, Dash, Headphone, Invincibility, PlatformExtension};
public enum WayToDeath {PlatformFall, NoLives};
public enum CharacterName {Caleb, Jonathan, Austin, Kyle};
