/*
 * Implements the four operations: formatting an echo, suffixing a composite, building a fixed
 * sample employee, and saving an uploaded stream under the current directory. Upload failures come
 * back as a ResultMessage rather than as a fault.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.IO;
using WcfService1;

namespace WcfService1
{
    public class Service1 : IService1
    {
        public string GetData(int value)
        {
            return string.Format("You entered: {0}", value);
        }

        public CompositeType GetDataUsingDataContract(CompositeType composite)
        {
            if (composite == null)
            {
                throw new ArgumentNullException("composite");
            }
            // For example, BoolValue true with "Hello " returns "Hello Suffix".
            if (composite.BoolValue)
            {
                composite.StringValue += "Suffix";
            }
            return composite;
        }

        public Employee GetEmployeeInfo()
        {
            Employee emp = new Employee();
            AddInfo address = new AddInfo();
            emp.Name = "DK";
            emp.Age = 12;
            address.City = "SH";
            address.DetailAddress = "DontKnow";
            emp.Address = address;
            // Scores must hold a type listed by Employee.KnowType, otherwise serialization throws.
            Dictionary<string, int> dic = new Dictionary<string, int>();
            dic.Add("体育", 10);
            emp.Scores = dic;
            return emp;
        }

        public ResultMessage UploadFile(FileMessageName fmn)
        {
            ResultMessage result = new ResultMessage();
            //文件有效性判定
            if (fmn == null || fmn.FileStream == null)
            {
                result.ErrorMessage = "传入无效";
                result.isSuccessed = false;
                return result;
            }
            //文件有效 进行处理
            try
            {
                // A single trailing separator keeps the prefix check from accepting sibling
                // folders, e.g. base "C:\app\" rejects "C:\app2\x".
                string baseDir = Path.GetFullPath(Directory.GetCurrentDirectory())
                    .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                // GetFullPath collapses ".." segments, and Combine returns a rooted FileName
                // unchanged, so both cases reach the check; a null name throws and is caught
                // below.
                string targetPath = Path.GetFullPath(Path.Combine(baseDir, fmn.FileName));
                if (!targetPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
                {
                    result.ErrorMessage = "传入无效";
                    result.isSuccessed = false;
                    return result;
                }
                // FileMode.Create overwrites any existing file of that name.
                using (FileStream targetStream = new FileStream(targetPath, FileMode.Create, FileAccess.Write))
                {
                    fmn.FileStream.CopyTo(targetStream);
                    targetStream.Flush();
                }
                result.isSuccessed = true;
                Console.WriteLine("在{0}接受到客户端发送的流，已保存到{1}", DateTime.Now.ToLongTimeString(), fmn.FileName);
            }
            //异常处理
            catch (Exception e)
            {
                // Any exception is reported through ErrorMessage with isSuccessed false.
                result.isSuccessed = false;
                result.ErrorMessage = e.Message;
            }
            return result;

        }
    }
}
