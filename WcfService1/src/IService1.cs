/*
 * Declares the service contract in namespace "DK" that Service1 implements; UploadFile exchanges
 * message contracts, while the others use data contracts.
 */
using System.ServiceModel;

namespace WcfService1
{
    [ServiceContract(Namespace = "DK")]
    public interface IService1
    {
        [OperationContract]
        string GetData(int value);

        [OperationContract]
        CompositeType GetDataUsingDataContract(CompositeType composite);
        [OperationContract]
        Employee GetEmployeeInfo();

        [OperationContract]
        ResultMessage UploadFile(FileMessageName fmn);
    }
}
