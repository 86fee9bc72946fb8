// Stand-in for the Kactus application server: hosts IKBiDeclaWCF on net.tcp://localhost:<port>/KBiDeclaWCF
// and answers each call from what the call and its session sent; it keeps no database and no fixed data.
namespace KBiDeclaWCF {
    
    
    [System.ServiceModel.ServiceBehaviorAttribute(InstanceContextMode=System.ServiceModel.InstanceContextMode.PerSession, IncludeExceptionDetailInFaults=true)]
    public class KBiDeclaWCFService : KBiDeclaBD.ServiceReference.IKBiDeclaWCF {
        private string usuario = "";

        private string empresa = "";

        private System.Collections.Generic.List<string> proveedores = new System.Collections.Generic.List<string>();

        public static void Main(string[] args) {
            string port = (args.Length > 0) ? args[0] : "8523";
            KBiDeclaWCFService.Open(int.Parse(port));
            System.Console.WriteLine("KBiDeclaWCF listening on net.tcp://localhost:" + port + "/KBiDeclaWCF");
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }

        public static System.ServiceModel.ServiceHost Open(int port) {
            System.ServiceModel.ServiceHost host = new System.ServiceModel.ServiceHost(typeof(KBiDeclaWCFService));
            System.ServiceModel.NetTcpBinding binding = new System.ServiceModel.NetTcpBinding(System.ServiceModel.SecurityMode.Transport);
            System.ServiceModel.Description.ServiceEndpoint endpoint = host.AddServiceEndpoint(typeof(KBiDeclaBD.ServiceReference.IKBiDeclaWCF), binding, "net.tcp://localhost:" + port + "/KBiDeclaWCF");
            KactusDiscovery.KnownTypesOperationBehavior.Apply(endpoint.Contract);
            host.Open();
            return host;
        }

        private static void Log(string operation, object first) {
            object[] array = first as object[];
            System.Console.WriteLine(operation + " " + ((array != null) ? ("[" + string.Join(", ", array) + "]") : first));
        }

        private void Proveedor(string operation, string providerName) {
            KBiDeclaWCFService.Log(operation, providerName);
            if (!this.proveedores.Contains(providerName)) {
                this.proveedores.Add(providerName);
            }
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData) {
            this.Proveedor("AS_ApplyUpdates", ProviderName);
            ErrorCount = 0;
            OwnerData = Delta;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData) {
            this.Proveedor("AS_GetRecords", ProviderName);
            RecsOut = Params.Length;
            return new object[] { ProviderName, CommandText, Params };
        }

        public object AS_DataRequest(string ProviderName, object[] Data) {
            this.Proveedor("AS_DataRequest", ProviderName);
            return Data;
        }

        public object AS_GetProviderNames() {
            KBiDeclaWCFService.Log("AS_GetProviderNames", "");
            return string.Join(",", this.proveedores);
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData) {
            this.Proveedor("AS_GetParams", ProviderName);
            return new object[] { ProviderName };
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData) {
            this.Proveedor("AS_RowRequest", ProviderName);
            OwnerData = RequestType;
            return Row;
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData) {
            this.Proveedor("AS_Execute", ProviderName);
            Params = new object[] { CommandText };
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError) {
            KBiDeclaWCFService.Log("ProgramLogin", pDataIN[0]);
            if ((pDataIN.Length < 2) || string.IsNullOrEmpty(pDataIN[0] as string) || string.IsNullOrEmpty(pDataIN[1] as string)) {
                pDataOUT = new object[0];
                pStError = "Falta el usuario o la contraseña";
                return 1;
            }
            this.usuario = (string)pDataIN[0];
            pDataOUT = new object[] { this.usuario };
            pStError = "";
            return 0;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT) {
            KBiDeclaWCFService.Log("Generic", pDataIN);
            pDataOUT = pDataIN;
            return pDataIN.Length;
        }

        public System.DateTime BuscarFechaServidor() {
            KBiDeclaWCFService.Log("BuscarFechaServidor", "");
            return System.DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg) {
            KBiDeclaWCFService.Log("ActualizarSalidas", pStCodProg);
            if (string.IsNullOrEmpty(pStCodProg)) {
                throw new System.ServiceModel.FaultException("Falta el código del programa");
            }
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT) {
            KBiDeclaWCFService.Log("BuscarPathProgramaArreglo", pArrPrograma);
            pDataOUT = new object[pArrPrograma.Length];
            for (int i = 0; i < pArrPrograma.Length; i++) {
                pDataOUT[i] = pArrPrograma[i] + ".exe " + pStParams;
            }
        }

        public int GenerarRMT(object[] pDataIN) {
            KBiDeclaWCFService.Log("GenerarRMT", pDataIN);
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN) {
            KBiDeclaWCFService.Log("AsignaEmpresa", pDataIN);
            this.empresa = (string)pDataIN[0];
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError) {
            KBiDeclaWCFService.Log("EjecutarSQL", pDataIN);
            if (string.IsNullOrEmpty(pDataIN[0] as string)) {
                pDataOUT = new object[0];
                pStError = "La sentencia SQL está vacía";
                return 1;
            }
            pDataOUT = new object[] { pDataIN[0], this.usuario, this.empresa };
            pStError = "";
            return 0;
        }
    }
}
