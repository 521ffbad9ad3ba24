/*
 * Runs the program as a generic host that can run as a Windows service, and registers Worker as
 * its hosted service.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace RalleLor.TMS.SIData
{
    public class Program
    {
        public static void Main(string[] args)
        {
            CreateHostBuilder(args).Build().Run();
        }

        public static IHostBuilder CreateHostBuilder(string[] args) =>
            Host.CreateDefaultBuilder(args)
            .UseWindowsService()
            .ConfigureServices((hostContext, services) =>
           {
               // This value is assigned inside ConfigureServices, so it is set during Build,
               // before Run starts Worker.
               Helper.Config.Configuration = hostContext.Configuration;
               services.AddHostedService<Worker>();
           });
    }
}
