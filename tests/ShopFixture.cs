using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using SqlServer;
using web.Code;
using Xunit;

namespace web.Tests
{
	/// <summary>
	/// Starts the SQL Server stand-in once for the run, on the port that DbConnection names, with
	/// the repository's db/shop.sql.
	/// </summary>
	public class ShopFixture : IDisposable
	{
		private SqlServerStandIn server;

		public ShopFixture()
		{
			SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(ConfigurationSettings.AppSettings["DbConnection"]);
			DirectoryInfo folder = new DirectoryInfo(AppContext.BaseDirectory);
			while(!File.Exists(Path.Combine(folder.FullName, "db", "shop.sql")))
				folder = folder.Parent;
			server = new SqlServerStandIn(int.Parse(builder.DataSource.Split(',')[1]), Path.Combine(folder.FullName, "db", "shop.sql"));
			server.Start();
		}

		public void Dispose()
		{
			server.Stop();
		}
	}

	[CollectionDefinition("shop")]
	public class ShopCollection : ICollectionFixture<ShopFixture>
	{
	}
}

namespace web.Tests
{
	/// <summary>
	/// Makes the customers and goods that a test needs, through the DAOs, with names of its own.
	/// </summary>
	public static class Shop
	{
		public static string NewName()
		{
			return "u" + Guid.NewGuid().ToString("N").Substring(0, 12);
		}

		public static string NewCustomer()
		{
			CustomerVO customer = new CustomerVO();
			customer.CustomerName = NewName();
			customer.PassWord = "secret";
			customer.Email = "a@b.cn";
			new CustomerDAO().insertCustomer(customer);
			return customer.CustomerName;
		}

		/// <summary>
		/// Adds a goods item and returns its id, the last one that getGoods lists.
		/// </summary>
		public static int NewGoods(int subCategoryId, string name, string price, string addDate)
		{
			GoodsVO goods = new GoodsVO();
			goods.SubCategoryId = subCategoryId;
			goods.GoodsName = name;
			goods.Price = price;
			goods.Droped_Price = price;
			goods.AddDate = addDate;
			goods.IsCommend = "1";
			GoodsDAO goodsDAO = new GoodsDAO();
			goodsDAO.addGoods(goods);
			DataRowCollection rows = goodsDAO.getGoods().Tables[0].Rows;
			return (int)rows[rows.Count - 1]["GoodsId"];
		}
	}
}
