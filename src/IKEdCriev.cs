/*
 * Declares the COM-visible contract, under a fixed GUID, that COM clients call on KEdCriev.
 * Set_Appserver opens the service channel and must be called first. Every other member is passed
 * by KEdCriev to the service operation of the same name, and failures come back as COMException.
 */
using System;
using System.Runtime.InteropServices;

namespace KEdCrievBD
{
    /// <summary>
    /// Esta interfaz identifica los métodos que se pueden consultar desde Kactus
    /// </summary>
    /// 

    [ComVisible(true)]
    [Guid("0F429C9A-B4AF-49AC-BFBD-1D98FEE3BB6F")]
    public interface IKEdCriev
    {

        void Set_Appserver(string pStIpServidor, string pStPuerto);

        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
        int Generic(object pDataIN, out object pDataOUT);
        DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
        int GenerarRMT(object pDataIN);
        void AsignaEmpresa(object pDataIN);
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);

    }
}
