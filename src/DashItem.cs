/// <summary>
/// A consumable dash at the start of a run.
/// </summary>
public class DashItem : ConsumableItem {
	
	/// <summary>
	/// How far the dash goes.
	/// </summary>
	public float distance;
}
