/*
 * Lets COM clients use a remote service as a Midas IAppServer plus the IKBiDecla operations. Each
 * method reshapes COM variants into the object arrays the IKBiDeclaWCF channel takes, calls the
 * channel and turns errors into COMException. Set_Appserver must run first, as it saves host and
 * port and creates the channel; ProgramLogin saves its input so InicializaServer can later redo
 * both steps. On communication errors, the IAppServer methods other than AS_Execute, and
 * EjecutarSQL, reconnect, log in again and repeat the call once; AS_ApplyUpdates, AS_GetRecords
 * and EjecutarSQL also do so on timeouts. Dispose releases the channel.
 */
namespace KBiDeclaBD {
    using System;
    
    
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    [System.Runtime.InteropServices.GuidAttribute("9c4d38b5-9e37-432c-b819-1b43c928d35e")]
    [System.Runtime.InteropServices.ProgIdAttribute("KBiDeclaBD.KBiDecla")]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    public class KBiDecla : IKBiDecla, Midas.IAppServer, System.IDisposable {
        /// <summary>
        /// Proxy for the remote service; null until Set_Appserver runs, and replaced with a new
        /// channel each time InicializaServer reconnects.
        /// </summary>
        private ServiceReference.IKBiDeclaWCF com;

        /// <summary>
        /// Input of the latest ProgramLogin call, kept even when that login failed, so that
        /// InicializaServer can send it again after a reconnect.
        /// </summary>
        private object g_data_in;

        /// <summary>
        /// Receives the login output when InicializaServer logs in again; nothing else in this
        /// class reads it.
        /// </summary>
        private object g_data_out;

        /// <summary>
        /// Error text from the repeated login; it becomes the COMException message when that login
        /// returns 1.
        /// </summary>
        private string g_Txterror;

        /// <summary>
        /// Host and port from the last Set_Appserver call, reused by InicializaServer to build a
        /// fresh channel.
        /// </summary>
        private string g_host;

        private string g_port;

        /// <summary>
        /// Rebuilds the channel and repeats the login with the saved values, so it needs an earlier
        /// Set_Appserver and ProgramLogin. Only a result of 1 counts as failure. Because
        /// ProgramLogin itself returns 1 on communication errors and timeouts, a server that is
        /// still unreachable ends here as a COMException carrying that error's text.
        /// </summary>
        private void InicializaServer() {
            this.Set_Appserver(this.g_host, this.g_port);
            if ((this.ProgramLogin(this.g_data_in, out this.g_data_out, out this.g_Txterror) == 1)) {
                throw new System.Runtime.InteropServices.COMException(this.g_Txterror);
            }
        }

        /// <summary>
        /// Sends a change set to the provider. A null result is replaced by DBNull.Value so the COM
        /// caller receives a null variant. Communication errors and timeouts trigger one reconnect
        /// and a repeat of the same call; an error raised by that repeat is not caught here and
        /// leaves the method as it is.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData) {
            try {
                object Result = this.com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if ((Result == null)) {
                    return System.DBNull.Value;
                }
                return Result;
            }
            catch (System.ServiceModel.FaultException ex) {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException) {
                this.InicializaServer();
                object Result = this.com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if ((Result == null)) {
                    return System.DBNull.Value;
                }
                return Result;
            }
            catch (System.TimeoutException) {
                this.InicializaServer();
                object Result = this.com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if ((Result == null)) {
                    return System.DBNull.Value;
                }
                return Result;
            }
            catch (System.Exception ex) {
                // Unexpected errors carry the exception's type name joined directly to its
                // message, e.g. System.InvalidCastException followed by the text with no space
                // between them.
                throw new System.Runtime.InteropServices.COMException((ex.GetType().FullName + ex.Message));
            }
        }
        
        /// <summary>
        /// Spanish text telling the user that the inactivity time was exceeded and asking for a new
        /// login. It is appended after the exception type name when a call fails by timeout or, in
        /// several methods, by a communication error.
        /// </summary>
        private string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";

