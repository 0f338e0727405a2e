// Stand-in for Prime31's Google In-App Billing plug-in (GoogleIAB, GoogleIABManager, GooglePurchase).
// Billing is a paid service: this stand-in is a device whose store is there but takes no payment.
// init reports billing supported (so the game offers its products), and every purchaseProduct is
// answered unpaid through purchaseFailedEvent. Nothing is ever granted: only a test's own call to
// GoogleIABManager.simularCompraAprovada raises purchaseSucceededEvent.
using System;
using UnityEngine;

public class GooglePurchase
{
	public string productId = "";
	public string orderId = "";
	public string purchaseToken = "";
	public string signature = "";
	public string originalJson = "";

	public override string ToString() { return "<GooglePurchase> productId: " + productId + ", orderId: " + orderId; }
}

public static class GoogleIABManager
{
	public static event Action billingSupportedEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string, int> purchaseFailedEvent;

	internal static void suportarCobranca()
	{
		if (billingSupportedEvent != null) billingSupportedEvent();
	}

	internal static void recusarCompra(string erro, int resposta)
	{
		if (purchaseFailedEvent != null) purchaseFailedEvent(erro, resposta);
	}

	// Test only: the store approves a purchase (raises purchaseSucceededEvent with it)
	public static void simularCompraAprovada(GooglePurchase compra)
	{
		if (purchaseSucceededEvent != null) purchaseSucceededEvent(compra);
	}
}

public static class GoogleIAB
{
	static bool iniciado;

	public static void init(string publicKey)
	{
		Debug.Log("[GoogleIAB] init");
		iniciado = true;
		GoogleIABManager.suportarCobranca();
	}

	public static bool areSubscriptionsSupported() { return iniciado; }

	public static void purchaseProduct(string sku)
	{
		Debug.Log("[GoogleIAB] purchaseProduct " + sku);
		GoogleIABManager.recusarCompra("Purchase of " + sku + " not completed: no payment was made (response: 6:Error)", 6);
	}
}
