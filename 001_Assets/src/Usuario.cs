/*
 * Keeps the player's profile and game state in static members backed by one shared XDocument,
 * xdoc. Most string properties read and write children of root/usuario through campoValor and
 * campoValorAtualizar, while per-category values are found by matching categoriaId against
 * repeated elements under the root. The static constructor loads the document from PlayerPrefs
 * through Seguranca.Decrypt, and atualizarLocal writes it back encrypted. Setters only change
 * memory, except totalPontos and the Facebook import, which save. It also maps the system language
 * to a supported one, flags low-end hardware and builds a per-language version manifest that
 * deletes outdated cached question files.
 */
using System;
using System.IO;
using UnityEngine;
using System.Collections;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using System.Collections.Generic;

public class Usuario : MonoBehaviour
{
	public enum aplicativo
	{
		Max_Quiz_Biblia_Legal_GRATIS = 1,
		Max_Quiz_GRATIS = 2,
		Max_Quiz_Biblia_Legal_PAGO = 3,
		Max_Quiz_PAGO = 4
	}

	public static aplicativo aplicativoSelecionado = aplicativo.Max_Quiz_GRATIS;

	public static string versaoLocal = "1.1.5";

	public static int categoriaId = 0;
	public static int categoriaId_retornoDesafio = 0;
	private static int categoriaId_ultimoEnvio = -1;

	/// <summary>
	/// Reads the label text of a scene object picked by categoriaId. Ids 1 and 3 to 7 are mapped,
	/// and any other id, 0 and 2 included, gives an empty string. GameObject.Find runs on every
	/// read and only sees active objects, so the named object must be active in the loaded scene or
	/// the GetComponent call throws.
	/// </summary>
	public static string categoriaNome
	{		
		get
		{
			string retorno = string.Empty;
			if (categoriaId == 1)
			{
				retorno = GameObject.Find("txtBiblia").GetComponent<script_text>().texto;
			}
			else if (categoriaId == 3)
			{
				retorno = GameObject.Find("txtEsporte").GetComponent<script_text>().texto;
			}
			else if (categoriaId == 4)
			{
				retorno = GameObject.Find("txtCiencia").GetComponent<script_text>().texto;
			}
			else if (categoriaId == 5)
			{
				retorno = GameObject.Find("txtMundo").GetComponent<script_text>().texto;
			}
			else if (categoriaId == 6)
			{
				retorno = GameObject.Find("txtCinemaSeriesArtistas").GetComponent<script_text>().texto;
			}
			else if (categoriaId == 7)
			{
				retorno = GameObject.Find("txtJogosHerois").GetComponent<script_text>().texto;
			}

			return retorno;
		}
	}

	/// <summary>
	/// Read-only here. Like the other profile properties, a missing element reads as an empty
	/// string rather than null.
	/// </summary>
	public static string id
	{
		get { return campoValor("usuarioId"); }
	}

	public static string usuarioOrigemId
	{
		get { return campoValor("usuarioOrigemId"); }
		set { campoValorAtualizar("usuarioOrigemId", value); }
	}

	public static string imagemEstiloId
	{
		get { return campoValor("imagemEstiloId"); }
		set { campoValorAtualizar("imagemEstiloId", value); }
	}

	public static string urlImagem
	{
		get { return campoValor("urlImagem"); }
		set { campoValorAtualizar("urlImagem", value); }
	}

	public static string first_name
	{		
		get { return campoValor("first_name"); }
		set { campoValorAtualizar("first_name", value); }
	}

	public static string last_name
	{		
		get { return campoValor("last_name"); }
		set { campoValorAtualizar("last_name", value); }
	}

	public static string username
	{
		get { return campoValor("username"); }
		set { campoValorAtualizar("username", value); }
	}

	public static string email
	{
		get { return campoValor("email"); }
		set { campoValorAtualizar("email", value); }
	}

	public static string gender
	{
		get { return campoValor("gender"); }
		set { campoValorAtualizar("gender", value); }
	}

	public static string timezone
	{
		get { return campoValor("timezone"); }
		set { campoValorAtualizar("timezone", value); }
	}

	/// <summary>
	/// Stored under the element name birthDay, with a capital D, which anoNascimento also reads
	/// directly.
	/// </summary>
	public static string birthday
	{
		get { return campoValor("birthDay"); }
		set { campoValorAtualizar("birthDay", value); }
	}