        /// <summary>
        /// Normalizes the COM arguments before calling the service: a null CommandText becomes an
        /// empty string, and Params always reaches the channel as an object array.
        /// </summary>
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData) {
            if ((CommandText == null)) {
                CommandText = "";
            }
            // A DBNull Params turns into an empty string here, which the next step wraps in a
            // one-element array. DBNull gives {""}, an object array passes unchanged, and a single
            // value such as 5 gives {5}.
            if ((Params is System.DBNull)) {
                Params = "";
            }
            object[] myParams;
            if (((Params is object[])) 
                        && !(Params is System.DBNull)) {
                myParams = ((object[])(Params));
            }
            else {
                myParams = new object[1];
                myParams[0] = Params;
            }

            try {
                object data = this.com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref myParams, ref OwnerData);
                // Params is set to an empty string after every successful call, so whatever the
                // service writes back into myParams is not handed to the COM caller.
                Params = "";
                return data;
            }
            catch (System.ServiceModel.FaultException ex) {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException) {
                this.InicializaServer();
                object data = this.com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref myParams, ref OwnerData);
                Params = "";
                return data;
            }
            catch (System.TimeoutException) {
                this.InicializaServer();
                object data = this.com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref myParams, ref OwnerData);
                Params = "";
                return data;
            }
            catch (System.Exception ex) {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }
        
        /// <summary>
        /// Data may be DBNull, which becomes the array {""}. Any other value is cast to object[]
        /// before the try, so a value that is not an array raises InvalidCastException to the
        /// caller without the COMException wrapping used below.
        /// </summary>
        public object AS_DataRequest(string ProviderName, object Data) {
            object[] myData;
            if ((Data is System.DBNull)) {
                myData = new object[1];
                myData[0] = "";
            }
            else {
                myData = ((object[])(Data));
            }

            try {
                return this.com.AS_DataRequest(ProviderName, myData);
            }
            catch (System.ServiceModel.FaultException e) {
                throw new System.Runtime.InteropServices.COMException(e.Message);
            }
            catch (System.ServiceModel.CommunicationException) {
                // Only communication errors reconnect here; a timeout is reported with the
                // inactivity Message instead of being retried.
                this.InicializaServer();
                return this.com.AS_DataRequest(ProviderName, myData);
            }
            catch (System.TimeoutException e) {
                throw new System.Runtime.InteropServices.COMException((e.GetType().FullName + this.Message));
            }
            catch (System.Exception e) {
                throw new System.Runtime.InteropServices.COMException((e.GetType().FullName + e.Message));
            }
        }
        
        /// <summary>
        /// Same error handling as AS_GetParams and AS_RowRequest: service errors pass on their
        /// message, communication errors reconnect and retry once, and timeouts report the
        /// inactivity Message.
        /// </summary>
        public object AS_GetProviderNames() {
            try {
                return this.com.AS_GetProviderNames();
            }
            catch (System.ServiceModel.FaultException ex) {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException) {
                this.InicializaServer();
                return this.com.AS_GetProviderNames();
            }
            catch (System.TimeoutException ex) {
                throw new System.Runtime.InteropServices.COMException((ex.GetType().FullName + this.Message));
            }
            catch (System.Exception ex) {
                throw new System.Runtime.InteropServices.COMException((ex.GetType().FullName + ex.Message));
            }
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData) {
            try {
                return this.com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException ex) {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException) {
                this.InicializaServer();
                return this.com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (System.TimeoutException ex) {
                throw new System.Runtime.InteropServices.COMException((ex.GetType().FullName + this.Message));
            }
            catch (System.Exception ex) {
                throw new System.Runtime.InteropServices.COMException((ex.GetType().FullName + ex.Message));
            }
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData) {
            try {
                return this.com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException ex) {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException) {
                this.InicializaServer();
                return this.com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (System.TimeoutException ex) {
                throw new System.Runtime.InteropServices.COMException((ex.GetType().FullName + this.Message));
            }
            catch (System.Exception ex) {
                throw new System.Runtime.InteropServices.COMException((ex.GetType().FullName + ex.Message));
            }
        }

        /// <summary>
        /// Unlike the other IAppServer methods, nothing is retried here; a communication error is
        /// raised as a COMException with its own message.
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData) {
            try {
                this.com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException ex) {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex) {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.TimeoutException ex) {
                throw new System.Runtime.InteropServices.COMException((ex.GetType().FullName + this.Message));
            }
            catch (System.Exception ex) {
                throw new System.Runtime.InteropServices.COMException((ex.GetType().FullName + ex.Message));
            }
        }

        /// <summary>
        /// Host and port are saved before the channel is created so that InicializaServer can call
        /// this method again with the same values; the new channel replaces any earlier one held in
        /// com.
        /// </summary>
        public void Set_Appserver(string host, string port) {
            this.g_host = host;
            this.g_port = port;
            this.com = new KactusDiscovery.ServiceWrapper<ServiceReference.IKBiDeclaWCF>(host, port).Channel;
        }

        /// <summary>
        /// Saves the input first, so it is kept for later reconnects even if this login fails. The
        /// server's return value is passed through. Communication errors and timeouts do not throw;
        /// they return 1 with p_data_out set to 0 and the error text in p_txtError, which is the
        /// result InicializaServer checks. A non-array input fails the cast inside the try and
        /// becomes a COMException.
        /// </summary>
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError) {
            try {
                this.g_data_in = p_data_in;
                object[] lData = ((object[])(p_data_in));
                object[] myData;
                int valor = this.com.ProgramLogin(lData, out myData, out p_txtError);
                p_data_out = myData;
                return valor;
            }
            catch (System.ServiceModel.FaultException ex) {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex) {
                p_data_out = 0;
                p_txtError = ex.Message;
                return 1;
            }
            catch (System.TimeoutException ex) {
                p_data_out = 0;
                p_txtError = ex.Message;
                return 1;
            }
            catch (Exception ex) {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
        }
        
        /// <summary>
        /// DBNull input is sent as {""}; other input must be an object array. Nothing here
        /// reconnects: communication errors and timeouts both report the inactivity Message after
        /// the exception type name.
        /// </summary>
        public int Generic(object pDataIN, out object pDataOUT) {
            object[] myData;
            if ((pDataIN is System.DBNull)) {
                myData = new object[1];
                myData[0] = "";
            }
            else {
                myData = ((object[])(pDataIN));
            }

            try {
                object[] mis_params_out;
                int valor = this.com.Generic(myData, out mis_params_out);
                pDataOUT = mis_params_out;
                return valor;
            }
            catch (System.ServiceModel.FaultException e) {
                throw new System.Runtime.InteropServices.COMException(e.Message);
            }
            catch (System.ServiceModel.CommunicationException ex) {
                throw new System.Runtime.InteropServices.COMException((ex.GetType().FullName + this.Message));
            }
            catch (System.TimeoutException ex) {
                throw new System.Runtime.InteropServices.COMException((ex.GetType().FullName + this.Message));
            }
            catch (System.Exception e) {
                throw new System.Runtime.InteropServices.COMException((e.GetType().FullName + e.Message));
            }
        }

        /// <summary>
        /// Returns the service's date and time. Here and in the next four methods, nothing
        /// reconnects, and the type name is joined to the message with two spaces, e.g.
        /// System.TimeoutException followed by two spaces and the inactivity Message.
        /// </summary>
        public System.DateTime BuscarFechaServidor() {
            try {
                return this.com.BuscarFechaServidor();
            }
            catch (System.ServiceModel.FaultException ex) {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex) {
                throw new System.Runtime.InteropServices.COMException((ex.GetType().FullName + "  " + this.Message));
            }
            catch (System.TimeoutException ex) {
                throw new System.Runtime.InteropServices.COMException((ex.GetType().FullName + "  " + this.Message));
            }
            catch (System.Exception ex) {
                throw new System.Runtime.InteropServices.COMException((ex.GetType().FullName + "  " + ex.Message));
            }
        }

        /// <summary>
        /// Passes the program code to the service and returns nothing; any failure surfaces only as
        /// a COMException.
        /// </summary>
        public void ActualizarSalidas(string pStCodProg) {
            try {
                this.com.ActualizarSalidas(pStCodProg);
            }
            catch (System.ServiceModel.FaultException ex) {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex) {
                throw new System.Runtime.InteropServices.COMException((ex.GetType().FullName + "  " + this.Message));
            }
            catch (System.TimeoutException ex) {
                throw new System.Runtime.InteropServices.COMException((ex.GetType().FullName + "  " + this.Message));
            }
            catch (System.Exception ex) {
                throw new System.Runtime.InteropServices.COMException((ex.GetType().FullName + "  " + ex.Message));
            }
        }

        /// <summary>
        /// The program array is cast inside the try, so a non-array argument ends up as a
        /// COMException naming System.InvalidCastException. The service's output array is returned
        /// through pDataOUT.
        /// </summary>
        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT) {
            try {
                object[] lprograma = ((object[])(pArrPrograma));
                object[] myData;
                this.com.BuscarPathProgramaArreglo(lprograma, pStParams, pStTipUsua, pStCodUsua, out myData);
                pDataOUT = myData;
            }
            catch (System.ServiceModel.FaultException ex) {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex) {
                throw new System.Runtime.InteropServices.COMException((ex.GetType().FullName + "  " + this.Message));
            }
            catch (System.TimeoutException ex) {
                throw new System.Runtime.InteropServices.COMException((ex.GetType().FullName + "  " + this.Message));
            }
            catch (System.Exception ex) {
                throw new System.Runtime.InteropServices.COMException((ex.GetType().FullName + "  " + ex.Message));
            }
        }

        /// <summary>
        /// Returns the service's integer result unchanged; the input must be an object array.
        /// </summary>
        public int GenerarRMT(object pDataIN) {
            try {
                object[] lData = ((object[])(pDataIN));
                return this.com.GenerarRMT(lData);
            }
            catch (System.ServiceModel.FaultException ex) {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex) {
                throw new System.Runtime.InteropServices.COMException((ex.GetType().FullName + "  " + this.Message));
            }
            catch (System.TimeoutException ex) {
                throw new System.Runtime.InteropServices.COMException((ex.GetType().FullName + "  " + this.Message));
            }
            catch (System.Exception ex) {
                throw new System.Runtime.InteropServices.COMException((ex.GetType().FullName + "  " + ex.Message));
            }
        }

        /// <summary>
        /// Sends the object array to the service with no result; failures follow the same two-space
        /// COMException format.
        /// </summary>
        public void AsignaEmpresa(object pDataIN) {
            try {
                object[] lData = ((object[])(pDataIN));
                this.com.AsignaEmpresa(lData);
            }
            catch (System.ServiceModel.FaultException ex) {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex) {
                throw new System.Runtime.InteropServices.COMException((ex.GetType().FullName + "  " + this.Message));
            }
            catch (System.TimeoutException ex) {
                throw new System.Runtime.InteropServices.COMException((ex.GetType().FullName + "  " + this.Message));
            }
            catch (System.Exception ex) {
                throw new System.Runtime.InteropServices.COMException((ex.GetType().FullName + "  " + ex.Message));
            }
        }

        /// <summary>
        /// Like AS_ApplyUpdates, this method reconnects and repeats the call once on a
        /// communication error or timeout. The input is cast again in each handler because
        /// variables declared in the try block are not in scope there. The service's return value
        /// and error text pass through unchanged.
        /// </summary>
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError) {
            try {
                object[] lData = ((object[])(pDataIN));
                object[] myData;
                int valor = this.com.EjecutarSQL(lData, out myData, out pStError);
                pDataOUT = myData;
                return valor;
            }
            catch (System.ServiceModel.FaultException ex) {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException) {
                this.InicializaServer();
                object[] lData = ((object[])(pDataIN));
                object[] myData;
                int valor = this.com.EjecutarSQL(lData, out myData, out pStError);
                pDataOUT = myData;
                return valor;
            }
            catch (System.TimeoutException) {
                this.InicializaServer();
                object[] lData = ((object[])(pDataIN));
                object[] myData;
                int valor = this.com.EjecutarSQL(lData, out myData, out pStError);
                pDataOUT = myData;
                return valor;
            }
            catch (System.Exception ex) {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        private void OnChannelFaulted(object sender, System.EventArgs e) {
        }

        /// <summary>
        /// A channel in the Faulted state must be aborted, since closing it would throw; otherwise
        /// it is closed normally. Nothing happens when Set_Appserver was never called and com is
        /// still null.
        /// </summary>
        public void Dispose() {
            if ((this.com != null)) {
                if ((((System.ServiceModel.IClientChannel)(this.com)).State == System.ServiceModel.CommunicationState.Faulted)) {
                    ((System.ServiceModel.IClientChannel)(this.com)).Abort();
                }
                else {
                    ((System.ServiceModel.IClientChannel)(this.com)).Close();
                }
            }
        }
    }
}
