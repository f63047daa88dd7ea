/*
 * Base class for the DAO types. Each instance reads the DbConnection app setting and builds its
 * own SqlConnection, which subclasses open and close around each command.
 */
using System.Configuration;
using System.Data.SqlClient;

namespace web.Code
{
    /// <summary>
    /// 数据库连接的基类，使用时继承该类即可获得与数据连接的各个对象。 
    /// </summary>
	public class DbObject
	{
        protected  SqlConnection Connection;
		private string connectionString ;

        public DbObject()
        {
            // If the DbConnection setting is absent, calling ToString on the null lookup result
            // throws NullReferenceException.
            connectionString = ConfigurationSettings.AppSettings["DbConnection"].ToString();
            Connection = new SqlConnection(connectionString);
        }

        protected string ConnectionString
        {
            get
            {
                return connectionString;
        	}
        }

	} 
}