	/// <summary>
	/// Hyphens are removed and the first four characters are kept, so the year must come first:
	/// "1985-03-12" becomes "19850312" and gives "1985". Values of four characters or fewer,
	/// including the empty string returned for a missing element, keep the 1990 default.
	/// </summary>
	public static string anoNascimento
	{
		get
		{
			string ano = "1990";
			string b = campoValor("birthDay");
			if (b != null)
			{
				MonoBehaviour.print("processando anoNascimento...");
				MonoBehaviour.print(b);
				if (b.Length > 4)
				{
					ano = birthday.Replace("-", string.Empty).Substring(0, 4);
				}
				MonoBehaviour.print(ano);
			}
			return ano;
		}
	}

	public static string locale
	{
		get { return campoValor("locale"); }
		set { campoValorAtualizar("locale", value); }
	}
	
	public static string redeSocialId
	{
		get { return campoValor("redeSocialId"); }
		set { campoValorAtualizar("redeSocialId", value); }
	}

	public static string interagirComDesconhecidos
	{
		get { return campoValor("interagirComDesconhecidos"); }
		set { campoValorAtualizar("interagirComDesconhecidos", value); }
	}

	public static string isUnderage
	{
		get { return campoValor("isUnderage"); }
		set { campoValorAtualizar("isUnderage", value); }
	}

	/// <summary>
	/// Origins "2" and "3" use username. Any other origin, including "1" set by the Facebook
	/// import, joins the first and last names, so missing names give a single space.
	/// </summary>
	public static string nome()
	{
		if(usuarioOrigemId == "2" || usuarioOrigemId == "3")
		{
			return username;
		}
		return first_name + " " + last_name;
	}

	/// <summary>
	/// Returns "0" only for gender "0" or "female". Anything else, the empty value included, counts
	/// as "1".
	/// </summary>
	public static string masculino()
	{
		string r = "1";
		if (gender == "0" || gender == "female") r = "0";
		return r;
	}

	/// <summary>
	/// Takes the first categoriaTemporada element whose categoriaId matches and returns 1 when none
	/// does. It needs xdoc to have a root, and int.Parse throws on a missing or non-numeric child.
	/// </summary>
	public static int temporada
	{
		get
		{
			int retorno = 1;
			foreach(XElement elm in xdoc.Root.Elements("categoriaTemporada"))
			{
				if(int.Parse(elm.Element("categoriaId").Value) == categoriaId)
				{
					retorno = int.Parse(elm.Element("temporada").Value);
					break;
				}
			}
			return retorno;
		}
	}

	/// <summary>
	/// The getter defaults to 0. The setter changes only an existing matching element, so with no
	/// match the value is dropped, but atualizarLocal still saves the document.
	/// </summary>
	public static int totalPontos
	{
		get
		{
			int retorno = 0;
			foreach(XElement elm in xdoc.Root.Elements("usuarioCategoria"))
			{				
				if(int.Parse(elm.Element("categoriaId").Value) == categoriaId)
				{
					retorno = int.Parse(elm.Element("TotalPontos").Value);
					break;
				}
			}
			return retorno;
		}
		set
		{
			foreach(XElement elm in xdoc.Root.Elements("usuarioCategoria"))
			{				
				if(int.Parse(elm.Element("categoriaId").Value) == categoriaId)
				{
					elm.Element("TotalPontos").Value = value.ToString();
					break;
				}
			}
			atualizarLocal();
		}
	}

	/// <summary>
	/// Same lookup as totalPontos, but the default is 1 and the setter does not call
	/// atualizarLocal. The change stays in memory until something else saves.
	/// </summary>
	public static int faseCampeonato
	{
		get
		{
			int retorno = 1;
			foreach(XElement elm in xdoc.Root.Elements("usuarioCategoria"))
			{				
				if(int.Parse(elm.Element("categoriaId").Value) == categoriaId)
				{
					retorno = int.Parse(elm.Element("faseCampeonato").Value);
					break;
				}
			}
			return retorno;
		}
		set
		{
			foreach(XElement elm in xdoc.Root.Elements("usuarioCategoria"))
			{				
				if(int.Parse(elm.Element("categoriaId").Value) == categoriaId)
				{
					elm.Element("faseCampeonato").Value = value.ToString();
					break;
				}
			}
		}
	}

