/*
 * Exposes a COM object that passes COM client calls to a session-based WCF service over one
 * channel held in com. Set_Appserver builds that channel and must run before any other call.
 * ProgramLogin then logs in and keeps its input so that a lost session can be rebuilt. Each
 * pass-through method turns COM variants into object arrays, calls the matching service operation
 * and converts WCF errors into COMException. Several methods react to a communication failure or
 * timeout by calling InicializaServer, which rebuilds the channel and replays the stored login,
 * and then retry the call once. Dispose closes the channel, or aborts it if it has faulted.
 */
using KactusDiscovery;
using KEdCrievBD.ServiceReference;
using Midas;
using System;
using System.Runtime.InteropServices;
using System.ServiceModel;

namespace KEdCrievBD
{
    /// <summary>
    /// AutoDual gives COM clients a dual interface over the class's public members, including those
    /// of IAppServer. Clients create the object by this ProgId or GUID.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ProgId("KEdCrievBD.KEdCriev")]
    [Guid("3365B906-816A-43BD-BF5F-ED9B15E56BE3")]
    [ComVisible(true)]
    public class KEdCriev : IKEdCriev, IAppServer, IDisposable
    {
        #region Propiedades
        /// <summary>
        /// The service proxy is null until Set_Appserver runs. A call made before that fails inside
        /// its try block and reaches the caller as a COMException.
        /// </summary>
        IKEdCrievWCF com;
        /// <summary>
        /// Holds the login input kept by ProgramLogin, so that InicializaServer can log a rebuilt
        /// session in again with the same data.
        /// </summary>
        object g_data_in;
        /// <summary>
        /// Receives the output of the replayed login. When the replay returns 1, g_Txterror becomes
        /// the COMException text.
        /// </summary>
        object g_data_out;
        string g_Txterror;

        /// <summary>
        /// Holds the endpoint from the last Set_Appserver call, which InicializaServer reuses to
        /// build a new channel.
        /// </summary>
        string g_IpServidor;
        string g_Puerto;

        /// <summary>
        /// This text follows the exception type name when a communication failure or timeout is
        /// reported rather than retried. In the AS_ methods and Generic it comes directly after the
        /// name, for example "System.TimeoutException" followed straight by this text. In the later
        /// methods two spaces separate them.
        /// </summary>
        string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        #endregion

        #region Métodos Comunes
        /// <summary>
        /// Método circular que se encarga de inicializar el servidor por medio del Set_Appserver, y la función
        /// ProgramLogin
        /// </summary>
        void InicializaServer()
        {
            // A new channel is built from the stored endpoint first. The contract requires a
            // session, so that channel must be logged in before any retried call.
            Set_Appserver(g_IpServidor, g_Puerto);

            // Only a return of 1 counts as failure here. ProgramLogin returns 0 when its own call
            // hits a communication failure or timeout, so such a failure does not throw here and
            // the caller's retry still goes ahead.
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
                throw new COMException(g_Txterror);
        }

        /// <summary>
        /// Método que se encarga de inicializar el servidor utilizando la conexión de canal wcf
        /// </summary>
        /// <param name="pStIpServidor">Ip Servidor</param>
        /// <param name="pStPuerto">Puerto</param>
        public void Set_Appserver(string pStIpServidor, string pStPuerto)
        {
            g_IpServidor = pStIpServidor;
            g_Puerto = pStPuerto;

            // The wrapper is not kept; only its channel is. Calling this again aborts the previous
            // channel, once the new one is built, so that its session is released.
            ServiceWrapper<IKEdCrievWCF> consManager = new ServiceWrapper<IKEdCrievWCF>(pStIpServidor, pStPuerto);
            if (com != null)
                ((IClientChannel)com).Abort();
            com = consManager.Channel;
        }
        #endregion

        #region Implementación Datasnap
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            // The order of the catch blocks matters. FaultException derives from
            // CommunicationException, so it must be caught first; otherwise server faults would
            // trigger a reconnect and retry instead of being reported.
            try
            {
                var valueReturn = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);

                // A null result is returned as DBNull.Value, which COM interop marshals as a null
                // variant rather than an empty one.
                if (valueReturn == null)
                    return DBNull.Value;

