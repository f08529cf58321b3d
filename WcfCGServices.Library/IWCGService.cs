using System.ServiceModel;
using WcfCGServices.Contracts.Messages;

namespace WcfCGServices.Library
{
    /// <summary>
    /// The generator service: it receives the contracts assembly's package and returns the
    /// package of the generated files. The add-in's client copy meets it on the wire (default
    /// contract namespace and action).
    /// </summary>
    [ServiceContract]
    public interface IWCGService
    {
        [OperationContract]
        GenerationResponse GenerateProxies(GenerationRequest request);
    }
}
