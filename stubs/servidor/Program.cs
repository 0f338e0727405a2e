// Stand-in for the game's server: starts it on 127.0.0.1 at the port given (8089 by default) and waits.
using System;
using System.IO;
using System.Threading;

namespace servidor
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			int porta = args.Length > 0 ? int.Parse(args[0]) : 8089;
			Servidor s = new Servidor(porta, Path.Combine(AppContext.BaseDirectory, "dados.xml"));
			s.Iniciar();
			Console.WriteLine("servidor: http://127.0.0.1:" + porta + "/ (Ctrl+C para sair)");
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
