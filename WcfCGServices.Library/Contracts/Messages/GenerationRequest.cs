using System.IO;
using System.ServiceModel;
using WcfCGServices.Contracts.Data;

namespace WcfCGServices.Contracts.Messages
{
    /// <summary>
    /// The arguments travel as a header so that the package can be the streamed body.
    /// </summary>
    [MessageContract(WrapperName = "GenerationRequest", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class GenerationRequest
    {
        [MessageHeader(Namespace = "http://tempuri.org/")]
        public GenerationArguments Arguments;

        /// <summary>
        /// The zip package of the contracts assembly and the dlls beside it.
        /// </summary>
        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 0)]
        public Stream RequestData;
    }
}
