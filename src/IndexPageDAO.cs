/*
 * Supplies the home page: the lead top news item, a short headline list, and for five category ids
 * the six newest information articles and the six newest goods. Every method opens the inherited
 * Connection for one query and closes it again, so calls on one instance run one at a time.
 * getPrimaryNews maps its single row into a TopNewsVO. The other methods return rows as a DataSet
 * whose table follows the select list's column order.
 */
using System.Data;
using System.Data.SqlClient;



namespace web.Code
{
	public class IndexPageDAO:DbObject
	{
		public IndexPageDAO()
		{
		}
		//取得主要新闻
		public TopNewsVO getPrimaryNews()
		{ 
			//命令语句 
			string com = "select top 1 TopId,Title,Content,AddDate from top_news where IsFirst = 1 order by AddDate desc";
			// Only the newest row flagged IsFirst = 1 is read; if there is no such row, the reader
			// yields nothing and the TopNewsVO is returned as constructed, with no field assigned.
			SqlCommand sqlCommand = new SqlCommand(com,Connection);
			try
			{
				// The finally block closes the connection whether the read succeeds or throws.
				Connection.Open();
				//初始化SqldataReader对象
				SqlDataReader reader = sqlCommand.ExecuteReader();
				TopNewsVO vo = new TopNewsVO();			
				if(reader.Read())
				{
					vo.TopId = reader.GetInt32(0);
					// GetString and GetDateTime throw on a NULL column, so Title, Content and
					// AddDate must be non-null in the selected row.
					vo.Title = reader.GetString(1);
					vo.Content = reader.GetString(2);
					// The date is kept only as short date text in the current culture's format, so
					// the time of day is lost.
					vo.AddDate = reader.GetDateTime(3).ToShortDateString();
				}
				//关键对象关闭
				reader.Close();
				return vo;
			}
			finally
			{
				Connection.Close();
			}
		}
		//取得新闻列表
		public DataSet getTopNewsList()
		{ 
			//命令语句 
			string com = "select top 5 TopId,Title from top_news where IsAtIndex = 1 order by AddDate desc";
			// At most five rows, newest first, from items flagged IsAtIndex = 1; the columns are
			// TopId, then Title.
			SqlCommand sqlCommand = new SqlCommand(com,Connection);
			DataSet dataSet =new DataSet();
			SqlDataAdapter adapter = new SqlDataAdapter(sqlCommand);
			Connection.Open();
			adapter.Fill(dataSet);
			Connection.Close();
			return dataSet;
		}
		//取得台式机的最新的信息
		public DataSet getPcByNews()
		{ 
			//命令语句 
			string com = "select top 6 InformationId,Title,AddDate from information where CategoryId = 1 order by AddDate desc";
			// The six newest articles of category 1. The News methods below differ only in
			// CategoryId, which runs from 2 to 5 in the order mobile, camera, MP3, office.
			SqlCommand sqlCommand = new SqlCommand(com,Connection);
			// Fill adds one table, named Table by default, holding up to six rows; a category with
			// no articles gives an empty table, not null.
			DataSet dataSet =new DataSet();
			SqlDataAdapter adapter = new SqlDataAdapter(sqlCommand);
			Connection.Open();//打开数据库
			adapter.Fill(dataSet);
			Connection.Close();//关闭数据库
			return dataSet;
		}
		//取得台式机的最新的价格
		public DataSet getPcByPrice()
		{ 
			//命令语句 
			string com = "select top 6 GoodsName,AddDate,GoodsId from category,SubCategory,goods where category.CategoryId=SubCategory.CategoryId and SubCategory.SubCateId = goods.SubCategoryId and category.CategoryId = 1 order by AddDate desc";
			// Goods are reached through SubCategory: goods.SubCategoryId must match a SubCateId
			// whose CategoryId is 1. The Price methods below repeat this query for category ids 2
			// to 5.
			SqlCommand sqlCommand = new SqlCommand(com,Connection);
			DataSet dataSet =new DataSet();
			// The columns come back as GoodsName, AddDate, GoodsId, so code that reads by position
			// finds the goods id at index 2.
			SqlDataAdapter adapter = new SqlDataAdapter(sqlCommand);
			Connection.Open();//打开数据库
			adapter.Fill(dataSet);
			Connection.Close();//关闭数据库
			return dataSet;
		}
		//取得手机的最新的资讯
		public DataSet getMobileByNews()
		{ 
			//命令语句 
			string com = "select top 6 InformationId,Title,AddDate from information where CategoryId = 2 order by AddDate desc";
			SqlCommand sqlCommand = new SqlCommand(com,Connection);
			DataSet dataSet =new DataSet();
			SqlDataAdapter adapter = new SqlDataAdapter(sqlCommand);
			Connection.Open();
			adapter.Fill(dataSet);
			Connection.Close();
			return dataSet;
		}
		//取得手机的最新的价格
		public DataSet getMobileByPrice()
		{ 
			//命令语句 
			string com = "select top 6 GoodsName,AddDate,GoodsId from category,SubCategory,goods where category.CategoryId=SubCategory.CategoryId and SubCategory.SubCateId = goods.SubCategoryId and category.CategoryId = 2 order by AddDate desc";
			// Category 2 version of the goods query in getPcByPrice.
			SqlCommand sqlCommand = new SqlCommand(com,Connection);
			DataSet dataSet =new DataSet();
			SqlDataAdapter adapter = new SqlDataAdapter(sqlCommand);
			Connection.Open();
			adapter.Fill(dataSet);
			Connection.Close();
			return dataSet;
		}
		//取得数码相机的最新的资讯
		public DataSet getCameraByNews()
		{ 
			//命令语句 
			string com = "select top 6 InformationId,Title,AddDate from information where CategoryId = 3 order by AddDate desc";
			SqlCommand sqlCommand = new SqlCommand(com,Connection);
			DataSet dataSet =new DataSet();
			SqlDataAdapter adapter = new SqlDataAdapter(sqlCommand);
			Connection.Open();
			adapter.Fill(dataSet);
			Connection.Close();
			return dataSet;
		}
		//取得数码相机的最新优惠
		public DataSet getCameraByPrice()
		{ 
			//命令语句 
			string com = "select top 6 GoodsName,AddDate,GoodsId from category,SubCategory,goods where category.CategoryId=SubCategory.CategoryId and SubCategory.SubCateId = goods.SubCategoryId and category.CategoryId = 3 order by AddDate desc";
			// Category 3 goods; only the literal id differs from getPcByPrice, so each category id
			// needs both a News copy and a Price copy of these methods.
			SqlCommand sqlCommand = new SqlCommand(com,Connection);
			DataSet dataSet =new DataSet();
			SqlDataAdapter adapter = new SqlDataAdapter(sqlCommand);
			Connection.Open();
			adapter.Fill(dataSet);
			Connection.Close();
			return dataSet;
		}
		//取得mp3的最新的资讯
		public DataSet getMP3ByNews()
		{ 
			//命令语句 
			string com = "select top 6 InformationId,Title,AddDate from information where CategoryId = 4 order by AddDate desc";
			SqlCommand sqlCommand = new SqlCommand(com,Connection);
			DataSet dataSet =new DataSet();
			SqlDataAdapter adapter = new SqlDataAdapter(sqlCommand);
			Connection.Open();
			adapter.Fill(dataSet);
			Connection.Close();
			return dataSet;
		}
		//取得mp3的最新的优惠
		public DataSet getMP3ByPrice()
		{ 
			//命令语句 
			string com = "select top 6 GoodsName,AddDate,GoodsId from category,SubCategory,goods where category.CategoryId=SubCategory.CategoryId and SubCategory.SubCateId = goods.SubCategoryId and category.CategoryId = 4 order by AddDate desc";
			// Category 4 goods, the six newest by AddDate.
			SqlCommand sqlCommand = new SqlCommand(com,Connection);
			DataSet dataSet =new DataSet();
			SqlDataAdapter adapter = new SqlDataAdapter(sqlCommand);
			Connection.Open();
			adapter.Fill(dataSet);
			Connection.Close();
			return dataSet;
		}
		//取得办公设备的最新的资讯
		public DataSet getOAByNews()
		{ 
			//命令语句 
			string com = "select top 6 InformationId,Title,AddDate from information where CategoryId = 5 order by AddDate desc";
			SqlCommand sqlCommand = new SqlCommand(com,Connection);
			DataSet dataSet =new DataSet();
			SqlDataAdapter adapter = new SqlDataAdapter(sqlCommand);
			Connection.Open();
			adapter.Fill(dataSet);
			Connection.Close();
			return dataSet;
		}
		//取得办公设备的最新优惠
		public DataSet getOAByPrice()
		{ 
			//命令语句 
			string com = "select top 6 GoodsName,AddDate,GoodsId from category,SubCategory,goods where category.CategoryId=SubCategory.CategoryId and SubCategory.SubCateId = goods.SubCategoryId and category.CategoryId = 5 order by AddDate desc";
			// Category 5 goods, the last of the five literal ids used in this class.
			SqlCommand sqlCommand = new SqlCommand(com,Connection);
			DataSet dataSet =new DataSet();
			SqlDataAdapter adapter = new SqlDataAdapter(sqlCommand);
			Connection.Open();
			adapter.Fill(dataSet);
			Connection.Close();
			return dataSet;
		}
		
	}
}
