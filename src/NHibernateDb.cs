/*
 * Builds one NHibernate ISessionFactory in the static constructor, which the runtime runs once
 * before the class is first used, and hands out sessions from it. Only the MySql setting assigns
 * the factory, using Fluent mappings from this assembly. For any other DbType, or when building
 * throws and the error is logged, the field remains null. Of the methods here, only
 * CloseSessionFactory checks for null.
 */
using FluentNHibernate.Cfg;
using FluentNHibernate.Cfg.Db;
using NHibernate;
using NHibernate.Cfg;
using NHibernate.Dialect;
using NHibernate.Driver;
using System;
using System.Reflection;

namespace RalleLor.TMS.SIData
{
    public class NHibernateDb
    {
        /// <summary>
        /// Being static and readonly, this field can be assigned only in the static constructor, so
        /// one factory serves the whole process.
        /// </summary>
        static readonly ISessionFactory sessionFactory;


        static NHibernateDb()
        {
            try
            {
                switch (Helper.Config.DbType)
                {
                    case Helper.DbConnectionType.SqlServer:
                        try
                        {
                        }
                        catch (Exception ex)
                        {
                        }

                        break;
                    case Helper.DbConnectionType.MySql:
                        sessionFactory = Fluently.Configure()
                           .Database(MySQLConfiguration.Standard.ConnectionString(Helper.Config.ConString))
                           .Mappings(m => m.FluentMappings.AddFromAssembly(Assembly.GetExecutingAssembly()))
                           .BuildSessionFactory();
                        break;
                    case Helper.DbConnectionType.Oracle:
                        break;
                    case Helper.DbConnectionType.Postgres:
                        break;
                }
            }
            catch (Exception ex)
            {
                Helper.Helper.WriteLog("Db connection error: " + ex.ToString());
            }
        }



        public static ISession GetCurrentSession()
        {

            // Each call opens a new session that the caller owns and must dispose.
            return sessionFactory.OpenSession();



        }

        public static void CloseSession()
        {
            // This closes the shared factory, not a session. Because the field is readonly, no
            // later call in the process can replace the closed factory.
            sessionFactory.Close();
        }

        /// <summary>
        /// Use only when signing out of the system.
        /// </summary>
        public static void CloseSessionFactory()
        {
            if (sessionFactory != null)
            {
                sessionFactory.Close();
            }
        }

        public static ISession OpenSession()
        {
            // Same result as GetCurrentSession: a new session on each call.
            return GetCurrentSession();
        }

    }
}
