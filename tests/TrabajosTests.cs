using KEdCrievBD;
using System;
using System.Runtime.InteropServices;
using Xunit;

namespace Tests
{
    /// <summary>One short test a job, through KEdCriev as the COM client calls it.</summary>
    [Collection("Servidor")]
    public class TrabajosTests
    {
        /// <summary>
        /// Shared fixture for the "Servidor" collection, so every test here and in ReglasTests
        /// talks to the same server process and port.
        /// </summary>
        readonly Servidor servidor;

        public TrabajosTests(Servidor servidor)
        {
            this.servidor = servidor;
        }

        [Fact]
        public void SetAppserverConectaAlServidorOFalla()
        {
            // Conectado does not log in, so the session user is still the empty string, which is
            // why the echoed output ends with "".
            KEdCriev cliente = servidor.Conectado();
            object salida;
            Assert.Equal(1, cliente.Generic(new object[] { "conecta1" }, out salida));
            Assert.Equal(new object[] { "conecta1", "" }, salida);
            // Relies on nothing listening on loopback port 1; ThrowsAny accepts whatever exception
            // type the failed connection raises.
            Assert.ThrowsAny<Exception>(() => cliente.Set_Appserver("127.0.0.1", "1"));
        }

        [Fact]
        public void ProgramLoginGuardaElUsuarioEnLaSesion()
        {
            KEdCriev cliente = servidor.Conectado();
            object salida;
            string error;
            // An empty first element is refused with return code 1 and sets no user.
            Assert.Equal(1, cliente.ProgramLogin(new object[] { "" }, out salida, out error));
            Assert.Equal("Usuario vacío", error);

            // A later login on the same client succeeds, and the following Generic call shows the
            // user kept for the session: { 1 } becomes { 1, "login2" }.
            Assert.Equal(0, cliente.ProgramLogin(new object[] { "login2" }, out salida, out error));
            Assert.Equal(new object[] { "login2" }, salida);
            cliente.Generic(new object[] { 1 }, out salida);
            Assert.Equal(new object[] { 1, "login2" }, salida);
        }

        [Fact]
        public void Generic()
        {
            object salida;
            Assert.Equal(2, servidor.Cliente("gen3").Generic(new object[] { "a", 7 }, out salida));
            Assert.Equal(new object[] { "a", 7, "gen3" }, salida);
        }

        [Fact]
        public void BuscarFechaServidor()
        {
            DateTime fecha = servidor.Cliente("fecha4").BuscarFechaServidor();
            Assert.InRange(fecha, DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void ActualizarSalidas()
        {
            servidor.Cliente("salidas5").ActualizarSalidas("PRG05");
            // ActualizarSalidas returns nothing, so the printed line is the only evidence; Linea
            // polls for up to ten seconds.
            Assert.NotNull(servidor.Linea("ActualizarSalidas(\"PRG05\") usuario=salidas5"));
        }

        [Fact]
        public void BuscarPathProgramaArreglo()
        {
            object salida;
            servidor.Cliente("path6").BuscarPathProgramaArreglo(new object[] { "P1", "P2" }, "x=1", "T", "U6", out salida);
            // Each program becomes user/tipo/código/program?params, for example "path6" + "/T/U6/"
            // + "P1" + "?x=1".
            Assert.Equal(new object[] { "path6/T/U6/P1?x=1", "path6/T/U6/P2?x=1" }, salida);
        }

        [Fact]
        public void GenerarRMT()
        {
            Assert.Equal(3, servidor.Cliente("rmt7").GenerarRMT(new object[] { 1, 2, 3 }));
            // The array is printed as [1,2,3], with no spaces inside brackets, unlike the ", "
            // between top-level arguments.
            Assert.NotNull(servidor.Linea("GenerarRMT([1,2,3]) usuario=rmt7"));
        }

        [Fact]
        public void AsignaEmpresa()
        {
            servidor.Cliente("empresa8").AsignaEmpresa(new object[] { "E08" });
            Assert.NotNull(servidor.Linea("AsignaEmpresa([\"E08\"]) usuario=empresa8"));
        }

        [Fact]
        public void EjecutarSQL()
        {
            object salida;
            string error;
            Assert.Equal(1, servidor.Cliente("sql9").EjecutarSQL(new object[] { "SELECT 9" }, out salida, out error));
            Assert.Equal(new object[] { "SELECT 9", "sql9" }, salida);
            Assert.Equal("", error);
        }

        [Fact]
        public void LeeRegistrosParametrosYFilas()
        {
            KEdCriev cliente = servidor.Cliente("datos10");
            object parametros = new object[] { 1, "b" };
            object owner = "o10";
            int recs;
            // RecsOut is the Params length (2 here), and Count -1 and Options 4 pass through
            // unchanged.
            Assert.Equal("AS_GetRecords(\"prov\", -1, 4, \"sel\", [1,\"b\"], \"o10\") usuario=datos10",
                cliente.AS_GetRecords("prov", -1, out recs, 4, "sel", ref parametros, ref owner));
            Assert.Equal(2, recs);
            // owner still holds "o10" after AS_GetRecords, so both later calls print it.
            Assert.Equal("AS_GetParams(\"prov\", \"o10\") usuario=datos10", cliente.AS_GetParams("prov", ref owner));
            Assert.Equal("AS_RowRequest(\"prov\", \"fila\", 2, \"o10\") usuario=datos10", cliente.AS_RowRequest("prov", "fila", 2, ref owner));
        }

        [Fact]
        public void AS_ApplyUpdatesDevuelveNullComoDBNull()
        {
            object owner = "o11";
            int errores;
            Assert.Equal(DBNull.Value, servidor.Cliente("apply11").AS_ApplyUpdates("prov", "delta", 5, out errores, ref owner));
            Assert.Equal(0, errores);
            Assert.Equal("AS_ApplyUpdates(\"prov\", \"delta\", 5, \"o11\") usuario=apply11", owner);
        }

        [Fact]
        public void AS_Execute()
        {
            object parametros = "p12";
            object owner = "o12";
            servidor.Cliente("exec12").AS_Execute("prov", "cmd", ref parametros, ref owner);
            Assert.NotNull(servidor.Linea("AS_Execute(\"prov\", \"cmd\", \"p12\", \"o12\") usuario=exec12"));
        }

        [Fact]
        public void AS_DataRequest()
        {
            Assert.Equal("AS_DataRequest(\"prov\", [\"d\",13]) usuario=data13",
                servidor.Cliente("data13").AS_DataRequest("prov", new object[] { "d", 13 }));
        }

        [Fact]
        public void AS_GetProviderNames()
        {
            Assert.Equal("AS_GetProviderNames() usuario=nombres14", servidor.Cliente("nombres14").AS_GetProviderNames());
        }

        [Fact]
        public void DisposeLiberaElCanal()
        {
            KEdCriev cliente = servidor.Cliente("dispose17");
            cliente.Dispose();
            // After Dispose the channel is gone, so the next call surfaces as a COMException.
            Assert.Throws<COMException>(() => cliente.BuscarFechaServidor());
        }
    }
}
