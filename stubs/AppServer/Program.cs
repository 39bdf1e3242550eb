// Plain stand-in for the application server, which is not rebuilt. It hosts the project's own contract
// IKEdCrievWCF on net.tcp at 127.0.0.1:PORT, one instance per session, and answers each call from what it
// was sent and from its session's user. Every call prints one line: the operation, its arguments and the user.
using KEdCrievBD.ServiceReference;
using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Threading;

namespace AppServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, Namespace = "http://kactus")]
    public class Servidor : IKEdCrievWCF
    {
        string usuario = "";

        static void Main(string[] args)
        {
            ServiceHost host = new ServiceHost(typeof(Servidor));
            host.AddServiceEndpoint(typeof(IKEdCrievWCF), new NetTcpBinding(SecurityMode.None), "net.tcp://127.0.0.1:" + args[0] + "/");
            host.Description.Behaviors.Find<ServiceDebugBehavior>().IncludeExceptionDetailInFaults = true;
            // Mono accepts no new session past any of these limits (10 sessions and 16 calls or instances by default).
            host.Description.Behaviors.Add(new ServiceThrottlingBehavior { MaxConcurrentSessions = 1000, MaxConcurrentCalls = 1000, MaxConcurrentInstances = 1000 });
            host.Open();
            Console.WriteLine("AppServer listo en 127.0.0.1:" + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        static string Texto(object valor)
        {
            object[] arreglo = valor as object[];
            if (arreglo != null)
                return "[" + string.Join(",", arreglo.Select(Texto)) + "]";
            return valor is string ? "\"" + valor + "\"" : Convert.ToString(valor);
        }

        string Registra(string operacion, params object[] args)
        {
            string linea = operacion + "(" + string.Join(", ", args.Select(Texto)) + ") usuario=" + usuario;
            Console.WriteLine(linea);
            return linea;
        }

        string Proveedor(string operacion, string ProviderName, params object[] args)
        {
            string linea = Registra(operacion, new object[] { ProviderName }.Concat(args).ToArray());
            if (string.IsNullOrEmpty(ProviderName))
                throw new FaultException(operacion + ": proveedor vacío");
            return linea;
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            string entrada = Convert.ToString(pDataIN.FirstOrDefault());
            Registra("ProgramLogin", (object)pDataIN);
            pDataOUT = pDataIN;
            if (entrada == "")
            {
                pStError = "Usuario vacío";
                return 1;
            }
            usuario = entrada;
            pStError = "";
            return 0;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            pDataOUT = pDataIN.Concat(new object[] { usuario }).ToArray();
            Registra("Generic", (object)pDataIN);
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            Registra("BuscarFechaServidor");
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            Registra("ActualizarSalidas", pStCodProg);
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            pDataOUT = pArrPrograma.Select(p => (object)(usuario + "/" + pStTipUsua + "/" + pStCodUsua + "/" + p + "?" + pStParams)).ToArray();
            Registra("BuscarPathProgramaArreglo", pArrPrograma, pStParams, pStTipUsua, pStCodUsua);
        }

        public int GenerarRMT(object[] pDataIN)
        {
            Registra("GenerarRMT", (object)pDataIN);
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            Registra("AsignaEmpresa", (object)pDataIN);
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            pDataOUT = pDataIN.Concat(new object[] { usuario }).ToArray();
            pStError = "";
            Registra("EjecutarSQL", (object)pDataIN);
            return pDataIN.Length;
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            OwnerData = Proveedor("AS_ApplyUpdates", ProviderName, Delta, MaxErrors, OwnerData);
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            RecsOut = Params.Length;
            return Proveedor("AS_GetRecords", ProviderName, Count, Options, CommandText, Params, OwnerData);
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            return Proveedor("AS_DataRequest", ProviderName, (object)Data);
        }

        public object AS_GetProviderNames()
        {
            return Registra("AS_GetProviderNames");
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            return Proveedor("AS_GetParams", ProviderName, OwnerData);
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            return Proveedor("AS_RowRequest", ProviderName, Row, RequestType, OwnerData);
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            Proveedor("AS_Execute", ProviderName, CommandText, Params, OwnerData);
        }
    }
}
