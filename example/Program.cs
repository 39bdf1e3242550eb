// Hace la parte del cliente COM: crea KEdCriev (como lo haría COM por su ProgId KEdCrievBD.KEdCriev),
// se conecta, inicia sesión y muestra las respuestas de algunas llamadas.
// Uso: mono example/bin/Debug/net48/Example.exe IP PUERTO USUARIO
using KEdCrievBD;
using System;

namespace Example
{
    class Program
    {
        static int Main(string[] args)
        {
            KEdCriev servidor = new KEdCriev();
            servidor.Set_Appserver(args[0], args[1]);

            object salida;
            string error;
            if (servidor.ProgramLogin(new object[] { args[2] }, out salida, out error) == 1)
            {
                Console.WriteLine("Login rechazado: " + error);
                return 1;
            }

            Console.WriteLine("BuscarFechaServidor: " + servidor.BuscarFechaServidor());
            int resultado = servidor.Generic(new object[] { "consulta", 1 }, out salida);
            Console.WriteLine("Generic: " + resultado + " " + string.Join(",", (object[])salida));
            resultado = servidor.EjecutarSQL(new object[] { "SELECT 1" }, out salida, out error);
            Console.WriteLine("EjecutarSQL: " + resultado + " " + string.Join(",", (object[])salida) + " " + error);
            Console.WriteLine("AS_GetProviderNames: " + servidor.AS_GetProviderNames());

            servidor.Dispose();
            return 0;
        }
    }
}
