/*
 * Runs the KNmHiCar client against an in-process Servidor host over net.tcp and checks what its
 * calls return or throw. xUnit builds a new instance for each test, so each test gets its own free
 * port and host, which Dispose closes. Conectar makes a client and calls ProgramLogin on it, and
 * the shared fields datos, error and owner receive the out and ref values. Providers and exits are
 * static in Servidor, so they outlive Reiniciar, while the login user and company belong to a
 * session.
 */
using KNmHiCarWCF;
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.Text;
using Xunit;
namespace KNmHiCarBD.Tests
{
    public class KNmHiCarTests : IDisposable
    {
        private readonly int puerto;
        private ServiceHost host;
        private object datos;
        private string error;
        private object owner;

        public KNmHiCarTests()
        {
            // Binding port 0 makes the system pick a free loopback port. The listener stops at
            // once so the server can open on that number.
            var libre = new TcpListener(IPAddress.Loopback, 0); libre.Start(); puerto = ((IPEndPoint)libre.LocalEndpoint).Port; libre.Stop();
            host = Servidor.Abrir(puerto);
        }

        public void Dispose() { host.Close(); }

        /// <summary>
        /// Closing and reopening on the same port drops the open sessions and their login state,
        /// while Servidor's static providers and exits remain.
        /// </summary>
        private void Reiniciar() { host.Close(); host = Servidor.Abrir(puerto); }

        private KNmHiCar Conectar(string clave = "clave")
        {
            var car = new KNmHiCar(); car.Set_Appserver("localhost:" + puerto, "KNmHiCarWCF");
            // The login result is not checked, so Conectar("") gives a client whose login was
            // refused.
            car.ProgramLogin(new object[] { "ana", clave }, out datos, out error); return car;
        }

        [Fact]
        public void ConectaEIniciaSesion()
        {
            var car = Conectar();
            Assert.Equal(0, car.ProgramLogin(new object[] { "ana", "clave" }, out datos, out error));
            Assert.Equal(new object[] { "ana" }, datos);
            Assert.Equal(1, car.ProgramLogin(new object[] { "ana", "" }, out datos, out error));
            Assert.Equal("Usuario o clave vacíos", error);
            host.Close();
            // With the host closed, the test expects login to report failure by returning 1 rather
            // than by throwing.
            Assert.Equal(1, car.ProgramLogin(new object[] { "ana", "clave" }, out datos, out error));
        }

        [Fact]
        public void BuscaFechaServidor()
        {
            var antes = DateTime.Now.AddSeconds(-1);
            Assert.InRange(Conectar().BuscarFechaServidor(), antes, DateTime.Now.AddSeconds(1));
        }

        [Fact]
        public void AsignaEmpresaYLlamaGeneric()
        {
            var car = Conectar(); car.AsignaEmpresa(new object[] { "EMP01" });
            Assert.Equal(0, car.Generic(new object[] { "consulta", 7 }, out datos));
            Assert.Equal(new object[] { "ana", "EMP01", "consulta", 7 }, datos);
        }

        [Fact]
        public void ActualizaSalidas()
        {
            Conectar().ActualizarSalidas("NOMINA-SALIDA");
            Assert.Contains("NOMINA-SALIDA", Servidor.Salidas);
        }

        [Fact]
        public void BuscaPathProgramas()
        {
            Conectar().BuscarPathProgramaArreglo(new object[] { "nomina.exe", "rrhh.exe" }, "", "A", "ana", out datos);
            Assert.Equal(new object[] { Path.Combine(Environment.CurrentDirectory, "nomina.exe"), Path.Combine(Environment.CurrentDirectory, "rrhh.exe") }, datos);
        }

        [Fact]
        public void GeneraRMT() { Assert.Equal(3, Conectar().GenerarRMT(new object[] { "a", "b", "c" })); }

