using KEdCrievBD;
using System;
using System.Runtime.InteropServices;
using Xunit;

namespace Tests
{
    /// <summary>The reconnect, error and input rules that the jobs rest on.</summary>
    [Collection("Servidor")]
    public class ReglasTests
    {
        const string Inactividad = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        readonly Servidor servidor;

        public ReglasTests(Servidor servidor)
        {
            this.servidor = servidor;
        }

        [Fact]
        public void LosFallosDelServidorLleganComoCOMExceptionConSuTexto()
        {
            KEdCriev cliente = servidor.Cliente("falla");
            object valor = "v";
            int numero;
            Action[] llamadas =
            {
                () => cliente.AS_ApplyUpdates("", "d", 0, out numero, ref valor),
                () => cliente.AS_GetRecords("", 0, out numero, 0, "", ref valor, ref valor),
                () => cliente.AS_DataRequest("", new object[] { 1 }),
                () => cliente.AS_GetParams("", ref valor),
                () => cliente.AS_RowRequest("", "f", 0, ref valor),
                () => cliente.AS_Execute("", "c", ref valor, ref valor)
            };
            foreach (Action llamada in llamadas)
                Assert.Contains("proveedor vacío", Assert.Throws<COMException>(llamada).Message);
        }

        [Fact]
        public void TrasPerderLaConexion()
        {
            KEdCriev sql = servidor.Cliente("red1"), registros = servidor.Cliente("red2"), aplica = servidor.Cliente("red3");
            KEdCriev generico = servidor.Cliente("red4"), fecha = servidor.Cliente("red5"), login = servidor.Cliente("red6");
            servidor.Reinicia();

            // Las llamadas que reintentan tras un timeout crean otro canal y repiten el login guardado.
            object salida;
            string error;
            Assert.Equal(1, sql.EjecutarSQL(new object[] { "S" }, out salida, out error));
            Assert.Equal(new object[] { "S", "red1" }, salida);
            object parametros = "p", owner = "o";
            int numero;
            Assert.EndsWith("usuario=red2", (string)registros.AS_GetRecords("prov", 0, out numero, 0, "c", ref parametros, ref owner));
            Assert.Equal(DBNull.Value, aplica.AS_ApplyUpdates("prov", "d", 0, out numero, ref owner));
            Assert.EndsWith("usuario=red3", (string)owner);

            // Las demás informan el texto de inactividad.
            Assert.Equal("System.TimeoutException" + Inactividad,
                Assert.Throws<COMException>(() => generico.Generic(new object[] { 1 }, out salida)).Message);
            Assert.Equal("System.TimeoutException  " + Inactividad,
                Assert.Throws<COMException>(() => fecha.BuscarFechaServidor()).Message);

            // ProgramLogin sobre el canal roto no lanza: devuelve 0 con el texto del error.
            Assert.Equal(0, login.ProgramLogin(new object[] { "red6" }, out salida, out error));
            Assert.NotEmpty(error);
        }

        [Fact]
        public void ReglasDeEntrada()
        {
            KEdCriev cliente = servidor.Cliente("entrada");
            object salida;
            string error;

            // Un Null llega como { "" }.
            Assert.Equal(1, cliente.Generic(DBNull.Value, out salida));
            Assert.Equal(new object[] { "", "entrada" }, salida);
            Assert.Equal("AS_DataRequest(\"prov\", [\"\"]) usuario=entrada", cliente.AS_DataRequest("prov", DBNull.Value));

            // AS_GetRecords envuelve un valor suelto, envía "" por un CommandText nulo y deja en Params los parámetros que vuelven del servidor.
            object parametros = 5, owner = "o";
            int recs;
            Assert.Equal("AS_GetRecords(\"prov\", 0, 0, \"\", [5], \"o\") usuario=entrada",
                cliente.AS_GetRecords("prov", 0, out recs, 0, null, ref parametros, ref owner));
            Assert.Equal(1, recs);
            Assert.Equal(new object[] { 5 }, parametros);
            parametros = DBNull.Value;
            Assert.Contains("[\"\"]", (string)cliente.AS_GetRecords("prov", 0, out recs, 0, "c", ref parametros, ref owner));

            // Una entrada que no es un arreglo: el cast fuera del try da InvalidCastException, dentro COMException.
            Assert.Throws<InvalidCastException>(() => cliente.Generic("x", out salida));
            Assert.Throws<InvalidCastException>(() => cliente.AS_DataRequest("prov", "x"));
            Assert.Throws<COMException>(() => cliente.EjecutarSQL("x", out salida, out error));
            Assert.Throws<COMException>(() => cliente.ProgramLogin("x", out salida, out error));
        }
    }
}
