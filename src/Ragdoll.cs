using UnityEngine;

public class Ragdoll : MonoBehaviour
{
	/// <summary>
	/// Animation and ragdoll game objects to activate.
	/// </summary>
	[System.Serializable]
	public class AvatarMeshes
	{
		public GameObject playable;
		public GameObject ragdoll;
	}

	/// <summary>
	/// List of character + ragdoll models.
	/// </summary>
	public AvatarMeshes[] avatarMeshes;
	
	/// <summary>
	/// Starts a ragdoll if the character's mesh is visible.
	/// </summary>
	public void StartRagdoll()
	{
		foreach (var a in avatarMeshes)
		{
			// Only the first active playable counts, and the loop stops there whether or not it
			// swaps.
			if (!a.playable.active) continue;
			// The swap happens only while that renderer is visible.
			if (a.playable.renderer.isVisible)
			{
				a.playable.SetActiveRecursively(false);
				a.ragdoll.SetActiveRecursively(true);
			}
			break;
		}
	}
}