        [Fact]
        public void EjecutaSQL()
        {
            var car = Conectar();
            Assert.Equal(0, car.EjecutarSQL(new object[] { "SELECT 1" }, out datos, out error));
            Assert.Equal(new object[] { "SELECT 1" }, datos);
            Assert.Equal(1, car.EjecutarSQL(new object[] { "" }, out datos, out error));
            Assert.Equal("Sentencia vacía", error);
        }

        [Fact]
        public void ProveedoresDataSnap()
        {
            var car = Conectar(); int errores, registros; object parametros = DBNull.Value, ejecutados = 0;
            // The server returns null here, and the test expects the client to hand it back as
            // DBNull.Value.
            Assert.Equal(DBNull.Value, car.AS_ApplyUpdates("Cargos", Encoding.UTF8.GetBytes("1;Jefe\n2;Analista\n3;Auxiliar"), 0, out errores, ref owner));
            Assert.Equal(0, errores);
            // A count of 2 takes the first two of the three stored lines.
            Assert.Equal("1;Jefe\n2;Analista", Encoding.UTF8.GetString((byte[])car.AS_GetRecords("Cargos", 2, out registros, 0, null, ref parametros, ref owner)));
            // parametros went in as DBNull.Value, and the test expects it back as an empty string.
            Assert.Equal(2, registros); Assert.Equal("", parametros);
            Assert.Equal("2;Analista", Encoding.UTF8.GetString((byte[])car.AS_RowRequest("Cargos", "2;", 0, ref owner)));
            // The server removes records starting with "3;" and puts the number removed, 1, into
            // the ref argument, so the stored count drops from 3 to 2.
            car.AS_Execute("Cargos", "3;", ref ejecutados, ref owner);
            Assert.Equal(1, ejecutados);
            Assert.Equal(2, car.AS_GetParams("Cargos", ref owner));
            Assert.Equal("a,b", car.AS_DataRequest("Cargos", new object[] { "a", "b" }));
            // DBNull.Value is expected to reach the server as data that joins to an empty string.
            Assert.Equal("", car.AS_DataRequest("Cargos", DBNull.Value));
            Assert.Contains("Cargos", ((string)car.AS_GetProviderNames()).Split(','));
        }

        [Fact]
        public void FallaDelServidorLlegaComoCOMException()
        {
            // The server's FaultException for an unknown provider is expected to arrive as a
            // COMException whose message keeps the server's text.
            var ex = Assert.Throws<COMException>(() => Conectar().AS_GetParams("NoExiste", ref owner));
            Assert.Contains("Proveedor no existe: NoExiste", ex.Message);
        }

        [Fact]
        public void RecuperaElCanalTrasReiniciarElServidor()
        {
            var car = Conectar(); int errores, registros; object parametros = "";
            car.AS_ApplyUpdates("Areas", Encoding.UTF8.GetBytes("1;Ventas"), 0, out errores, ref owner);
            Reiniciar();
            Assert.Equal(0, car.EjecutarSQL(new object[] { "SELECT 1" }, out datos, out error));
            Reiniciar();
            // Records stored before two restarts can still be read, because providers live in a
            // static dictionary that outlives each host.
            Assert.Equal("1;Ventas", Encoding.UTF8.GetString((byte[])car.AS_GetRecords("Areas", -1, out registros, 0, "", ref parametros, ref owner)));
            Reiniciar();
            // The calls after the first two restarts succeeded. After this third restart, the test
            // expects a COMException carrying this message instead.
            Assert.Contains("El tiempo de inactividad ha sido superado", Assert.Throws<COMException>(() => car.Generic(new object[] { "x" }, out datos)).Message);
            var rechazado = Conectar("");
            Reiniciar();
            // After the restart, the test expects the refused client to fail with its login's
            // error text rather than run the SQL.
            Assert.Equal("Usuario o clave vacíos", Assert.Throws<COMException>(() => rechazado.EjecutarSQL(new object[] { "SELECT 1" }, out datos, out error)).Message);
        }

        [Fact]
        public void DisposeCierraElCanal()
        {
            var car = Conectar(); car.Dispose();
            Assert.Throws<COMException>(() => car.BuscarFechaServidor());
        }
    }
}
