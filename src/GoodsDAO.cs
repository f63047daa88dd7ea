/*
 * Reads goods counts, single products, full and paged product lists and the category tree; it also
 * inserts new goods and adds products to a customer's car table. Counts use ExecuteScalar, single
 * rows use a data reader, and lists use a SqlDataAdapter filling a DataSet. Paging is handed to
 * stored procedures that receive a page size and a page index. inputCar works with MyCarDAO to
 * choose between incrementing an existing car row and inserting a new one. Each method opens and
 * closes the inherited Connection itself.
 */
using System;
using System.Data.SqlClient;
using System.Data;
namespace web.Code
{
	/// <summary>
	/// 商品信息的数据库操作类
	/// </summary>
	public class GoodsDAO : DbObject
	{
		public GoodsDAO()
		{	
		}

		/// <summary>
		/// 取得所有商品的总数量
		/// </summary>
		public int getGoodsNumber()
		{
			int rcdCount = 0;
			// count(*) always returns exactly one row, so ExecuteScalar yields a number here, and
			// 0 means the table is empty.
			SqlCommand cmd = new SqlCommand("select count( * ) as number from goods " , Connection) ;
			Connection.Open();
			rcdCount = Convert.ToInt32(cmd.ExecuteScalar());
			Connection.Close();
			
			return rcdCount ;
		}

		/// <summary>
		/// 按类别Id查找该类下所有的商品的数量
		/// </summary>
		public int getGoodsNumberByCategory(string categoryId)
		{
			int rcdCount = 0;
			// Joins category to SubCategory to goods, so the count covers goods in every
			// sub-category of the given category. A category with no sub-categories or no goods
			// gives 0.
			SqlCommand cmd = new SqlCommand("select count( GoodsId ) as number from category,SubCategory,goods where category.CategoryId = SubCategory.CategoryId and SubCategory.SubCateId = goods.SubCategoryId and category.CategoryId = @categoryId " , Connection) ;
			cmd.Parameters.Add(new SqlParameter("@categoryId" , SqlDbType.VarChar));
			cmd.Parameters["@categoryId"].Value = categoryId ?? string.Empty;
		
			Connection.Open();
			rcdCount = Convert.ToInt32(cmd.ExecuteScalar());
			Connection.Close();

			return rcdCount;
		}

		/// <summary>
		/// 按子分类Id查找该子分类下所有的商品的数量
		/// </summary>
		public int getGoodsNumberBySubCategory(string subCategoryId)
		{
			int rcdCount = 0;
			SqlCommand cmd = new SqlCommand("select count( GoodsId ) as number from goods where SubCategoryId = @subCategoryId" , Connection) ;
			cmd.Parameters.Add(new SqlParameter("@subCategoryId" , SqlDbType.VarChar));
			cmd.Parameters["@subCategoryId"].Value = subCategoryId ?? string.Empty;
			
			Connection.Open();
			rcdCount = Convert.ToInt32(cmd.ExecuteScalar());
			Connection.Close();

			return rcdCount;
		}


		/// <summary>
		/// 按商品的编号查找一种产品的所有信息
		/// </summary>
		public GoodsVO getProductInfo(int goodsId)
		{
			// Returned even when nothing matches, with GoodsId 0 and null strings, so callers can
			// check GoodsId to detect a missing product.
			GoodsVO goodsVO = new GoodsVO();
			SqlCommand cmd = new SqlCommand("select * from goods where GoodsId = '" + goodsId + "'" , Connection);

			try
			{
				Connection.Open();		
				SqlDataReader reader = cmd.ExecuteReader();
				if(reader.Read())
				{
					goodsVO.GoodsId = Convert.ToInt32(reader["GoodsId"].ToString());
					// Numeric columns are converted through their text form. Price, Droped_Price
					// and AddDate stay as the reader's text, and IsCommend is not loaded.
					goodsVO.SubCategoryId = Convert.ToInt32(reader["SubCategoryId"].ToString());
					goodsVO.GoodsName = reader["GoodsName"].ToString();
					goodsVO.ImgUrl = reader["ImgUrl"].ToString();
					goodsVO.Price = reader["Price"].ToString();
					goodsVO.Droped_Price = reader["Droped_Price"].ToString();
					goodsVO.Description = reader["Description"].ToString();
					goodsVO.AddDate = reader["AddDate"].ToString();
					goodsVO.Hit = Convert.ToInt32(reader["Hit"].ToString());
					goodsVO.Tag = reader["Tag"].ToString();
				}
			
				reader.Close();
			}
			finally
			{
				// The finally block closes the connection even when reading or converting throws.
				Connection.Close();
			}
			
			return goodsVO;
		}


		/// <summary>
		/// 取得所有的商品
		/// </summary>
		public DataSet getGoods()
		{
			SqlCommand cmd = new SqlCommand("select * from goods" , Connection);
			DataSet goodsSet = new DataSet();
			
			SqlDataAdapter da = new SqlDataAdapter(cmd);
			Connection.Open();
			da.Fill(goodsSet);
			Connection.Close();

			return goodsSet ;
		}


