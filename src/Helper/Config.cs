using Microsoft.Extensions.Configuration;
using System;

namespace RalleLor.TMS.SIData.Helper
{
    /// <summary>
    /// The settings the data classes read; Configuration is assigned by Program.CreateHostBuilder.
    /// </summary>
    public static class Config
    {
        public static IConfiguration Configuration { get; set; }

        public static DbConnectionType DbType
        {
            get { return (DbConnectionType)Enum.Parse(typeof(DbConnectionType), Configuration["DbType"]); }
        }

        public static string ConString
        {
            get { return Configuration.GetConnectionString("ConString"); }
        }
    }
}