	/// <summary>
	/// The first pass takes the categoriaId 0 element as a fallback, and the second overrides it
	/// with the current category's element. With categoriaId 4 and elements for 0 and 4 it returns
	/// the one for 4. With only 0 present it returns that one, and with neither it returns null.
	/// carregarLocal strips these elements at load, so only ones added later in the session can be
	/// found.
	/// </summary>
	public static XElement equipe
	{
		get
		{
			XElement retorno = null;
			foreach(XElement elm in xdoc.Root.Elements("usuarioEquipe"))
			{
				if(int.Parse(elm.Element("categoriaId").Value) == 0)
				{
					retorno = elm;
					break;
				}
			}
			foreach(XElement elm in xdoc.Root.Elements("usuarioEquipe"))
			{
				if(int.Parse(elm.Element("categoriaId").Value) == categoriaId)
				{
					retorno = elm;
					break;
				}
			}
			return retorno;
		}
	}

	/// <summary>
	/// The platform is fixed to "Android". Returns the first matching parametroPlataforma element,
	/// or null, which makes ativarPromoShareFB throw.
	/// </summary>
	public static XElement parametroPlataforma
	{
		get
		{
			string plataforma = string.Empty;
			plataforma = "Android"; //default para testes
			
			Debug.Log(plataforma);
			XElement retorno = null;
			foreach(XElement elm in xdoc.Root.Elements("parametroPlataforma"))
			{				
				if(elm.Element("plataforma").Value == plataforma)
				{
					retorno = elm;
					break;
				}
			}
			return retorno;
		}
	}

	/// <summary>
	/// Maps language names to ids 1 to 16. idiomaUtilizado only ever returns "Portuguese" or
	/// "English", so the result here is 1 or 2.
	/// </summary>
	public static int idiomaId()
	{
		string _locale = idiomaUtilizado();
		int retorno = 1;

		if (_locale == "Portuguese")
			retorno = 1;
		else if (_locale == "English")
			retorno = 2;
		else if (_locale == "Spanish")
			retorno = 3;
		else if (_locale == "Chinese")
			retorno = 4;
		else if (_locale == "Danish")
			retorno = 5;
		else if (_locale == "Dutch")
			retorno = 6;
		else if (_locale == "French")
			retorno = 7;
		else if (_locale == "German")
			retorno = 8;
		else if (_locale == "Greek")
			retorno = 9;
		else if (_locale == "Italian")
			retorno = 10;
		else if (_locale == "Japanese")
			retorno = 11;
		else if (_locale == "Korean")
			retorno = 12;
		else if (_locale == "Norwegian")
			retorno = 13;
		else if (_locale == "Russian")
			retorno = 14;
		else if (_locale == "Swedish")
			retorno = 15;
		else if (_locale == "Finnish")
			retorno = 16;

		return retorno;
	}

	public static string territorioId()
	{		
		return campoValor("territorioId");
	}

	/// <summary>
	/// The system language is first checked against idiomasDisponiveis and replaced by English when
	/// absent. Then anything other than Portuguese also becomes English, so Spanish, though listed,
	/// gives "English".
	/// </summary>
	public static string idiomaUtilizado()
	{
		string _local = Application.systemLanguage.ToString();

		bool existeNoDicionario = false;
		for(int i=0;i<=idiomasDisponiveis.Length-1;i++)
		{
			if (_local == idiomasDisponiveis[i])
			{
				existeNoDicionario = true;
				break;
			}
		}
		if (!existeNoDicionario)
		{
			_local = "English";
		}

		if (_local != "Portuguese")
		{
			_local = "English";
		}

		return _local;
	}

	public static bool _hardwareBaixaPerformance = false;
	public static bool hardwareBaixaPerformance()
	{
		return _hardwareBaixaPerformance;
	}

	/// <summary>
	/// Sets origin "1" and saves at the end. first_name, last_name and id use ToString, so those
	/// keys must hold non-null values. gender, timezone and locale go through Convert.ToString,
	/// which gives an empty string for null. A null or missing email becomes a placeholder built
	/// from fug.chaveSessao.
	/// </summary>
	public static void receberTratarDadosFb(IDictionary result)
	{
		usuarioOrigemId = "1"; //Facebook
		first_name = result["first_name"].ToString();
		last_name = result["last_name"].ToString();
		username = string.Empty;
		if (result["email"] == null){
			email = "noemail_" + fug.chaveSessao + "@facebook.com";
		}else{
			email = result["email"].ToString();
		}
		gender = Convert.ToString(result["gender"]);
		timezone = Convert.ToString(result["timezone"]);
		locale = Convert.ToString(result["locale"]);
		redeSocialId = result["id"].ToString();
		atualizarLocal();
	}