		/// <summary>
		/// 按页取得所有的商品
		/// </summary>
		public DataSet getGoods( int pagesize, int pageindex )
		{
			// Which rows make up a page, and whether pageindex counts from 0 or 1, is decided by
			// p_getGoods; this method only passes the two values through.
			SqlCommand cmd = new SqlCommand("p_getGoods" , Connection);
			cmd.CommandType = CommandType.StoredProcedure;

			cmd.Parameters.Add(new SqlParameter("@PageSize" , SqlDbType.Int));
			cmd.Parameters.Add(new SqlParameter("@PageIndex" , SqlDbType.Int));
			cmd.Parameters["@PageSize"].Value = pagesize;
			cmd.Parameters["@PageIndex"].Value = pageindex;
			
			DataSet goodsSet = new DataSet();
			SqlDataAdapter da = new SqlDataAdapter(cmd);
			Connection.Open();
			// Fill stores the procedure's first result set as the table "Table", and any further
			// result sets become Table1, Table2 and so on.
			da.Fill(goodsSet);
			Connection.Close();

			return goodsSet ;
		}


		/// <summary>
		/// 按页取得所有的特定类别的商品
		/// </summary>
		public DataSet getGoods( int pagesize, int pageindex , int categoryId )
		{
			// Same paging pattern as getGoods(pagesize, pageindex), with the category filter
			// applied inside p_getGoodsByCategory.
			SqlCommand cmd = new SqlCommand("p_getGoodsByCategory" , Connection);
			cmd.CommandType = CommandType.StoredProcedure;

			cmd.Parameters.Add(new SqlParameter("@PageSize" , SqlDbType.Int));
			cmd.Parameters.Add(new SqlParameter("@PageIndex" , SqlDbType.Int));
			cmd.Parameters.Add(new SqlParameter("@CategoryId" , SqlDbType.Int));
			cmd.Parameters["@PageSize"].Value = pagesize;
			cmd.Parameters["@PageIndex"].Value = pageindex;
			cmd.Parameters["@CategoryId"].Value = categoryId;
			
			DataSet goodsSet = new DataSet();
			SqlDataAdapter da = new SqlDataAdapter(cmd);
			Connection.Open();
			da.Fill(goodsSet);
			Connection.Close();

			return goodsSet ;
		}

		/// <summary>
		/// 按页取得所有的特定子类别的商品
		/// </summary>
		public DataSet getGoodsBySubCategory( int pagesize, int pageindex , int subCategoryId )
		{
			// Same pattern again, filtered by a single sub-category inside
			// p_getGoodsBySubCategory.
			SqlCommand cmd = new SqlCommand("p_getGoodsBySubCategory" , Connection);
			cmd.CommandType = CommandType.StoredProcedure;

			cmd.Parameters.Add(new SqlParameter("@PageSize" , SqlDbType.Int));
			cmd.Parameters.Add(new SqlParameter("@PageIndex" , SqlDbType.Int));
			cmd.Parameters.Add(new SqlParameter("@SubCategoryId" , SqlDbType.Int));
			cmd.Parameters["@PageSize"].Value = pagesize;
			cmd.Parameters["@PageIndex"].Value = pageindex;
			cmd.Parameters["@SubCategoryId"].Value = subCategoryId;
			
			DataSet goodsSet = new DataSet();
			SqlDataAdapter da = new SqlDataAdapter(cmd);
			Connection.Open();
			da.Fill(goodsSet);
			Connection.Close();
			
			return goodsSet ;
		}


		/// <summary>
		/// 当客户购物时，若该客户已购买该商品，则使用现有商品表中的该商品的数量加1.
		/// </summary>
		public void AddOne(int goodsId , int customerId)
		{
			// Adds 1 to Number on every car row for this goods and customer pair. If no such row
			// exists, nothing changes.
			SqlCommand cmd = new SqlCommand("update car set Number=Number+1 where GoodsId = '" + goodsId + "' and CustomerId = '" + customerId+ "'" , Connection);
			Connection.Open();
			cmd.ExecuteNonQuery();
			Connection.Close();
		}


