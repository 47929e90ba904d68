// Example caller: does what a Delphi DataSnap client does through COM. Arguments: server address (localhost:8523), user, password.
using KNmHiCarBD;
using System;
using System.Text;
namespace Cliente
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            // The second argument names the service that the server publishes at that address.
            var car = new KNmHiCar();
            car.Set_Appserver(args[0], "KNmHiCarWCF");
            object datos; string error;
            // A result of 1 means the login was refused, with the reason in error; nothing else
            // runs after that.
            if (car.ProgramLogin(new object[] { args[1], args[2] }, out datos, out error) == 1) { Console.WriteLine("ProgramLogin: " + error); return; }
            Console.WriteLine("ProgramLogin: " + string.Join(",", (object[])datos));
            Console.WriteLine("BuscarFechaServidor: " + car.BuscarFechaServidor());
            car.AsignaEmpresa(new object[] { "EMP01" });
            car.Generic(new object[] { "consulta" }, out datos);
            Console.WriteLine("Generic: " + string.Join(",", (object[])datos));
            car.EjecutarSQL(new object[] { "SELECT 1" }, out datos, out error);
            Console.WriteLine("EjecutarSQL: " + string.Join(",", (object[])datos));
            int errores, registros; object owner = null, parametros = DBNull.Value;
            // The delta is UTF-8 text with one record per line. The reply may be DBNull, so it is
            // printed through that check.
            object aplicado = car.AS_ApplyUpdates("Empleados", Encoding.UTF8.GetBytes("1;Ana\n2;Luis"), 0, out errores, ref owner);
            Console.WriteLine("AS_ApplyUpdates: " + (aplicado is DBNull ? "DBNull" : aplicado) + ", errores " + errores);
            // A count of -1 asks for all records. The packet comes back as bytes in the same line
            // format.
            var paquete = (byte[])car.AS_GetRecords("Empleados", -1, out registros, 0, "", ref parametros, ref owner);
            Console.WriteLine("AS_GetRecords: " + registros + " registros\n" + Encoding.UTF8.GetString(paquete));
            // After Dispose, calls on car throw.
            car.Dispose();
        }
    }
}