                return valueReturn;
            }

            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                // Reconnects and retries once. An exception thrown by the retry is not caught by
                // the sibling handlers, so it reaches the caller with its own type rather than as
                // COMException.
                InicializaServer();
                var valueReturn = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);

                if (valueReturn == null)
                    return DBNull.Value;

                return valueReturn;
            }

            catch (TimeoutException)
            {
                // In this method a timeout gets the same single reconnect and retry as a
                // communication failure.
                InicializaServer();
                var valueReturn = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);

                if (valueReturn == null)
                    return DBNull.Value;

                return valueReturn;
            }
            catch (Exception ex)
            {
                // Any other error is reported as the exception's full type name followed directly
                // by its message, with no separator.
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            if (CommandText == null)
                CommandText = "";

            // A DBNull Params becomes an empty string, which the next step wraps. DBNull therefore
            // becomes the one-element array [""]. An object[] passes through unchanged, and any
            // other single value v becomes [v].
            if (Params is DBNull)
                Params = "";

            object[] FParams;

            if ((Params is object[]) && !(Params is DBNull))
                FParams = (object[])Params;

            else
            {
                FParams = new object[1];
                FParams[0] = Params;
            }

            try
            {
                var valueReturn = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref FParams, ref OwnerData);
                // Params is set to the parameters the server returned in FParams.
                Params = FParams;
                return valueReturn;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                // Reconnects and retries once. The retried call's returned parameters are copied
                // back into Params, as on the first attempt.
                InicializaServer();
                var valueReturn = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref FParams, ref OwnerData);
                Params = FParams;
                return valueReturn;
            }

            catch (TimeoutException)
            {
                InicializaServer();
                var valueReturn = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref FParams, ref OwnerData);
                Params = FParams;
                return valueReturn;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }

        }

        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] ParamsCont;

            // A DBNull Data is sent as the one-element array [""]. Any other value is cast to
            // object[] before the try, so a value that is not an array reaches the caller as
            // InvalidCastException rather than COMException.
            if (!(Data is DBNull))
                ParamsCont = (object[])Data;

            else
            {
                ParamsCont = new object[1];
                ParamsCont[0] = "";
            }

            try { return com.AS_DataRequest(ProviderName, ParamsCont); }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                // A communication failure leads to one reconnect and retry. A timeout, unlike in
                // AS_ApplyUpdates, is reported with the inactivity text and not retried.
                InicializaServer();
                return com.AS_DataRequest(ProviderName, ParamsCont);

            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Follows the same pattern as AS_DataRequest: one reconnect and retry on a communication
        /// failure, and the inactivity text on a timeout.
        /// </summary>
        public object AS_GetProviderNames()
        {
            try { return com.AS_GetProviderNames(); }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try { return com.AS_GetParams(ProviderName, ref OwnerData); }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Follows the same retry and reporting pattern as AS_GetParams, with OwnerData passed by
        /// reference on both attempts.
        /// </summary>
        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try { return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData); }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Unlike the other AS_ methods, this one does not retry a communication failure. It
        /// reports the failure as COMException with the raw message, so this call does not rebuild
        /// a dropped session.
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try { com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData); }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        private void OnChannelFaulted(object sender, EventArgs e)
        {
        }
        #endregion

        #region Métodos wcf
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                // The input is stored before the call, so even a login that fails becomes the one
                // that InicializaServer replays later.
                g_data_in = p_data_in;
                // p_data_in must be an object[] or null. Any other type throws
                // InvalidCastException inside the try, which is rethrown as COMException carrying
                // only its message.
                object[] FIN = (object[])p_data_in;

                object[] FOUT;

                var valueReturn = com.ProgramLogin(FIN, out FOUT, out p_txtError);

                p_data_out = FOUT;

                return valueReturn;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                // Communication failures and timeouts do not throw here. They return 0, with the
                // boxed integer 0 in p_data_out and the exception message in p_txtError.
                p_data_out = 0;
                p_txtError = ex.Message;
                return 0;
            }
            catch (TimeoutException ex)
            {
                p_data_out = 0;
                p_txtError = ex.Message;
                return 0;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.Message);
            }

        }

        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] FIN;

            // A DBNull input is sent as [""]. Anything else is cast to object[] outside the try,
            // so a wrong type is not wrapped in COMException.
            if (pDataIN is DBNull)
            {
                FIN = new object[1];
                FIN[0] = "";
            }
            else
                FIN = (object[])pDataIN;

            try { object[] FOUT; var valueReturn = com.Generic(FIN, out FOUT); pDataOUT = FOUT; return valueReturn; }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                // Generic never reconnects. Both communication failures and timeouts become a
                // COMException made of the type name and the inactivity text.
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Returns the service's DateTime result unchanged. Nothing is retried, and failures are
        /// reported as the type name, two spaces and then the text.
        /// </summary>
        public DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }

            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// The methods from here through AsignaEmpresa forward their arguments, casting object
        /// inputs to object[], and none of them reconnects. A server fault keeps only its message.
        /// Any other failure gets the type name, two spaces and either the inactivity text or the
        /// exception message.
        /// </summary>
        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                // The cast is inside the try, so an argument that is not an array reaches the
                // caller as a COMException naming InvalidCastException.
                object[] FIN = (object[])pArrPrograma;
                object[] FOUT;

                com.BuscarPathProgramaArreglo(FIN, pStParams, pStTipUsua, pStCodUsua, out FOUT);

                pDataOUT = FOUT;
            }

            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public int GenerarRMT(object pDataIN)
        {
            try
            {
                object[] FIN = (object[])pDataIN;

                return com.GenerarRMT(FIN);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                object[] FIN = (object[])pDataIN;
                com.AsignaEmpresa(FIN);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Like AS_ApplyUpdates and AS_GetRecords, this method retries once after both
        /// communication failures and timeouts.
        /// </summary>
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                object[] FIN = (object[])pDataIN;
                object[] FOUT;
                var valueReturn = com.EjecutarSQL(FIN, out FOUT, out pStError);

                pDataOUT = FOUT;

                return valueReturn;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                // The input is cast again because FIN, declared in the try block, is out of scope
                // here. pDataOUT and pStError come only from the retried call.
                InicializaServer();
                object[] FIN = (object[])pDataIN;
                object[] FOUT;
                var valueReturn = com.EjecutarSQL(FIN, out FOUT, out pStError);

                pDataOUT = FOUT;

                return valueReturn;
            }
            catch (TimeoutException)
            {
                InicializaServer();
                object[] FIN = (object[])pDataIN;
                object[] FOUT;
                var valueReturn = com.EjecutarSQL(FIN, out FOUT, out pStError);

                pDataOUT = FOUT;

                return valueReturn;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public void Dispose()
        {
            if (com != null)
            {
                // Close throws on a faulted channel, so a faulted channel is aborted instead.
                // Close lets a healthy session end normally.
                if (((IClientChannel)com).State == System.ServiceModel.CommunicationState.Faulted)
                {
                    ((IClientChannel)com).Abort();

                }
                else
                {
                    ((IClientChannel)com).Close();
                }
            }
        }
        #endregion
    }
}
