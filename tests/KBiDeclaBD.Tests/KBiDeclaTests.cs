namespace KBiDeclaBD.Tests {
    using Xunit;
    
    
    // Drives KBiDecla as the COM client does, against the stand-in server on a free loopback port.
    // The tests of one class never run at the same time, so each has its port to itself.
    public class KBiDeclaTests : System.IDisposable {
        /// <summary>
        /// Kept so that RestartServer can reopen the host at the address KBiDecla already points
        /// to.
        /// </summary>
        private int port;

        private System.ServiceModel.ServiceHost host;

        private KBiDecla server = new KBiDecla();

        private int login;

        private object loginOut;

        private string loginError;

        public KBiDeclaTests() {
            // Port 0 lets the system pick a free port; the listener is stopped at once so that the
            // host can bind that port.
            System.Net.Sockets.TcpListener listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            this.port = ((System.Net.IPEndPoint)(listener.LocalEndpoint)).Port;
            listener.Stop();
            this.host = KBiDeclaWCF.KBiDeclaWCFService.Open(this.port);
            this.server.Set_Appserver("localhost", this.port.ToString());
            this.login = this.server.ProgramLogin(new object[] { "ana", "secreta" }, out this.loginOut, out this.loginError);
        }

        /// <summary>
        /// The client is disposed before the host is aborted.
        /// </summary>
        public void Dispose() {
            this.server.Dispose();
            this.host.Abort();
        }

        /// <summary>
        /// Abort ends every session, so the new host's session starts with an empty user, company
        /// and provider list.
        /// </summary>
        private void RestartServer() {
            this.host.Abort();
            this.host = KBiDeclaWCF.KBiDeclaWCFService.Open(this.port);
        }

        /// <summary>
        /// Asserts code 0 before the cast, so a refused statement fails here and not on a cast.
        /// </summary>
        private object[] EjecutarSQL(string sql) {
            object dataOut;
            string error;
            Assert.Equal(0, this.server.EjecutarSQL(new object[] { sql }, out dataOut, out error));
            return (object[])dataOut;
        }

        [Fact]
        public void ProgramLoginReturnsTheServersCodeAndData() {
            Assert.Equal(0, this.login);
            Assert.Equal(new object[] { "ana" }, this.loginOut);
            Assert.Equal("", this.loginError);
        }

        [Fact]
        public void ProgramLoginRefusedGivesOneAndTheServersMessage() {
            object dataOut;
            string error;
            Assert.Equal(1, this.server.ProgramLogin(new object[] { "ana", "" }, out dataOut, out error));
            Assert.Equal("Falta el usuario o la contraseña", error);
        }

        [Fact]
        public void AS_GetRecordsSendsNestedParamsAndEmptiesThem() {
            object parametros = new object[] { new object[] { "id", 7 }, new object[] { "nombre", "x" } };
            object ownerData = null;
            int recsOut;
            object[] data = (object[])this.server.AS_GetRecords("dspEmpleados", -1, out recsOut, 0, "select *", ref parametros, ref ownerData);
            Assert.Equal(2, recsOut);
            Assert.Equal(new object[] { "dspEmpleados", "select *", new object[] { new object[] { "id", 7 }, new object[] { "nombre", "x" } } }, data);
            // After the call KBiDecla is expected to leave the caller's Params as "", whatever it
            // sent.
            Assert.Equal("", parametros);
        }

        [Fact]
        public void AS_GetRecordsTurnsNullCommandTextAndDBNullParamsIntoEmpty() {
            object parametros = System.DBNull.Value;
            object ownerData = null;
            int recsOut;
            object[] data = (object[])this.server.AS_GetRecords("dsp", 0, out recsOut, 0, null, ref parametros, ref ownerData);
            // The echoed answer shows what was sent: null CommandText arrived as "" and DBNull
            // Params as { "" }.
            Assert.Equal(new object[] { "dsp", "", new object[] { "" } }, data);
            Assert.Equal("", parametros);
        }

        [Fact]
        public void AS_ApplyUpdatesTurnsANullAnswerIntoDBNull() {
            object ownerData = null;
            int errorCount;
            Assert.Equal(System.DBNull.Value, this.server.AS_ApplyUpdates("dsp", "delta", 0, out errorCount, ref ownerData));
            Assert.Equal(0, errorCount);
            Assert.Equal("delta", ownerData);
        }

        [Fact]
        public void AS_DataRequestPassesDataAndTurnsDBNullIntoAnEmptyString() {
            Assert.Equal(new object[] { 1, "dos" }, this.server.AS_DataRequest("dsp", new object[] { 1, "dos" }));
            Assert.Equal(new object[] { "" }, this.server.AS_DataRequest("dsp", System.DBNull.Value));
        }

        [Fact]
        public void AS_GetProviderNamesListsTheProvidersUsed() {
            object ownerData = null;
            this.server.AS_GetParams("dspA", ref ownerData);
            this.server.AS_DataRequest("dspB", new object[] { 1 });
            Assert.Equal("dspA,dspB", this.server.AS_GetProviderNames());
        }

        [Fact]
        public void AS_GetParamsAnswers() {
            object ownerData = null;
            Assert.Equal(new object[] { "dsp" }, this.server.AS_GetParams("dsp", ref ownerData));
        }

        [Fact]
        public void AS_RowRequestAnswers() {
            object ownerData = null;
            Assert.Equal("fila", this.server.AS_RowRequest("dsp", "fila", 3, ref ownerData));
            Assert.Equal(3, ownerData);
        }

        [Fact]
        public void AS_ExecuteReturnsParams() {
            object parametros = null;
            object ownerData = null;
            this.server.AS_Execute("dsp", "delete", ref parametros, ref ownerData);
            Assert.Equal(new object[] { "delete" }, parametros);
        }

        [Fact]
        public void GenericPassesDataAndTurnsDBNullIntoAnEmptyString() {
            object dataOut;
            Assert.Equal(2, this.server.Generic(new object[] { "a", 1 }, out dataOut));
            Assert.Equal(new object[] { "a", 1 }, dataOut);
            Assert.Equal(1, this.server.Generic(System.DBNull.Value, out dataOut));
            Assert.Equal(new object[] { "" }, dataOut);
        }

        [Fact]
        public void BuscarFechaServidorGivesTheServersDate() {
            // Client and host share this machine's clock, so a window of one minute either side is
            // enough.
            Assert.InRange(this.server.BuscarFechaServidor(), System.DateTime.Now.AddMinutes(-1), System.DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void ActualizarSalidasPassesAFaultOnAsCOMException() {
            this.server.ActualizarSalidas("KNmEmple");
            System.Runtime.InteropServices.COMException ex = Assert.Throws<System.Runtime.InteropServices.COMException>(() => this.server.ActualizarSalidas(""));
            Assert.Equal("Falta el código del programa", ex.Message);
        }

        [Fact]
        public void BuscarPathProgramaArregloGivesAPathForEachProgram() {
            object dataOut;
            this.server.BuscarPathProgramaArreglo(new object[] { "KNmEmple", "KBiDecla" }, "/u", "A", "ana", out dataOut);
            Assert.Equal(new object[] { "KNmEmple.exe /u", "KBiDecla.exe /u" }, dataOut);
        }

        [Fact]
        public void GenerarRMTAnswers() {
            Assert.Equal(3, this.server.GenerarRMT(new object[] { 1, 2, 3 }));
        }

        [Fact]
        public void AsignaEmpresaAndEjecutarSQLAnswerForTheSession() {
            this.server.AsignaEmpresa(new object[] { "EMP01" });
            Assert.Equal(new object[] { "select 1", "ana", "EMP01" }, this.EjecutarSQL("select 1"));
        }

        [Fact]
        public void AfterARestartTheRecoveringCallsLogInAgain() {
            this.RestartServer();
            // The new session holds no user until a login, so "ana" shows the call logged in again
            // with the stored credentials; the company is "" because AsignaEmpresa was not sent.
            Assert.Equal(new object[] { "select 1", "ana", "" }, this.EjecutarSQL("select 1"));
            this.RestartServer();
            object parametros = new object[] { "p" };
            object ownerData = null;
            int recsOut;
            // After the second restart this is the first call to reach the new host; "ana" must
            // still appear afterwards.
            this.server.AS_GetRecords("dsp", 0, out recsOut, 0, "select 2", ref parametros, ref ownerData);
            Assert.Equal(new object[] { "select 3", "ana", "" }, this.EjecutarSQL("select 3"));
        }

        [Fact]
        public void AfterARestartGenericThrowsTheInactivityMessage() {
            this.RestartServer();
            object dataOut;
            // Generic is expected not to log in again but to raise the inactivity message at the
            // end of the COMException's text.
            System.Runtime.InteropServices.COMException ex = Assert.Throws<System.Runtime.InteropServices.COMException>(() => this.server.Generic(new object[] { 1 }, out dataOut));
            Assert.EndsWith("El tiempo de inactividad ha sido superado, por favor ingrese nuevamente", ex.Message);
        }

        [Fact]
        public void AReconnectWithARefusedLoginThrowsItsError() {
            object dataOut;
            string error;
            this.server.ProgramLogin(new object[] { "ana", "" }, out dataOut, out error);
            this.RestartServer();
            System.Runtime.InteropServices.COMException ex = Assert.Throws<System.Runtime.InteropServices.COMException>(() => this.server.EjecutarSQL(new object[] { "select 1" }, out dataOut, out error));
            Assert.Equal("Falta el usuario o la contraseña", ex.Message);
        }

        [Fact]
        public void WithTheServerGoneProgramLoginGivesOneAndDisposeDoesNotThrow() {
            this.host.Abort();
            object dataOut;
            string error;
            // With no host listening, a failed connection is expected to come back as code 1 with
            // some error text, not as an exception.
            Assert.Equal(1, this.server.ProgramLogin(new object[] { "ana", "secreta" }, out dataOut, out error));
            Assert.NotEmpty(error);
            // The fixture's Dispose then disposes the client and aborts the host a second time, so
            // both must bear a repeated call.
            this.server.Dispose();
        }
    }
}