		/// <summary>
		/// 当客户购物时，若该客户那没有购买该商品，则直接向购物车表中插入数据项，该数据项的数量为1.
		/// </summary>
		public void inputCar(int goodsId , int customerId)
		{
			// A new MyCarDAO with its own connection is created on each call. Its checkIsExist
			// takes customerId first and goodsId second, the reverse of this method's parameters.
			MyCarDAO myCarDAO = new MyCarDAO();

			// 判断用户是否已经购买了该商品
			if(myCarDAO.checkIsExist(customerId , goodsId))
			{
				// 如果存在则在原有数量的基础上加1
				this.AddOne(goodsId , customerId);
			}
			else 
			{
				// The first purchase inserts Number 1, and later calls go through AddOne, so
				// repeated calls give 1, 2, 3 and so on.
				SqlCommand cmd = new SqlCommand("insert into car(GoodsId,CustomerId,Number,BookDate) values(@goodsId,@customerId,1,@bookDate)" , Connection);
				cmd.Parameters.Add(new SqlParameter("@goodsId" , System.Data.SqlDbType.Int));
				cmd.Parameters.Add(new SqlParameter("@customerId" , System.Data.SqlDbType.Int));
				cmd.Parameters.Add(new SqlParameter("@bookDate" , System.Data.SqlDbType.DateTime));
				
				cmd.Parameters["@goodsId"].Value = goodsId;
				cmd.Parameters["@customerId"].Value = customerId;
				// Only the date is kept: ToShortDateString drops the time, and when the command
				// runs the text is converted back to a DateTime at midnight, using the server's
				// culture format.
				cmd.Parameters["@bookDate"].Value = System.DateTime.Now.ToShortDateString();
				
				Connection.Open();
				cmd.ExecuteNonQuery();
				Connection.Close();
			}
		}

		/// <summary>
		/// 取得所有的商品种类
		/// </summary>
		public DataSet getCategory()
		{
			SqlCommand cmd = new SqlCommand("select * from category" , Connection);
			DataSet goodsSet = new DataSet();
			
			SqlDataAdapter da = new SqlDataAdapter(cmd);
			Connection.Open();
			da.Fill(goodsSet);
			Connection.Close();

			return goodsSet ;
		}


		/// <summary>
		/// 取得特定大类的商品子类
		/// </summary>
		public DataSet getSubCategory(string categoryId)
		{
			// Returns only SubCateId and SubCateName, and the filter compares CategoryId against
			// the text value passed in.
			SqlCommand cmd = new SqlCommand("select SubCateId, SubCateName from SubCategory where CategoryId = @categoryId" , Connection);
			cmd.Parameters.Add(new SqlParameter("@categoryId" , SqlDbType.VarChar));
			cmd.Parameters["@categoryId"].Value = categoryId ?? string.Empty;
			DataSet goodsSet = new DataSet();
			
			SqlDataAdapter da = new SqlDataAdapter(cmd);
			Connection.Open();
			da.Fill(goodsSet);
			Connection.Close();

			return goodsSet ;
		}


		/// <summary>
		/// 添加一件商品
		/// </summary>
		public int addGoods(GoodsVO goodsVO)
		{
			int flag =0 ;
			// Hit and Tag are not part of this insert; IsCommend is written here even though
			// getProductInfo never reads it back.
			SqlCommand cmd = new SqlCommand("insert into goods(SubCategoryId,GoodsName,ImgUrl,Price,Droped_Price,Description,AddDate,IsCommend) values( @subCategoryId,@GoodsName,@imgUrl,@price,@droped_Price,@description,@addDate,@isCommend )" , Connection);
			cmd.Parameters.Add(new SqlParameter("@subCategoryId" , SqlDbType.Int));
			cmd.Parameters.Add(new SqlParameter("@GoodsName" , SqlDbType.Char , 50));
			cmd.Parameters.Add(new SqlParameter("@imgUrl" , SqlDbType.Char , 100));
			// Price and Droped_Price are strings in GoodsVO, and the Money parameters convert them
			// when the command runs. Text such as "12.50" is accepted, while non-numeric text
			// fails at ExecuteNonQuery.
			cmd.Parameters.Add(new SqlParameter("@price" , SqlDbType.Money));
			cmd.Parameters.Add(new SqlParameter("@droped_Price" , SqlDbType.Money));
			cmd.Parameters.Add(new SqlParameter("@description" , SqlDbType.NVarChar , 400));
			cmd.Parameters.Add(new SqlParameter("@addDate" , SqlDbType.DateTime));
			cmd.Parameters.Add(new SqlParameter("@isCommend" , SqlDbType.Char , 1));

			cmd.Parameters["@subCategoryId"].Value = goodsVO.SubCategoryId;
			cmd.Parameters["@GoodsName"].Value = goodsVO.GoodsName;
			cmd.Parameters["@imgUrl"].Value = goodsVO.ImgUrl;
			cmd.Parameters["@price"].Value = goodsVO.Price;				
			cmd.Parameters["@droped_Price"].Value = goodsVO.Droped_Price;
			cmd.Parameters["@description"].Value = goodsVO.Description;
			cmd.Parameters["@addDate"].Value = goodsVO.AddDate;
			cmd.Parameters["@isCommend"].Value = goodsVO.IsCommend;

			Connection.Open();
			// A successful single-row insert returns 1.
			flag = cmd.ExecuteNonQuery();
			Connection.Close();
			return flag;
		}
		
	}
}
