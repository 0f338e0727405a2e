using System;
using System.Security.Cryptography;
using System.Text;

// Cifra os valores trocados com o servidor (texto em Base64) e codifica senhas (sem volta)
public class Seguranca {
	private static readonly byte[] chave = SHA256.HashData(Encoding.UTF8.GetBytes("hmapp.maxquiz.chave"));
	private static readonly byte[] vetor = MD5.HashData(Encoding.UTF8.GetBytes("hmapp.maxquiz.vetor"));

	public static string Encrypt(string texto) {
		using (Aes aes = Aes.Create()) {
			aes.Key = chave;
			return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(texto ?? string.Empty), vetor));
		}
	}

	public static string Decrypt(string texto) {
		if (string.IsNullOrEmpty(texto)) {
			return string.Empty;
		}
		try {
			using (Aes aes = Aes.Create()) {
				aes.Key = chave;
				return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(texto), vetor));
			}
		} catch (FormatException) {
			return string.Empty;
		} catch (CryptographicException) {
			return string.Empty;
		}
	}

	public static string CodificarSenha(string senha) {
		return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes("hmapp" + (senha ?? string.Empty)))).ToLowerInvariant();
	}
}
