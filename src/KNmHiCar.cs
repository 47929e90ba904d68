/*
 * Exposes a remote WCF service to COM clients by forwarding each call through one shared channel
 * proxy, converting variant arguments into the object arrays the service contract expects.
 * Set_Appserver builds the channel and remembers the server and service names, and ProgramLogin
 * remembers its input, so both must run before other calls. On a dropped connection, several
 * methods rebuild the channel, log in again with the stored data and repeat the call once. Other
 * methods, and every other failure, surface as COMException. Dispose closes or aborts the channel
 * depending on its state.
 */
using Midas;
using System;
using System.Runtime.InteropServices;
using System.ServiceModel;
namespace KNmHiCarBD
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("A525C990-1991-402F-9229-F105B75D80AA")]
    [ProgId("KNmHiCarBD.KNmHiCar")]
    public class KNmHiCar : ICarBridge, IAppServer, IDisposable
    {
        /// <summary>
        /// Appended after the exception type name when a call times out or loses its connection.
        /// For example, a timeout in AS_GetProviderNames yields System.TimeoutException followed
        /// directly by this message, with no separator.
        /// </summary>
        private string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        /// <summary>
        /// Channel proxy shared by every call; null until Set_Appserver runs, and replaced whenever
        /// InicializaServer reconnects.
        /// </summary>
        private ServiceReference.IKNmHiCarWCF com;

        public KNmHiCar()
        {
        }

        /// <summary>
        /// Last login input and results, kept so InicializaServer can replay the same login after a
        /// reconnect.
        /// </summary>
        private object g_data_in;
        private object g_data_out;
        private string g_Txterror;

        /// <summary>
        /// Connection target remembered by Set_Appserver for reconnects.
        /// </summary>
        private string g_servidor;
        private string g_servicio;

        /// <summary>
        /// Rebuilds the channel and logs in again with the stored arguments. A login result of 1,
        /// which ProgramLogin also returns for communication and timeout failures, ends the retry
        /// with a COMException carrying the login error text.
        /// </summary>
        private void InicializaServer()
        {
            Set_Appserver(g_servidor, g_servicio);
            if (this.ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
            {
                throw (new COMException(g_Txterror));
            }
        }
        public void Set_Appserver(string servidor, string servicio)
        {
            g_servidor = servidor;
            g_servicio = servicio;
            // The wrapper's Channel becomes the proxy, and any proxy already held in com is
            // replaced.
            com = new KactusDiscovery.ServiceWrapper<ServiceReference.IKNmHiCarWCF>(servidor, servicio).Channel;
        }

        private void OnChannelFaulted(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// On a lost connection the call is retried once after InicializaServer; a timeout is not
        /// retried.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            // FaultException must be caught before CommunicationException, which it derives from,
            // so service-side faults are reported rather than retried.
            try
            {
                // A null result becomes DBNull.Value so COM callers receive a null variant instead
                // of a null reference.
                return com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData) ?? DBNull.Value;
            }
            catch (System.ServiceModel.FaultException ex) { throw new COMException(ex.Message); }
            catch (System.ServiceModel.CommunicationException) { InicializaServer(); return com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData) ?? DBNull.Value; }
            catch (System.TimeoutException ex) { throw new COMException(ex.GetType().FullName + Message); }
            catch (Exception ex) { throw new COMException(ex.GetType().FullName + ex.Message); }
        }

        /// <summary>
        /// Unlike most methods here, both lost connections and timeouts trigger one reconnect and
        /// retry.
        /// </summary>
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            // A null CommandText is sent as an empty string.
            if (CommandText == null) { CommandText = ""; }
            // A DBNull Params becomes an empty string, which the next line wraps, so the service
            // receives a one-element array holding an empty string.
            if (Params is System.DBNull) { Params = ""; }
            // Arrays pass through unchanged, while any single value is wrapped; for example, 5
            // becomes a one-element array holding 5.
            object[] ParamsRef = (object[])(Params is object[] ? Params : new object[] { Params });
            // On success the caller's Params is reset to an empty string, so whatever the service
            // writes back into ParamsRef is not returned.
            try { var ret = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref ParamsRef, ref OwnerData); Params = ""; return ret; }
            catch (System.ServiceModel.FaultException ex) { throw new COMException(ex.Message); }
            catch (System.ServiceModel.CommunicationException) { InicializaServer(); var ret = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref ParamsRef, ref OwnerData); Params = ""; return ret; }
            catch (System.TimeoutException) { InicializaServer(); var ret = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref ParamsRef, ref OwnerData); Params = ""; return ret; }
            catch (Exception ex) { throw new COMException(ex.GetType().FullName + ex.Message); }
        }
        public object AS_DataRequest(string ProviderName, object Data)
        {
            // DBNull becomes a one-element array holding an empty string, and any other value must
            // already be an array. Because this cast runs before the try, an unsuitable value
            // throws InvalidCastException rather than COMException.
            object[] DataRef = (object[])(!(Data is System.DBNull) ? Data : new object[] { "" });
            try { return com.AS_DataRequest(ProviderName, DataRef); }
            catch (System.ServiceModel.FaultException ex) { throw new COMException(ex.Message); }
            catch (System.ServiceModel.CommunicationException) { InicializaServer(); return com.AS_DataRequest(ProviderName, DataRef); }
            catch (System.TimeoutException ex) { throw new COMException(ex.GetType().FullName + Message); }
            catch (Exception ex) { throw new COMException(ex.GetType().FullName + ex.Message); }
        }

        /// <summary>
        /// Same single reconnect and retry on a lost connection; timeouts become COMException.
        /// </summary>
        public object AS_GetProviderNames()
        { try { return com.AS_GetProviderNames(); } catch (System.ServiceModel.FaultException ex) { throw new COMException(ex.Message); } catch (System.ServiceModel.CommunicationException) { InicializaServer(); return com.AS_GetProviderNames(); } catch (System.TimeoutException ex) { throw new COMException(ex.GetType().FullName + Message); } catch (Exception ex) { throw new COMException(ex.GetType().FullName + ex.Message); } }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try { return com.AS_GetParams(ProviderName, ref OwnerData); } catch (System.ServiceModel.FaultException ex) { throw new COMException(ex.Message); } catch (System.ServiceModel.CommunicationException) { InicializaServer(); return com.AS_GetParams(ProviderName, ref OwnerData); } catch (System.TimeoutException ex) { throw new COMException(ex.GetType().FullName + Message); } catch (Exception ex) { throw new COMException(ex.GetType().FullName + ex.Message); }
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        { try { return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData); } catch (System.ServiceModel.FaultException ex) { throw new COMException(ex.Message); } catch (System.ServiceModel.CommunicationException) { InicializaServer(); return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData); } catch (System.TimeoutException ex) { throw new COMException(ex.GetType().FullName + Message); } catch (Exception ex) { throw new COMException(ex.GetType().FullName + ex.Message); } }

        /// <summary>
        /// No reconnect here: a lost connection is reported as a COMException carrying the
        /// channel's message.
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        { try { com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData); } catch (System.ServiceModel.FaultException ex) { throw new COMException(ex.Message); } catch (System.ServiceModel.CommunicationException ex) { throw new COMException(ex.Message); } catch (System.TimeoutException ex) { throw new COMException(ex.GetType().FullName + Message); } catch (Exception ex) { throw new COMException(ex.GetType().FullName + ex.Message); } }

        /// <summary>
        /// Returns the service's result code. Communication and timeout failures do not throw;
        /// instead they return 1, with the error text in p_txtError and a boxed 0 in p_data_out,
        /// which is how InicializaServer detects a failed re-login.
        /// </summary>
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                // The input is stored before the call, so even a failed attempt replaces the data
                // later replayed on reconnect. A non-array input fails the cast and comes back as
                // a COMException.
                g_data_in = p_data_in; object[] paramLogin = (object[])p_data_in; object[] rptaLogin; int fErrorLogin = com.ProgramLogin(paramLogin, out rptaLogin, out p_txtError); p_data_out = rptaLogin; return fErrorLogin;
            }
            catch (System.ServiceModel.FaultException ex) { throw new COMException(ex.Message); }
            catch (System.ServiceModel.CommunicationException ex) { p_data_out = 0; p_txtError = ex.Message; return 1; }
            catch (System.TimeoutException ex) { p_data_out = 0; p_txtError = ex.Message; return 1; }/*Tiempo de espera agotado*/
            catch (Exception ex) { throw new COMException(ex.Message); }
        }

        /// <summary>
        /// No reconnect: lost connections and timeouts both become COMException with the exception
        /// type name and the timeout message.
        /// </summary>
        public int Generic(object pDataIN, out object pDataOUT)
        {
            // As in AS_DataRequest, DBNull becomes an array holding one empty string, and the cast
            // happens outside the try.
            object[] paramGeneric = (object[])(!(pDataIN is System.DBNull) ? pDataIN : new object[] { "" });
            try { object[] dataOutGeneric; int ReturnGeneric = com.Generic(paramGeneric, out dataOutGeneric); pDataOUT = dataOutGeneric; return ReturnGeneric; }
            catch (System.ServiceModel.FaultException ex) { throw new COMException(ex.Message); }
            catch (System.ServiceModel.CommunicationException ex) { throw new COMException(ex.GetType().FullName + Message); }
            catch (System.TimeoutException ex) { throw new COMException(ex.GetType().FullName + Message); }
            catch (Exception ex) { throw new COMException(ex.GetType().FullName + ex.Message); }
        }

        /// <summary>
        /// This and the following methods up to AsignaEmpresa join the exception type name and text
        /// with two spaces and never reconnect.
        /// </summary>
        public DateTime BuscarFechaServidor()
        { try { return com.BuscarFechaServidor(); } catch (System.ServiceModel.FaultException ex) { throw new COMException(ex.Message); } catch (System.ServiceModel.CommunicationException ex) { throw new COMException(ex.GetType().FullName + "  " + Message); } catch (System.TimeoutException ex) { throw new COMException(ex.GetType().FullName + "  " + Message); } catch (Exception ex) { throw new COMException(ex.GetType().FullName + "  " + ex.Message); } }

        public void ActualizarSalidas(string pStCodProg)
        { try { com.ActualizarSalidas(pStCodProg); } catch (System.ServiceModel.FaultException ex) { throw new COMException(ex.Message); } catch (System.ServiceModel.CommunicationException ex) { throw new COMException(ex.GetType().FullName + "  " + Message); } catch (System.TimeoutException ex) { throw new COMException(ex.GetType().FullName + "  " + Message); } catch (Exception ex) { throw new COMException(ex.GetType().FullName + "  " + ex.Message); } }

        /// <summary>
        /// The service fills an object array, which is handed back to COM through pDataOUT.
        /// </summary>
        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                object[] pDataOUTArr; object[] pArrProgramaArr = (object[])pArrPrograma; com.BuscarPathProgramaArreglo(pArrProgramaArr, pStParams, pStTipUsua, pStCodUsua, out pDataOUTArr); pDataOUT = pDataOUTArr;
            }
            catch (System.ServiceModel.FaultException ex) { throw new COMException(ex.Message); }
            catch (System.ServiceModel.CommunicationException ex) { throw new COMException(ex.GetType().FullName + "  " + Message); }
            catch (System.TimeoutException ex) { throw new COMException(ex.GetType().FullName + "  " + Message); }
            catch (Exception ex) { throw new COMException(ex.GetType().FullName + "  " + ex.Message); }
        }

        public int GenerarRMT(object pDataIN)
        {
            try
            {
                object[] paramGenerarRMT = (object[])pDataIN;
                return com.GenerarRMT(paramGenerarRMT);
            }
            catch (System.ServiceModel.FaultException ex) { throw new COMException(ex.Message); }
            catch (System.ServiceModel.CommunicationException ex) { throw new COMException(ex.GetType().FullName + "  " + Message); }
            catch (System.TimeoutException ex) { throw new COMException(ex.GetType().FullName + "  " + Message); }
            catch (Exception ex) { throw new COMException(ex.GetType().FullName + "  " + ex.Message); }
        }

        public void AsignaEmpresa(object pDataIN)
        {
            try { object[] paramAsignaEmpresa = (object[])pDataIN; com.AsignaEmpresa(paramAsignaEmpresa); } catch (System.ServiceModel.FaultException ex) { throw new COMException(ex.Message); } catch (System.ServiceModel.CommunicationException ex) { throw new COMException(ex.GetType().FullName + "  " + Message); } catch (System.TimeoutException ex) { throw new COMException(ex.GetType().FullName + "  " + Message); } catch (Exception ex) { throw new COMException(ex.GetType().FullName + "  " + ex.Message); }
        }

        /// <summary>
        /// Both lost connections and timeouts trigger one reconnect, after which the input is cast
        /// again and the call repeated.
        /// </summary>
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try { object[] paramEjecutarSQL = (object[])pDataIN; object[] dataOutEjecutarSQL; int ReturnEjecutarSQL = com.EjecutarSQL(paramEjecutarSQL, out dataOutEjecutarSQL, out pStError); pDataOUT = dataOutEjecutarSQL; return ReturnEjecutarSQL; }
            catch (System.ServiceModel.FaultException ex) { throw new COMException(ex.Message); }
            catch (System.ServiceModel.CommunicationException) { InicializaServer(); object[] paramEjecutarSQL = (object[])pDataIN; object[] dataOutEjecutarSQL; int ReturnEjecutarSQL = com.EjecutarSQL(paramEjecutarSQL, out dataOutEjecutarSQL, out pStError); pDataOUT = dataOutEjecutarSQL; return ReturnEjecutarSQL; }
            catch (System.TimeoutException) { InicializaServer(); object[] paramEjecutarSQL = (object[])pDataIN; object[] dataOutEjecutarSQL; int ReturnEjecutarSQL = com.EjecutarSQL(paramEjecutarSQL, out dataOutEjecutarSQL, out pStError); pDataOUT = dataOutEjecutarSQL; return ReturnEjecutarSQL; }
            catch (Exception ex) { throw new COMException(ex.GetType().FullName + "  " + ex.Message); }
        }

        public void Dispose()
        {
            // A faulted channel must be aborted, since closing it throws; otherwise Close ends the
            // session gracefully. Nothing happens if Set_Appserver never ran.
            if (com != null) { if (((IClientChannel)com).State == CommunicationState.Faulted) { ((IClientChannel)com).Abort(); } else ((IClientChannel)com).Close(); }
        }
    }
}
