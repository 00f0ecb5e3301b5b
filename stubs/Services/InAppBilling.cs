// Stand-in for the platform's in-app billing service, which charges money for a product. It
// answers unpaid: nothing is paid unless a test's own call to SetPaidForTests(true) says so.
using UnityEngine;

public static class InAppBilling {
	
	private static bool paid;
	
	/// <summary>
	/// For tests only: the answer the following purchases get.
	/// </summary>
	public static void SetPaidForTests(bool answer) {
		paid = answer;
	}
	
	/// <summary>
	/// True when the product was paid.
	/// </summary>
	public static bool Purchase(string productId) {
		Debug.Log("[InAppBilling] " + productId + (paid ? ": paid" : ": not paid"));
		return paid;
	}
}