	/// <summary>
	/// The JSON must be an object. Otherwise the as-cast yields null and the forwarded call throws
	/// on its first lookup.
	/// </summary>
	public static void receberTratarDadosFb(string jSonResult)
	{		
        print("receberTratarDadosFb STRING - 1");
        var result = MiniJSON.Json2.Deserialize(jSonResult) as Dictionary<string, object>;
        print("receberTratarDadosFb STRING - 2");
        receberTratarDadosFb(result);
        print("receberTratarDadosFb STRING - 3");
}
	
	/// <summary>
	/// Walks paginasCurtidas in dictionary order. For the first page marked false, it looks for a
	/// paginaFbIdiomaCategoria link whose categoriaId is "0" or the current category and whose
	/// idiomaId is "0" or the current language id. Returns that page element, or null when no
	/// unliked page has a fitting link.
	/// </summary>
	public static XElement proximaPaginaNaoCurtida()
	{
		XElement retorno = null;
		foreach(KeyValuePair<XElement, bool> pair in paginasCurtidas)
		{
			if (pair.Value == false)
			{
				XElement nodo = pair.Key;
				foreach(XElement elm in xdoc.Root.Elements("paginaFbIdiomaCategoria"))
				{
					if (nodo.Element("id").Value == elm.Element("paginaFbId").Value)
					{
						if(elm.Element("categoriaId").Value == "0" || elm.Element("categoriaId").Value == categoriaId.ToString())
						{
							if (elm.Element("idiomaId").Value == "0" || elm.Element("idiomaId").Value == idiomaId().ToString())
							{
								retorno = nodo;
								break;
							}
						}
					}
				}
				// The inner break only leaves the link loop, and this one stops the page loop too.
				if (retorno != null) break;
			}
		}
		return retorno;
	}
	
	/// <summary>
	/// Shared by every member here and replaced outright by the static constructor, carregarLocal
	/// and removerLocal, so an XElement held from an earlier document is no longer part of xdoc.
	/// </summary>
	public static XDocument xdoc = new XDocument();
	
	public static string[] idiomasDisponiveis = {"Portuguese","English","Spanish"};
	public static string personagemConfiguracao = string.Empty;
	public static Texture imagem = null;
	public static byte[] imagemBytes = null;
	public static Texture2D imagemCopia = null;
	public static Texture2D imagemPerfilPadraoMasculino = null;
	public static Texture2D imagemPerfilPadraoFeminino = null;
	public static string senha = string.Empty;
	/// <summary>
	/// Keys are page elements, and the value is true once that page is liked.
	/// </summary>
	public static Dictionary<XElement, bool> paginasCurtidas = null;

	public static bool recarregouEnergia = false;
	
	public static bool imagemPerfilSalva = false;
	
	public static string chavePartidaDesafio = string.Empty;
	public static string urlOrigem = string.Empty;
	public static bool facebookIniciado = false;
	public static float ultimoEnvioRemoto = 0f;

	public static string facebookDadosAmigos = string.Empty;
	public static string facebookDadosAmigosComAplicativo = string.Empty;
	public static string facebookDadosAmigosProspectados = string.Empty;
	public static bool atualizarImagemPerfilNoServidor = false;
	public static bool compartilhouApp = false;
	public static bool bacaninha = false;
	public static string facebookAccessTokenNavegador = string.Empty;
	public static bool inicioPorScenePreLoad = false;
	
	/// <summary>
	/// Runs once, before the first use of any static member. It loads the default profile textures,
	/// starts a fresh document, then restores saved data.
	/// </summary>
	static Usuario()
	{	
		imagemPerfilPadraoMasculino = Resources.Load("padraoMasculino") as Texture2D;
		imagemPerfilPadraoFeminino = Resources.Load("padraoFeminino") as Texture2D;
		xdoc = new XDocument();
		paginasCurtidas = new Dictionary<XElement, bool>();
		carregarLocal();

		// Any one condition is enough: at most 60 MB of graphics memory, one of two named GPUs,
		// Android 2.x, a single core, or at most 395 MB of system memory.
		if (SystemInfo.graphicsMemorySize <= 60 || SystemInfo.graphicsDeviceName == "PowerVR SGX 535" || SystemInfo.graphicsDeviceName == "PowerVR SGX 540" || SystemInfo.operatingSystem.Contains("Android OS 2.") || SystemInfo.processorCount == 1 || SystemInfo.systemMemorySize <= 395)
		{				
			_hardwareBaixaPerformance = true;
		}
	}

