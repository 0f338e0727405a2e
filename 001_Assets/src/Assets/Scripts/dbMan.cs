/*
 * Looks up a named field in a pipe-split record by its column position, taken from the
 * pipe-separated name list in Usuario.campoValor("dicionario") and built once; unknown names or
 * short records return empty.
 */
using UnityEngine; 
using System.Collections.Generic; 

public class dbMan : MonoBehaviour 
{
	static Dictionary<string, int> dicionarioCampos = new Dictionary<string, int>();
	
	public static string campoValor(string[] dados, string campo)
	{
		if(dicionarioCampos.Count == 0)
		{
			string[] matriz = Usuario.campoValor("dicionario").Split(new char[]{'|'});
			
			for(int p = 0; p <= matriz.Length - 1; p++)
			{
				dicionarioCampos.Add(matriz[p], p);
			}
		}
		
		try
		{
			return dados[dicionarioCampos[campo]];
		}
		catch
		{
			return string.Empty;
		}
	}
}
