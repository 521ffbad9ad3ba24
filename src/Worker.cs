using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using NHibernate;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace RalleLor.TMS.SIData
{
    /// <summary>
    /// The hosted service that Program registers, and the first user of the data classes.
    /// </summary>
    public class Worker : BackgroundService
    {
        private readonly ILogger<Worker> _logger;

        public Worker(ILogger<Worker> logger)
        {
            _logger = logger;
        }

        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            // The first session builds the session factory from the configured type.
            using (ISession session = NHibernateDb.OpenSession())
            {
            }

            while (!stoppingToken.IsCancellationRequested)
            {
                _logger.LogInformation("Worker running at: {time}", DateTimeOffset.Now);
                await Task.Delay(1000, stoppingToken);
            }
        }
    }
}
