/*
 * Handles in-app purchases made through the Google Play billing plugin and unlocks unlimited
 * access once the server confirms them. OnEnable subscribes to the plugin's static events and
 * initialises it, and OnDisable removes those handlers. A successful purchase starts the
 * liberarPacote coroutine, which maps the product id to a local product code and expiry. It waits
 * for the user's access data, updates it, and posts the encrypted purchase details to the server
 * with retries. If the reply confirms the transaction, it switches the energy UI to its unlimited
 * state and finally returns from the store screen.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class script_compra : MonoBehaviour {
	/// <summary>
	/// Starts at 0; billingSupportedEvent sets it to 1 and billingNotSupportedEvent sets it to 2.
	/// </summary>
	public int billingSupported_status;
	public String billingNotSupportedEventError = String.Empty;
	
	void OnEnable() {
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		
		string base64EncodedPublicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
		// Initialize the GoogleIAB system with the public key from the Google Developers Console.
		GoogleIAB.init( base64EncodedPublicKey );
	}

	
	void OnDisable() {
		// Remove all event handlers
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
	}
	
	void purchaseSucceededEvent( GooglePurchase purchase ) {
		Debug.Log("*2");
		// Only the Google Play arguments are filled; every iOS, Windows Phone and Facebook
		// argument is passed as an empty string.
		StartCoroutine(liberarPacote(purchase.productId, string.Empty, string.Empty, purchase.orderId, purchase.purchaseToken, purchase.signature, purchase.originalJson, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty));
		Debug.Log( "purchaseSucceededEvent: " + purchase );
	}

	
	void purchaseFailedEvent( string error, int response ) {
		// Errors whose text contains either of these two response codes end here without showing a
		// message box; every other failure is shown to the player.
		if (error.Contains("response: -1005") || error.Contains("response: -1002")) {
			return;
		}
		panel.retornarPanel("panelMsgbox").GetComponent<script_msgbox>().msgbox(error, "erro", string.Empty);
		Debug.Log( "purchaseFailedEvent: " + error );
	}

	
	void billingSupportedEvent() {
		billingSupported_status = 1;
	}

	
	void billingNotSupportedEvent( string error ) {
		billingSupported_status = 2;
		billingNotSupportedEventError = error;
		Debug.Log( "billingNotSupportedEvent: " + error );
	}
	
	public IEnumerator liberarPacote(string productIdentifier, string ios_transactionIdentifier, string ios_base64EncodedTransactionReceipt, string googlePlay_orderId, string googlePlay_purchaseToken, string googlePlay_signature, string googlePlay_originalJson, string winPhone_Receipt, string facebook_produto, string facebook_subscription_id, string facebook_status, string facebook_payment_id, string facebook_request_id, string facebook_amount, string facebook_currency, string facebook_quantity, string facebook_signed_request) {
		bool assinatura = false;
		string pedidoOrigem = string.Empty;
		pedidoOrigem = "3";
		DateTime dt = System.DateTime.Now;
		string produtoId = string.Empty;
		// Product ids are matched by suffix, and the first match wins. For example, an id ending
		// in ".prod1" gives product "1" with an expiry 30 days from now. An id ending in
		// ".unlimitedsub" only sets the subscription flag. Any other id leaves produtoId empty and
		// the expiry set to now.
		if (productIdentifier.EndsWith(".prod1")) {
			produtoId = "1";
			dt = System.DateTime.Now.AddDays(30);
		} else if (productIdentifier.EndsWith(".prod2")) {
			produtoId = "2";
			dt = System.DateTime.Now.AddYears(1);
		} else if (productIdentifier == "com.lordanix.maxquiz.prod3") {
			produtoId = "0";
			dt = System.DateTime.Now.AddYears(1);
		} else if (productIdentifier.EndsWith(".unlimitedsub")) {
			assinatura = true;
		}
		string url = fug.retornarUrlComunicacaoExterna();
		int usuarioIdCod = fug.codificarId(int.Parse(Usuario.id));
		
		// Waits until the user's XML document has an acessoIlimitado element, polling once a
		// second up to 1200 times (about 20 minutes). Setting iTentativa to 1201 ends the loop
		// early once the element appears.
		if (Usuario.xdoc.Root.Element("acessoIlimitado") == null) {
			for (int iTentativa=1; iTentativa<=1200; iTentativa++) { //20 MINUTOS
				if (Usuario.xdoc.Root.Element("acessoIlimitado") == null) {
					yield return new WaitForSeconds(1.0f);
				} else {
					iTentativa = 1201;
				}
			}
		}
		// If the element never appeared, the coroutine stops here, so panelAguarde is not closed
		// and the store is not left.
		if (Usuario.xdoc.Root.Element("acessoIlimitado") == null) {
			yield break;
		}
		if (assinatura) {
			// A subscription calls method 28 and marks the user as a subscriber locally before the
			// server has answered.
			url += "db2.aspx?mtd=28&s=" + Seguranca.Encrypt(Usuario.id) + "&s2=" + Seguranca.Encrypt(usuarioIdCod.ToString()) + "&t=" + Seguranca.Encrypt(Usuario.xdoc.Root.Element("usuario").Element("chaveAleatoria").Value) +  "&po=" + Seguranca.Encrypt(pedidoOrigem);
			Usuario.xdoc.Root.Element("acessoIlimitado").Element("assinante").Value = "1";
			Usuario.xdoc.Root.Element("acessoIlimitado").Element("assinantePedidoOrigemId").Value = pedidoOrigem;
		} else {
			url += "db2.aspx?mtd=26&s=" + Seguranca.Encrypt(Usuario.id) + "&s2=" + Seguranca.Encrypt(usuarioIdCod.ToString()) + "&t=" + Seguranca.Encrypt(Usuario.xdoc.Root.Element("usuario").Element("chaveAleatoria").Value) +  "&po=" + Seguranca.Encrypt(pedidoOrigem) + "&pd=" + Seguranca.Encrypt(produtoId.ToString());
			// The expiry is stored as year/month/day without zero padding, so month 3 and day 5
			// are written as "3/5" after the year.
			Usuario.xdoc.Root.Element("acessoIlimitado").Element("acessoIlimitadoDataLimite").Value = dt.Year.ToString() + "/" + dt.Month.ToString() + "/" + dt.Day.ToString();
			Debug.Log(Usuario.xdoc.Root.Element("acessoIlimitado").Element("acessoIlimitadoDataLimite").Value);
		}
		if (pedidoOrigem == "4") {
			url += "&ti=" + Seguranca.Encrypt(ios_transactionIdentifier);
		}
		Debug.Log(url.Split('?')[0]);
		string retornoWeb = string.Empty;
		// Up to 10 attempts with a one-second pause after each failed request. Setting i to 11
		// stops the loop after the first response without an error. If every attempt fails,
		// retornoWeb stays empty.
		for (int i=1; i<=10; i++) {
			WWWForm form = new WWWForm();
			form.AddField("orderId", Seguranca.Encrypt(googlePlay_orderId));
			form.AddField("purchaseToken", Seguranca.Encrypt(googlePlay_purchaseToken));
			form.AddField("signature", Seguranca.Encrypt(googlePlay_signature));
			form.AddField("originalJson", Seguranca.Encrypt(googlePlay_originalJson));

			CoroutineWithData cd = new CoroutineWithData(this, fug.w(url, form));
			yield return cd.coroutine;
			if (string.IsNullOrEmpty(cd.www.error)) {
				retornoWeb = fug.processarWebReq(cd.www);
				
				i = 11;
			} else {
				yield return new WaitForSeconds(1.0f);
			}
		}
		print("retorno:" + retornoWeb);
		
		// Access is unlocked only when the reply carries transacaoOk=1. Whatever the result, the
		// waiting panel is then closed and the store is left.
		if (fug.valorChave(retornoWeb, "transacaoOk", "=", ";") == "1") {
			Usuario.xdoc.Root.Element("acessoIlimitado").Element("acessoIlimitado").Value = "1";
			
			GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().efeito("efeitoArcaneExplosionGreen", GameObject.Find("tituloEnergia").transform, "NGUI");
			
				if (GameObject.Find("tituloEnergia")) {
					GameObject.Find("tituloEnergia").GetComponent<UILabel>().enabled = false;
					GameObject.Find("tituloTempoEnergia").GetComponent<UILabel>().enabled = false;
					GameObject.Find("logoEnergia").GetComponent<UISprite>().enabled = false;
					GameObject.Find("tituloEnergiaIlimitada").GetComponent<UILabel>().enabled = true;
					iTween.PunchScale(GameObject.Find("tituloEnergiaIlimitada").gameObject, iTween.Hash("amount", new Vector3(1, 1, 1), "time", 1) );
				}
			panel.Find("panelMenuInicial2", "lblEnergiaIlimitada").GetComponent<UILabel>().text = GameObject.Find("txtEnergiaIlimitada").GetComponent<script_text>().texto;
			
			panel.Find("panelMenuInicial2", "db_btnLojaMenuClick/icone").GetComponent<UISprite>().enabled = false;
			panel.Find("panelMenuInicial2", "db_btnLojaMenuClick/iconeEnergia").GetComponent<UISprite>().enabled = true;
			panel.Find("panelMenuInicial2", "db_btnLojaMenuClick/iconeEnergiaOk").GetComponent<UISprite>().enabled = true;
			GameObject.Find("energyReload").GetComponent<AudioSource>().Play();
			
		}
		panel.fechar("panelAguarde", 1);
		GameObject.Find("_btn").GetComponent<script_btnClick>().db_btnLoja_VoltarClick();
	}
}
