using UnityEngine;

/// <summary>
/// This class does not do anything.
/// </summary>
public class DestroyObjectOnIOS : MonoBehaviour
{
	/// <summary>
	/// Awake is empty, so attaching this component changes nothing at runtime.
	/// </summary>
	private void Awake()
	{
	}
}
