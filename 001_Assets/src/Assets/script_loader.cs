/*
 * Downloads one image or sound and assigns it to this object and to every Transform in destinos.
 * The URL is caminho as given when it starts with http, otherwise caminho appended to the hosting
 * page's directory; nothing is loaded when the game show manager reports modoWebPlayerCompleto.
 * After waiting delay seconds it tries up to five times, 0.5 s apart.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class script_loader : MonoBehaviour {
	public float delay;
	public string caminho;
	private string url;	
	public bool mostrarUrl;
	public Transform[] destinos;
	
	void Start () {
		StartCoroutine(recuperarImagem());	
	}
	
	void OnGUI(){
		if(mostrarUrl){
			GUI.Label(new Rect(0,0,500,70), url);
		}
	}
	 
	public IEnumerator recuperarImagem(){
		if(GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().modoWebPlayerCompleto){
			yield break;
		}

		if(caminho.StartsWith("http")){
			url = caminho;
		}
		else{
			url = Application.absoluteURL;
			// Keeps everything up to and including the last '/', so caminho resolves next to the
			// hosting page.
			url = url.Substring(0,url.LastIndexOf(@"/")+1);
			url += caminho;
		}
		
	    yield return new WaitForSeconds(delay);
		
		print(url);

		int limiteTentativas = 5;
		int tentativas = 1;
		
		while (tentativas <= limiteTentativas){
			WWW www = new WWW(url);
			yield return www;

			try{
				if( !string.IsNullOrEmpty(www.error) ){
					throw new System.Exception(www.error);
				} 	
				// Success ends the loop by jumping the counter past the limit; an exception after
				// this point is logged but not retried.
				tentativas     = (limiteTentativas + 1);//caso tenha chegado aqui o download ocorreu com sucesso, fim da repeticao
	        	// The file extension decides between audio clip and texture; a
	        	// script_imgContainer, when present, receives the texture instead of the
	        	// renderer's material.
	        	if(url.EndsWith(".mp3") || url.EndsWith(".ogg") || url.EndsWith(".wav")){
					GetComponent<AudioSource>().clip = www.audioClip;
				}
				else{
					if(GetComponent<script_imgContainer>() != null){
						GetComponent<script_imgContainer>().textura = www.texture;
					}
					else{
					    GetComponent<Renderer>().material.mainTexture = www.texture;
					}
				}
				
				for(int i=0; i <= destinos.Length-1;i++){
					Transform destino  = destinos[i];

		        	if(url.EndsWith(".mp3") || url.EndsWith(".ogg") || url.EndsWith(".wav")){
						destino.GetComponent<AudioSource>().clip = www.audioClip;
					}
					else{
						if(destino.GetComponent<script_imgContainer>() != null){
							destino.GetComponent<script_imgContainer>().textura = www.texture;
						}
						else{
							destino.GetComponent<Renderer>().material.mainTexture = www.texture;
						}
					}
				}
			}
			catch(System.Exception ex){
			    print("ERRO LOADER:"+ex.Message+" - "+url);
			}

			if(tentativas != (limiteTentativas + 1)){//so espera caso nao tenha sido a ultima tentativa
				yield return new WaitForSeconds(0.5f);
			}			

			www.Dispose();
			tentativas ++;
		}
	}
}
