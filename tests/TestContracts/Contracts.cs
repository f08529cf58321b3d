// Test data: a small contracts assembly that the inspector and the generator read.
using System.Collections.Generic;
using System.ServiceModel;

namespace TestContracts.Orders
{
    public class Order
    {
        /// <summary>
        /// A nested enum, used below as Order.Status.
        /// </summary>
        public enum Status { Open, Closed }

        public int Id { get; set; }
    }

    [ServiceContract]
    public interface IOrderService
    {
        /// <summary>
        /// The wire name differs from the method name, and the next operation overloads GetOrder.
        /// </summary>
        [OperationContract(Name = "GetOrderById")]
        Order GetOrder(int id);

        [OperationContract]
        Order GetOrder(string code);

        [OperationContract]
        List<Order> FindOrders(Order.Status status);

        [OperationContract]
        void CancelOrder(int id);
    }

    /// <summary>
    /// Has no ServiceContract attribute, unlike the interfaces around it.
    /// </summary>
    public interface IPlainInterface
    {
        void NotAnOperation(int id);
    }
}

namespace TestContracts.Catalog.Contracts
{
    [ServiceContract]
    public interface IProductService
    {
        [OperationContract]
        string GetName(int id);

        [OperationContract]
        int Count();

        /// <summary>
        /// Nests generics and an array in both the return type and the parameter type.
        /// </summary>
        [OperationContract]
        Dictionary<string, List<int[]>> GetStock(List<int> ids);
    }
}
