// Stand-in for the app store's billing: prices, and purchases that always answer unpaid.
// Only a test's own call that adds a product to Paid makes it paid; nothing else does.
using System;
using System.Collections.Generic;

public static class Billing
{
	static Dictionary<string, string> Prices = new Dictionary<string, string>
	{
		{"coins1", "$0.99"}, {"coins2", "$2.99"}, {"coins3", "$9.99"}, {"coins4", "$19.99"}, {"doubler", "$2.99"}, {"propack", "$4.99"}
	};
	public static HashSet<string> Paid = new HashSet<string>();
	
	public static string Price(string Product) {return Prices[Product];}
	
	public static bool Purchase(string Product)
	{
		Console.WriteLine("Billing: " + Product + (Paid.Contains(Product) ? " paid" : " not paid"));
		return Paid.Contains(Product);
	}
	
	// Paid products that last (not coins).
	public static string[] Restore()
	{
		List<string> Restored = new List<string>();
		foreach(string Product in Paid) {if(!Product.StartsWith("coins")) {Restored.Add(Product);}}
		Console.WriteLine("Billing: " + Restored.Count + " purchases restored");
		return Restored.ToArray();
	}
}
