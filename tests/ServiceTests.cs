/*
 * Tests a WCF service end to end by running its host program as a separate process, shared by the
 * test class through an xUnit class fixture, and calling it over a BasicHttpBinding channel. The
 * fixture's constructor blocks until the host prints its first line, so tests start only after the
 * host has tried to open. Dispose then stops the host.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.ServiceModel;
using System.Text;
using WcfService1;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Runs ServerTest1.exe under Mono behind a terminal, so that Console.ReadKey waits for the key
    /// that Dispose writes.
    /// </summary>
    public class HostFixture : IDisposable
    {
        public readonly string Folder = AppDomain.CurrentDomain.BaseDirectory;
        readonly Process host;

        public HostFixture()
        {
            // The script command gives mono a pseudo-terminal, and redirected stdin lets Dispose
            // type into it. UTF-8 decoding keeps the non-ASCII first line intact for the test's
            // comparison.
            host = Process.Start(new ProcessStartInfo("script", "-qec \"mono ServerTest1.exe\" /dev/null")
            {
                WorkingDirectory = Folder,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                StandardOutputEncoding = Encoding.UTF8
            });
            // The program prints one line once it has tried to open the host.
            FirstLine = host.StandardOutput.ReadLine();
            BasicHttpBinding binding = new BasicHttpBinding();
            // StreamedRequest streams request bodies, such as the upload's FileStream, while
            // replies stay buffered.
            binding.TransferMode = TransferMode.StreamedRequest;
            // One channel is created here and reused by every test in the class.
            Client = new ChannelFactory<IService1>(binding, "http://localhost:8733/Service1").CreateChannel();
        }

        public string FirstLine { get; private set; }

        public IService1 Client { get; private set; }

        public bool Running
        {
            // The first test uses this to show the host kept running after printing its line.
            get { return !host.HasExited; }
        }

        public void Dispose()
        {
            host.StandardInput.Write("x");
            host.StandardInput.Flush();
            // Kill runs only if the key did not make the host exit within ten seconds.
            if (!host.WaitForExit(10000))
            {
                host.Kill();
            }
        }
    }

    public class ServiceTests : IClassFixture<HostFixture>
    {
        readonly HostFixture fixture;
        readonly IService1 client;

        public ServiceTests(HostFixture fixture)
        {
            this.fixture = fixture;
            client = fixture.Client;
        }

        [Fact]
        public void HostPrintsStartedAndServes()
        {
            Assert.Contains("服务启动", fixture.FirstLine);
            Assert.True(fixture.Running);
        }

        [Fact]
        public void GetDataEchoesValue()
        {
            Assert.Equal("You entered: 42", client.GetData(42));
        }

        [Fact]
        public void GetDataUsingDataContractAppendsSuffixOnlyWhenBoolValueIsTrue()
        {
            CompositeType on = client.GetDataUsingDataContract(new CompositeType { BoolValue = true, StringValue = "a" });
            Assert.Equal("aSuffix", on.StringValue);
            CompositeType off = client.GetDataUsingDataContract(new CompositeType { BoolValue = false, StringValue = "a" });
            Assert.Equal("a", off.StringValue);
            // ThrowsAny also accepts subclasses such as FaultException<T>, so any fault for a null
            // argument passes.
            Assert.ThrowsAny<FaultException>(() => client.GetDataUsingDataContract(null));
        }

        [Fact]
        public void GetEmployeeInfoCarriesAddressAndScores()
        {
            Employee emp = client.GetEmployeeInfo();
            Assert.Equal("DK", emp.Name);
            Assert.Equal("SH", emp.Address.City);
            // IsType checks the exact runtime type, so Scores must arrive as Dictionary<string,
            // int>, not a subtype.
            Dictionary<string, int> scores = Assert.IsType<Dictionary<string, int>>(emp.Scores);
            Assert.Equal(10, scores["体育"]);
        }

        [Fact]
        public void UploadFileSavesStreamInWorkingFolder()
        {
            byte[] data = { 1, 2, 3, 250 };
            ResultMessage result = client.UploadFile(new FileMessageName { FileName = "upload.bin", FileStream = new MemoryStream(data) });
            Assert.True(result.isSuccessed);
            // The saved file is read back from the fixture's folder and compared byte for byte.
            Assert.Equal(data, File.ReadAllBytes(Path.Combine(fixture.Folder, "upload.bin")));
        }

        [Fact]
        public void UploadFileRefusesNameOutsideWorkingFolder()
        {
            string outside = Path.GetFullPath(Path.Combine(fixture.Folder, "..", "escaped.bin"));
            // Clearing a file left by an earlier run keeps the final Exists check meaningful.
            File.Delete(outside);
            // The relative name climbs one level above the working folder, so nothing may be
            // written.
            ResultMessage result = client.UploadFile(new FileMessageName { FileName = "../escaped.bin", FileStream = new MemoryStream(new byte[] { 1 }) });
            Assert.False(result.isSuccessed);
            Assert.Equal("传入无效", result.ErrorMessage);
            Assert.False(File.Exists(outside));
        }
    }
}