	private static void carregarLocal()
	{
		atualizarImagemPerfilNoServidor = false;
		Debug.Log("Recuperando...");
		// An empty string is passed in when the "dados" key is not present.
		string xmlString = Seguranca.Decrypt(PlayerPrefs.GetString("dados", string.Empty));
		Debug.Log("Recuperado:" + xmlString);

		if (xmlString.Length > 0 && xmlString.Contains("<") && xmlString.Contains(">"))
		{
			// A rough integrity check compares the first tag name with the last. "<root>…</root>"
			// gives "root" for both. Text ending in "</usuario>" gives "usuario", which does not
			// match, so the stored key is deleted and loading starts empty.
			string TAG1 = xmlString.Split('>')[0].Replace("<",string.Empty).Trim();
			string TAG2 = xmlString.Substring(xmlString.LastIndexOf("<")).Replace("<",string.Empty).Replace(">",string.Empty).Replace("/",string.Empty).Trim();
			if (TAG1 != TAG2)
			{
				PlayerPrefs.DeleteKey("dados");
				xmlString = string.Empty;
			}
		}

		if (xmlString.Length>0)
		{
			Usuario.xdoc = XDocument.Parse(xmlString);
			// Runs after xdoc is assigned, because id and imagemEstiloId read from it.
			if(id != string.Empty && imagemEstiloId == "3")
				imagemPerfilSalva = true;
			//Remove dados de uma equipe específica
			if(Usuario.xdoc.Root != null)
			{
				// Copied into a list first, so removing elements does not disturb the lazy
				// Elements enumeration.
				foreach(XElement elm in new List<XElement>(Usuario.xdoc.Root.Elements("usuarioEquipe")))
				{
					elm.Remove();
				}
			}
		}
	}

	/// <summary>
	/// Clears memory and the stored key without calling PlayerPrefs.Save.
	/// </summary>
	public static void removerLocal()
	{
		atualizarImagemPerfilNoServidor = false;
		Usuario.xdoc = new XDocument();
		PlayerPrefs.DeleteKey("dados");
	}
	
	public static void atualizarLocal()
	{
		// An XDocument with no content serializes to an empty string, so nothing is written until
		// something has been added.
		if(Usuario.xdoc.ToString().Length > 0)
		{
			Debug.Log("Salvando xml...");
			string s = Usuario.xdoc.ToString();
			print(s);
			if(s.Contains("</usuario>"))
			{
				//trata um problema ocorrido em algumas versões. O problema ocorria quando desconectava e reconectava na mesma equipe fechando todas as letras. 
				//Aparentemente ocorria alguma exceção no parse do xml
				s = s.Replace("|",String.Empty);
				// Any "|" in the text is removed first, so that the first "</usuario>" is the only
				// marker. Only the text before it is kept, with "</usuario></root>" added, so
				// elements after the usuario element are not saved. For example,
				// "<root><usuario>…</usuario><usuarioCategoria>…</usuarioCategoria></root>" is
				// stored as "<root><usuario>…</usuario></root>".
				s = s.Replace("</usuario>","|");
				s = s.Split("|"[0])[0] + "</usuario></root>";
			}
			print(s);
			PlayerPrefs.SetString("dados",Seguranca.Encrypt(s));
			PlayerPrefs.Save();
			Debug.Log("Salvo");
			Debug.Log(PlayerPrefs.GetString("dados"));
		}
	}

	public static void tratarAtualizacaoPersonagemServidor()
	{
	}

	public static string campoValor(string campo)
	{
		// Each missing level gives an empty string, so callers never get null.
		if(Usuario.xdoc.Root == null) return string.Empty;
		if(Usuario.xdoc.Root.Element("usuario") == null) return string.Empty;
		if(Usuario.xdoc.Root.Element("usuario").Element(campo) == null) return string.Empty;
		return Usuario.xdoc.Root.Element("usuario").Element(campo).Value;
	}
	
	/// <summary>
	/// Creates root, usuario and the field as needed. It only changes memory, and atualizarLocal
	/// must be called to persist.
	/// </summary>
	public static void campoValorAtualizar(string campo, string valor)
	{
		if(Usuario.xdoc.Root == null)
		{
			Usuario.xdoc.Add(new XElement("root"));
		}
		if(Usuario.xdoc.Root.Element("usuario") == null)
		{
			Usuario.xdoc.Root.Add(new XElement("usuario"));
		}
		if(Usuario.xdoc.Root.Element("usuario").Element(campo) == null)
		{
			Usuario.xdoc.Root.Element("usuario").Add(new XElement(campo));
		}
		Usuario.xdoc.Root.Element("usuario").Element(campo).Value = valor;
	}
	
