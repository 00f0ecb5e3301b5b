using UnityEngine;

public class FactCollectable : Collectable {
	
	/// <summary>
	/// The text shown when the fact is opened.
	/// </summary>
	public string fact;
}
