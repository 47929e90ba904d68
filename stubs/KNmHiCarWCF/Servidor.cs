// Stand-in for the Kactus application server KNmHiCarWCF, which can't be had here: a console program that hosts the
// contract KNmHiCarBD.ServiceReference.IKNmHiCarWCF over net.tcp and answers from what each call brings. Providers are
// named lists of records, kept in memory and shared by all sessions; a data packet is UTF-8 text, one record a line.
using KNmHiCarBD.ServiceReference;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Text;
namespace KNmHiCarWCF
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class Servidor : IKNmHiCarWCF
    {
        private static readonly Dictionary<string, List<string>> Proveedores = new Dictionary<string, List<string>>();
        public static readonly List<string> Salidas = new List<string>();
        private string usuario;
        private string empresa;

        public static ServiceHost Abrir(int puerto)
        {
            var host = new ServiceHost(typeof(Servidor));
            host.AddServiceEndpoint(typeof(IKNmHiCarWCF), new NetTcpBinding(SecurityMode.None), "net.tcp://localhost:" + puerto + "/KNmHiCarWCF");
            host.Open();
            return host;
        }

        public static void Main(string[] args)
        {
            int puerto = args.Length > 0 ? int.Parse(args[0]) : 8523;
            Console.WriteLine("KNmHiCarWCF escuchando en " + Abrir(puerto).Description.Endpoints[0].Address);
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }

        private static string Texto(object valor) { return valor is byte[] ? Encoding.UTF8.GetString((byte[])valor) : Convert.ToString(valor); }

        private static byte[] Paquete(IEnumerable<string> registros) { return Encoding.UTF8.GetBytes(string.Join("\n", registros)); }

        private static List<string> Registros(string proveedor)
        {
            List<string> registros;
            if (!Proveedores.TryGetValue(proveedor, out registros)) { throw new FaultException("Proveedor no existe: " + proveedor); }
            return registros;
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            if (!Proveedores.ContainsKey(ProviderName)) { Proveedores[ProviderName] = new List<string>(); }
            Proveedores[ProviderName].AddRange(Texto(Delta).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries));
            ErrorCount = 0; return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            var registros = Registros(ProviderName).Take(Count == -1 ? int.MaxValue : Count).ToList();
            RecsOut = registros.Count; return Paquete(registros);
        }

        public object AS_DataRequest(string ProviderName, object[] Data) { Registros(ProviderName); return string.Join(",", Data); }

        public object AS_GetProviderNames() { return string.Join(",", Proveedores.Keys); }

        public object AS_GetParams(string ProviderName, ref object OwnerData) { return Registros(ProviderName).Count; }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData) { return Paquete(Registros(ProviderName).Where(r => r.StartsWith(Texto(Row))).Take(1)); }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData) { Params = Registros(ProviderName).RemoveAll(r => r.StartsWith(CommandText)); }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            pDataOUT = new object[0]; pStError = "";
            if (pDataIN == null || pDataIN.Length < 2 || string.IsNullOrEmpty(Texto(pDataIN[0])) || string.IsNullOrEmpty(Texto(pDataIN[1]))) { pStError = "Usuario o clave vacíos"; return 1; }
            usuario = Texto(pDataIN[0]); pDataOUT = new object[] { usuario }; return 0;
        }

        public void AsignaEmpresa(object[] pDataIN) { empresa = Texto(pDataIN.FirstOrDefault()); }

        public int Generic(object[] pDataIN, out object[] pDataOUT) { pDataOUT = new object[] { usuario, empresa }.Concat(pDataIN).ToArray(); return 0; }

        public DateTime BuscarFechaServidor() { return DateTime.Now; }

        public void ActualizarSalidas(string pStCodProg) { Salidas.Add(pStCodProg); Console.WriteLine("Salida: " + pStCodProg); }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            pDataOUT = pArrPrograma.Select(p => (object)Path.Combine(Environment.CurrentDirectory, Texto(p))).ToArray();
        }

        public int GenerarRMT(object[] pDataIN) { return pDataIN.Length; }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            string sql = Texto(pDataIN.FirstOrDefault()); pDataOUT = new object[] { sql }; pStError = "";
            if (sql == "") { pStError = "Sentencia vacía"; return 1; }
            return 0;
        }
    }
}
