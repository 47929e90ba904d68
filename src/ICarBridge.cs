/*
 * Declares the COM-visible contract, under a fixed interface GUID, for the bridge calls that
 * KNmHiCar forwards to the remote service. Arguments and results travel as untyped object values
 * so COM clients can pass variant arrays.
 */
using Midas;
using System;
using System.Runtime.InteropServices;
namespace KNmHiCarBD
{
    [Guid("BB4F1F7D-69E0-48AF-A96D-E4DA845DB486")]
    [ComVisible(true)]
    public interface ICarBridge
    {
        void Set_Appserver(string servidor, string servicio);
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
