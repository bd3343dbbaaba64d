/*
 * Defines the types that WCF serializes for the service operations. The data contracts carry
 * simple values, an employee with a nested address, and a score object. Because Employee.Scores is
 * typed as object, the KnownType attribute points to a static method that returns
 * Dictionary<string,int>, so the serializer accepts that runtime type. The two message contracts
 * shape the streamed file upload request and its reply.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using WcfService1;
using System.IO;

namespace WcfService1
{
    [DataContract]
    public class CompositeType
    {
        /// <summary>
        /// These defaults apply to instances created with new; DataContractSerializer does not run
        /// field initializers when it deserializes.
        /// </summary>
        bool boolValue = true;
        string stringValue = "Hello ";

        [DataMember]
        public bool BoolValue
        {
            get { return boolValue; }
            set { boolValue = value; }
        }

        [DataMember]
        public string StringValue
        {
            get { return stringValue; }
            set { stringValue = value; }
        }
    }

    [KnownType("KnowType")]
    [DataContract]
    public class Employee
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public int Age { get; set; }
        [DataMember]
        public AddInfo Address { get; set; }
        [DataMember]
        public object Scores { get; set; }
        /// <summary>
        /// The KnownType attribute calls this method by name, so it must stay static, parameterless
        /// and return a type list.
        /// </summary>
        private static Type[] KnowType()
        {
            return new Type[]
            {
                 typeof(Dictionary<string,int>)
            };
        }
    }
    [DataContract]
    public class AddInfo
    {
        [DataMember]
        public string City { get; set; }
        [DataMember]
        public string DetailAddress { get; set; }
    }

    /// <summary>
    /// The file name travels as a SOAP header because a Stream body member must be the only member
    /// of the body.
    /// </summary>
    [MessageContract]
    public class FileMessageName
    {
        [MessageHeader]
        public string FileName;
        [MessageBodyMember]
        public Stream FileStream;
    }
    [MessageContract]
    public class ResultMessage
    {
        [MessageHeader]
        public string ErrorMessage;
        [MessageBodyMember]
        public bool isSuccessed;
    }
}
