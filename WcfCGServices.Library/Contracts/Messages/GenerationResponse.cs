using System.IO;
using System.ServiceModel;

namespace WcfCGServices.Contracts.Messages
{
    [MessageContract(WrapperName = "GenerationResponse", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public class GenerationResponse
    {
        /// <summary>
        /// The zip package of the generated .cs files.
        /// </summary>
        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 0)]
        public Stream ResponseData;
    }
}