	public static string manifestoVersao()
	{		
		string xmlString = Resources.Load("manifestoVersao").ToString();
		XDocument xdoc = XDocument.Parse(xmlString);

		string xmlRetorno = "<root>";
		string nomeDicionario = string.Empty;
		
		foreach(XElement elm in xdoc.Root.Element("questao").Elements())
		{
			if (elm.Attribute("idioma").Value == idiomaUtilizado())
			{
				// "_"[0] is the character '_'. A name such as "elm_4_12" gives c "4" and q "12",
				// and the key "manifesto_English_4_12".
				string c = elm.Name.ToString().Replace("elm_",string.Empty).Split("_"[0])[0];
				string q = elm.Name.ToString().Replace("elm_",string.Empty).Split("_"[0])[1];
				nomeDicionario = "manifesto_" + idiomaUtilizado() + "_" + c + "_" + q;

				//verifica se o arquivo foi atualizado. se houver uma versao mais atual, deleta o arquivo
				int versaoAtualizadaLocal = PlayerPrefs.GetInt(nomeDicionario,0);
				// A stored version of 0 means nothing is cached. A stored version older than the
				// manifest's deletes the key and the cached .dat file. Otherwise the element keeps
				// the locally stored version number.
				if (versaoAtualizadaLocal > 0)
				{
					if (versaoAtualizadaLocal < int.Parse(elm.Attribute("versao").Value))
					{
						PlayerPrefs.DeleteKey(nomeDicionario);
						if(File.Exists(Application.persistentDataPath+"/" + idiomaUtilizado() + "_" + c + "_" + q + ".dat"))
							File.Delete(Application.persistentDataPath+"/" + idiomaUtilizado() + "_" + c + "_" + q + ".dat");
					}else{
						elm.Attribute("versao").Value = versaoAtualizadaLocal.ToString();
					}
				}
				
				xmlRetorno = xmlRetorno + elm.ToString();
			}
		}
		foreach(XElement elm in xdoc.Root.Element("questao").Elements())
		{
			if (elm.Attribute("idioma").Value != idiomaUtilizado() || xmlRetorno.Contains(elm.ToString())) continue;
			string c = elm.Name.ToString().Replace("elm_",string.Empty).Split("_"[0])[0];
			string q = elm.Name.ToString().Replace("elm_",string.Empty).Split("_"[0])[1];
			nomeDicionario = "manifesto_" + idiomaUtilizado() + "_" + c + "_" + q;

			//verifica se o arquivo foi atualizado. se houver uma versao mais atual, deleta o arquivo
			int versaoAtualizadaLocal = PlayerPrefs.GetInt(nomeDicionario,0);
			if (versaoAtualizadaLocal > 0)
			{
				if (versaoAtualizadaLocal < int.Parse(elm.Attribute("versao").Value))
				{
					PlayerPrefs.DeleteKey(nomeDicionario);
					if(File.Exists(Application.persistentDataPath+"/" + nomeDicionario + ".dat"))
						File.Delete(Application.persistentDataPath+"/" + nomeDicionario + ".dat");
				}else{
					elm.Attribute("versao").Value = versaoAtualizadaLocal.ToString();
				}
			}
			
			xmlRetorno = xmlRetorno + elm.ToString();
		}

		xmlRetorno = xmlRetorno + "</root>";
		
		return xmlRetorno;
	}
	
	public static bool ativarPromoShareFB()
	{
		bool retorno = false;
		// Needs parametroPlataforma to be non-null and to have a promoShareFB child.
		string valor = parametroPlataforma.Element("promoShareFB").Value;
		if (valor == "*")
		{
			retorno = true;
		}
		else
		{
			string l = territorioId();
			// The list is matched exactly, without trimming: "BR,PT" matches territory "PT", while
			// "BR, PT" does not. Setting i to t.Length ends the loop after the first match.
			string[] t = valor.Split(","[0]);
			for(int i=0;i<=t.Length-1;i++)
			{
				if (l == t[i])
				{
					retorno = true;
					i = t.Length;
				}
			}
		}
		return retorno;
	}

}
