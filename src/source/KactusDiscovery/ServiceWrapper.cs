namespace KactusDiscovery {
    
    
    // Opens the channel to a service T of the Kactus application server:
    // net.tcp://<host>:<port>/<T's name without its leading I>.
    public class ServiceWrapper<T> {
        private T channel;

        public ServiceWrapper(string host, string port) {
            string name = typeof(T).Name.StartsWith("I") ? typeof(T).Name.Substring(1) : typeof(T).Name;
            // Transport security has to match the server's binding, which also uses
            // SecurityMode.Transport, or the connection fails.
            System.ServiceModel.NetTcpBinding binding = new System.ServiceModel.NetTcpBinding(System.ServiceModel.SecurityMode.Transport);
            System.ServiceModel.EndpointAddress address = new System.ServiceModel.EndpointAddress("net.tcp://" + host + ":" + port + "/" + name);
            System.ServiceModel.ChannelFactory<T> factory = new System.ServiceModel.ChannelFactory<T>(binding, address);
            // This must run before CreateChannel, because the channel is built from the contract
            // description as it stands then.
            KnownTypesOperationBehavior.Apply(factory.Endpoint.Contract);
            this.channel = factory.CreateChannel();
        }

        public T Channel {
            get {
                return this.channel;
            }
        }
    }

    // Mono's formatter gives the serializer of a synchronous operation none of the operation's known
    // types ([ServiceKnownType]); this behaviour hands them on, so that an object[] in an object slot passes.
    public class KnownTypesOperationBehavior : System.ServiceModel.Description.DataContractSerializerOperationBehavior {
        private System.ServiceModel.Description.OperationDescription operation;

        public KnownTypesOperationBehavior(System.ServiceModel.Description.OperationDescription operation) : base(operation) {
            this.operation = operation;
        }

        public override System.Runtime.Serialization.XmlObjectSerializer CreateSerializer(System.Type type, string name, string ns, System.Collections.Generic.IList<System.Type> knownTypes) {
            return base.CreateSerializer(type, name, ns, this.operation.KnownTypes);
        }

        public static void Apply(System.ServiceModel.Description.ContractDescription contract) {
            foreach (System.ServiceModel.Description.OperationDescription operation in contract.Operations) {
                // The default behaviour is removed first so that only the replacement builds each
                // operation's serializer.
                operation.Behaviors.Remove<System.ServiceModel.Description.DataContractSerializerOperationBehavior>();
                operation.Behaviors.Add(new KnownTypesOperationBehavior(operation));
            }
        }
    }
}
