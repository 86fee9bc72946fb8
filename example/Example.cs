// Does what the Delphi client of Kactus does with KBiDeclaBD.KBiDecla:
// dotnet run --project example -- <host> <port> <user> <password> [sql ...]
namespace Example {
    
    
    public class Example {
        public static void Main(string[] args) {
            using (KBiDeclaBD.KBiDecla server = new KBiDeclaBD.KBiDecla()) {
                server.Set_Appserver(args[0], args[1]);
                object dataOut;
                string error;
                // The user name and password go in one object[] passed in the call's first slot;
                // the code and the error text are printed whatever they are.
                int valor = server.ProgramLogin(new object[] { args[2], args[3] }, out dataOut, out error);
                System.Console.WriteLine("ProgramLogin: " + valor + " " + error);
                // Stops on a non-zero code or on any error text, so the calls below are only
                // reached after a login with code 0 and no error text.
                if ((valor != 0) || !string.IsNullOrEmpty(error)) {
                    return;
                }
                System.Console.WriteLine("BuscarFechaServidor: " + server.BuscarFechaServidor());
                // Arguments from index 4 onward are run in order, each as a statement of its own;
                // dataOut is read as an object[] to print its items.
                for (int i = 4; i < args.Length; i++) {
                    valor = server.EjecutarSQL(new object[] { args[i] }, out dataOut, out error);
                    System.Console.WriteLine("EjecutarSQL " + args[i] + ": " + valor + " [" + string.Join(", ", (object[])dataOut) + "] " + error);
                }
            }
        }
    }
}
