/*
 * Starts the real host and checks that Worker keeps running, then checks that stopping cancels it.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace RalleLor.TMS.SIData.Tests
{
    [Collection("Database")]
    public class WorkerTests
    {
        [Fact]
        public async Task HostStartsWorkerAgainstMariaDbAndStops()
        {
            using (IHost host = Program.CreateHostBuilder(new string[0]).Build())
            {
                await host.StartAsync();
                Worker worker = host.Services.GetServices<IHostedService>().OfType<Worker>().Single();
                // Waits long enough for at least one 1000 ms loop pass.
                await Task.Delay(1500);
                Assert.False(worker.ExecuteTask.IsCompleted);

                await host.StopAsync();
                // Task.Delay throws on the stopping token, so ExecuteAsync ends canceled rather
                // than faulted.
                Assert.True(worker.ExecuteTask.IsCanceled);
            }
        }
    }
}
