using KEdCrievBD;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Starts the stand-in application server as its own process on a free loopback port and keeps the
    /// lines it prints.
    /// </summary>
    public class Servidor : IDisposable
    {
        public readonly string Puerto;
        Process proceso;
        readonly List<string> lineas = new List<string>();

        /// <summary>
        /// Every client stays referenced to the end: a collected client ends its session, and Mono's host
        /// may miss a connection that comes at that moment.
        /// </summary>
        readonly List<KEdCriev> clientes = new List<KEdCriev>();

        public Servidor()
        {
            TcpListener libre = new TcpListener(IPAddress.Loopback, 0);
            libre.Start();
            Puerto = ((IPEndPoint)libre.LocalEndpoint).Port.ToString();
            libre.Stop();
            Inicia();
        }

        void Inicia()
        {
            lock (lineas)
                lineas.Clear();
            proceso = new Process { StartInfo = new ProcessStartInfo("mono", "AppServer.exe " + Puerto)
            {
                WorkingDirectory = AppContext.BaseDirectory,
                UseShellExecute = false,
                RedirectStandardOutput = true
            } };
            proceso.OutputDataReceived += (s, e) => { lock (lineas) lineas.Add(e.Data); };
            proceso.Start();
            proceso.BeginOutputReadLine();
            Assert.NotNull(Linea("listo"));
        }

        /// <summary>Kills the server and starts it again on the same port.</summary>
        public void Reinicia()
        {
            proceso.Kill();
            proceso.WaitForExit();
            Inicia();
        }

        /// <summary>The first printed line that holds the text, waiting up to ten seconds for it.</summary>
        public string Linea(string texto)
        {
            for (int i = 0; i < 100; i++)
            {
                lock (lineas)
                {
                    string linea = lineas.FirstOrDefault(l => l != null && l.Contains(texto));
                    if (linea != null)
                        return linea;
                }
                Thread.Sleep(100);
            }
            return null;
        }

        /// <summary>A KEdCriev connected as the COM client does it, before any login.</summary>
        public KEdCriev Conectado()
        {
            KEdCriev cliente = new KEdCriev();
            clientes.Add(cliente);
            cliente.Set_Appserver("127.0.0.1", Puerto);
            return cliente;
        }

        /// <summary>A KEdCriev connected and logged in as the COM client does it.</summary>
        public KEdCriev Cliente(string usuario)
        {
            KEdCriev cliente = Conectado();
            object salida;
            string error;
            Assert.Equal(0, cliente.ProgramLogin(new object[] { usuario }, out salida, out error));
            return cliente;
        }

        public void Dispose()
        {
            proceso.Kill();
        }
    }

    [CollectionDefinition("Servidor")]
    public class ColeccionServidor : ICollectionFixture<Servidor>
    {
    }
}
