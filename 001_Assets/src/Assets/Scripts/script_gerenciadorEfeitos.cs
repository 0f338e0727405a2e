/*
 * Spawns particle effects on click. The children of "_gerenciadorEfeitos" are lists, and each
 * list's children are effect templates. Shift with left/right arrows picks a list; plain arrows
 * cycle the effect within it and wrap around. Clicking this object's collider, or holding
 * LeftShift with the left button, clones the selected effect where the camera ray hits.
 */
using UnityEngine;

public class script_gerenciadorEfeitos : MonoBehaviour {
	public int listaIndice;
	/// <summary>
	/// Index of the last list; −1 when there are no lists.
	/// </summary>
	private int listaMaiorIndice;
	public int indice;
	private int maiorIndice;
	
	public Transform gerenciadorEfeitosRef;




	void Start () {
		
		if(GameObject.Find ("_gerenciadorEfeitos")) {
			gerenciadorEfeitosRef = GameObject.Find("_gerenciadorEfeitos").transform;
			listaMaiorIndice = gerenciadorEfeitosRef.childCount-1;
			if(gerenciadorEfeitosRef.childCount>0)
				maiorIndice = gerenciadorEfeitosRef.GetChild(0).childCount-1;
		}
		
	}
	
	void Update() {
		// This runs every frame while held, so one effect is spawned per frame.
		if(Input.GetKey(KeyCode.LeftShift) && Input.GetMouseButton(0)) 
			OnMouseDown();
	}
	
	
	void OnGUI() {
		Event e = Event.current;
		if (e.type == EventType.KeyDown) {
			// Changing list resets the effect index to 0 and recomputes maiorIndice for the new
			// list.
			if(e.keyCode == KeyCode.LeftArrow && e.shift) {
				if(listaIndice>0) {
					--listaIndice;
					indice=0;
					maiorIndice = gerenciadorEfeitosRef.GetChild(listaIndice).childCount-1;
				}
			} else if(e.keyCode == KeyCode.RightArrow && listaIndice<listaMaiorIndice && e.shift) {
				++listaIndice;
				indice=0;
				maiorIndice = gerenciadorEfeitosRef.GetChild(listaIndice).childCount-1;
			} else if(e.keyCode == KeyCode.LeftArrow && !e.shift) {
				// Wraps around: Left at 0 goes to maiorIndice, and Right at maiorIndice goes back
				// to 0.
				if(indice==0)
					indice = maiorIndice;
				else
					--indice;
			} else if(e.keyCode == KeyCode.RightArrow && !e.shift) {
				if(indice==maiorIndice)
					indice = 0;
				else
					++indice;
			}
		}
	}


	void OnMouseDown() {
		
		
		if(GameObject.Find ("_gerenciadorEfeitos")) {
			print("OnMouseDown");	
			RaycastHit hit = new RaycastHit();
			if (collider.Raycast (GameObject.Find("Main Camera").GetComponent<Camera>().ScreenPointToRay (Input.mousePosition), out hit, 9999f)) {
				GameObject efeitoInstancia = spawnParticle(gerenciadorEfeitosRef.GetChild(listaIndice).GetChild(indice)); 
				// spawnParticle zeroes x and z but keeps y, so the effect lands at the hit point
				// raised by its template's y; a y of 0.5 places it 0.5 above the hit.
				efeitoInstancia.transform.position = hit.point + efeitoInstancia.transform.position;
			}
		}
	}



	GameObject spawnParticle(Transform efeito) {
		GameObject efeitoInstancia = (GameObject)Instantiate(efeito.gameObject);
		efeitoInstancia.transform.position = new Vector3(0, efeitoInstancia.transform.position.y, 0);
		// Effects whose names start with "CFX3" get auto-stop and auto-destruct components.
		if(efeito.name.StartsWith("CFX3")) {
			efeitoInstancia.gameObject.AddComponent<CFX3_AutoStopLoopedEffect>();
			efeitoInstancia.gameObject.AddComponent<CFX_AutoDestructShuriken>();
		}
		efeitoInstancia.SetActive(true);
		//---
		for(int a=0; a<efeitoInstancia.transform.childCount; ++a) {
			efeitoInstancia.transform.GetChild(a).gameObject.SetActive(true);
		}
		//----
		return efeitoInstancia;

	}
}
